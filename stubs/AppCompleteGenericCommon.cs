// Stand-in for the AppCompleteGenericCommon assembly, which can't be had here: finds the host
// (a folder named in App.config) and the folder for the running model's files.
using System;
using System.Configuration;
using System.IO;

namespace AppCompleteGenericCommon
{
    public static class Common
    {
        /// <summary>The host's folder, found by FindHostAdress; the admin EcoSpace reads from it.</summary>
        public static string HostAddress { get; private set; }

        public static void FindHostAdress(string name)
        {
            string value = ConfigurationManager.AppSettings[name];
            if (String.IsNullOrEmpty(value))
                throw new Exception("No host address: App.config has no appSettings entry '" + name + "'.");
            string folder = Path.GetFullPath(value);
            if (!Directory.Exists(folder))
                throw new Exception("No host at '" + folder + "' (appSettings entry '" + name + "').");
            HostAddress = folder;
        }

        public static string GetDatabaseIdFromString(string id)
        {
            return id;
        }

        public static string DirectoryForTempAss()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BrowserAppAppCompleteGenericX")).FullName;
        }
    }
}
