/*
 * Stores the process arguments in a static field at startup, where the page later reads its
 * startup key.
 */
using System;
using System.Windows;

namespace BrowserAppAppCompleteGenericX
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static String[] CommandLine;
        protected override void OnStartup(StartupEventArgs e)
        {
            App.CommandLine = e.Args;
        }
    }
}
