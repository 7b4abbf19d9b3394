// Stand-in for the AppCompleteGeneric assembly (the host's admin model), which can't be had here.
// The host is a folder (Common.HostAddress) holding Applications.xml and the model files it names;
// sign-in is not rebuilt: the credentials are only kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using AppCompleteGenericCommon;
using Eco.Handles;

namespace AppCompleteGeneric
{
    public class AppCompleteAdminEcoSpace : EcoSpace
    {
        internal static string UserName { get; private set; }
        internal static string Password { get; private set; }
        internal readonly List<ACApplication> Applications = new List<ACApplication>();

        public static AppCompleteAdminEcoSpace Borrow()
        {
            return new AppCompleteAdminEcoSpace { Active = true };
        }

        public static void SetUserCredentials(string user, string password)
        {
            UserName = user;
            Password = password;
        }

        /// <summary>Reads the host's applications and their current models anew.</summary>
        public void Refresh()
        {
            Applications.Clear();
            if (Common.HostAddress == null)
                return;
            foreach (XElement a in XDocument.Load(Path.Combine(Common.HostAddress, "Applications.xml")).Root.Elements("Application"))
            {
                XElement v = a.Element("CurrentVersion");
                Applications.Add(new ACApplication
                {
                    DatabaseIdentity = (string)a.Attribute("Id"),
                    State = (string)a.Attribute("State"),
                    CurrentVersion = v == null ? null : new ACApplicationVersion
                    {
                        State = (string)v.Attribute("State"),
                        ModlrFile = File.ReadAllText(Path.Combine(Common.HostAddress, (string)v.Attribute("ModelFile")))
                    }
                });
            }
        }
    }

    public sealed class StateName
    {
        public StateName(string name) { Name = name; }
        public string Name { get; }
    }

    public class ACApplication
    {
        public static class Eco_StateMachineConsts
        {
            public static readonly StateName Started = new StateName("Started");
        }

        public string DatabaseIdentity { get; internal set; }
        public string State { get; internal set; }
        public ACApplicationVersion CurrentVersion { get; internal set; }

        public static ACApplication GetFromDatabaseIdentity(AppCompleteAdminEcoSpace ecoSpace, string id)
        {
            return ecoSpace.Applications.FirstOrDefault(a => a.DatabaseIdentity == id);
        }

        /// <summary>A hash of the current version's model text: any edit of the model changes it.</summary>
        public string GetCurrentCheckSumstring()
        {
            if (CurrentVersion == null)
                return "";
            using (SHA256 sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(CurrentVersion.ModlrFile))).Replace("-", "");
        }
    }

    public class ACApplicationVersion
    {
        public static class Eco_StateMachineConsts
        {
            public static readonly StateName DatabaseUpdated = new StateName("DatabaseUpdated");
        }

        public string State { get; internal set; }
        public string ModlrFile { get; internal set; }
    }
}
