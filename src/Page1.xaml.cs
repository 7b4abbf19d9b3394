/*
 * Shows a logon page that, after sign-in, starts one of several administered applications by key
 * and hosts its tab-based UI. On load the page borrows the admin space, starts a five-second timer
 * and reads its startup text from the deployment activation query or the first process argument.
 * Logging on sets credentials on both space types and, when the first '&'-separated part of that
 * text is A0, A1 or A2, starts that app; the three buttons start the same apps directly. A started
 * app's checksum and identity are kept so the timer can warn when its model changes in the admin
 * database.
 */
using System;
using System.Text;
using AppCompleteGeneric;
using AppCompleteGenericCommon;
using EcoSpaceGenericx;
using WECPOFLogic;
using System.Deployment.Application;
using Eco.WPF;
using System.Windows;
using Eco.Handles;

namespace BrowserAppAppCompleteGenericX
{
    public partial class Page1
    {
        /// <summary>
        /// Borrowed in Page1_Loaded; every later handler uses it, so they depend on Loaded having
        /// run first.
        /// </summary>
        AppCompleteAdminEcoSpace _ecoSpace;
        String _commandline;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first detected change always passes the two-minute
        /// check.
        /// </summary>
        DateTime _adminCheckLastWarning;
        System.Windows.Threading.DispatcherTimer _adminCheckTimer;

        WECPOFLogic.MenuHandling _MenuHandling;
        RunningModelEcoSpaceBase _rmes;
        /// <summary>
        /// This and the DBID below are set only after a successful start; while the DBID is empty
        /// the timer tick does nothing.
        /// </summary>
        string _runningAppDefinitionChecksum;
        string _runningAppDefinitionDBID;

        public Page1()
        {
            InitializeComponent();
            try
            {
                // A failure here is only shown to the user; construction and the Loaded hookup
                // still go ahead.
                Common.FindHostAdress("BrowserApps");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            this.Loaded += this.Page1_Loaded;
        }

        void Page1_Loaded(object sender, RoutedEventArgs e)
        {
            WPFDequeuer.Active = true;
            _ecoSpace = AppCompleteAdminEcoSpace.Borrow();
            _adminCheckTimer = new System.Windows.Threading.DispatcherTimer();
            _adminCheckTimer.Interval = TimeSpan.FromSeconds(5);
            _adminCheckTimer.Tick += new EventHandler(_adminCheckTimer_Tick);
            _adminCheckTimer.Start();
            String cl = "";

            // Any exception from the deployment check is treated as not network deployed.
            bool networkDeployed = false;
            try
            {
                networkDeployed = ApplicationDeployment.IsNetworkDeployed;
            }
            catch
            {
                // swallow exception
            }
            if (networkDeployed)
            {
                // For example, an activation query "?A1&x" becomes "A1&x" after the leading '?' is
                // removed.
                cl = ApplicationDeployment.CurrentDeployment.ActivationUri.Query;
                if (cl.Length > 0 && (cl[0] == '?'))
                    cl = cl.Substring(1);
            }
            else
            {
                // With no arguments cl stays empty, and DoAfterLogOn then starts nothing.
                if (App.CommandLine.Length > 0)
                    cl = App.CommandLine[0];
            }
            _commandline = cl;
        }

        private void DoAfterLogOn()
        {
            try
            {
                AppCompleteAdminEcoSpace.SetUserCredentials(this.txtUser.Text, this.txtPwd.Password);
                RunningModelEcoSpaceBase.SetUserCredentials(this.txtUser.Text, this.txtPwd.Password);
                // Only the first part is used, compared after ToUpper: "a1&x" starts "A1", while
                // any other value starts nothing.
                if (!String.IsNullOrEmpty(_commandline))
                {
                    String[] partsOfCommandLine = _commandline.Split('&');
                    if (partsOfCommandLine.Length > 0)
                    {
                        if (partsOfCommandLine[0].ToUpper() == "A0")
                            App_AX_Init("A0");
                        else if (partsOfCommandLine[0].ToUpper() == "A1")
                            App_AX_Init("A1");
                        else if (partsOfCommandLine[0].ToUpper() == "A2")
                            App_AX_Init("A2");
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in setting credentials or starting the app deactivates the admin space
                // and hides the main grid.
                _ecoSpace.Active = false;
                MessageBox.Show(e.Message);
                MainGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Each tick reloads the admin app and compares its checksum with the one recorded at
        /// start. On a mismatch the timer stops, and the message is also held back if one was shown
        /// within the last two minutes.
        /// </summary>
        void _adminCheckTimer_Tick(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_runningAppDefinitionDBID))
            {
                _ecoSpace.Refresh();
                ACApplication admAC = ACApplication.GetFromDatabaseIdentity(_ecoSpace, Common.GetDatabaseIdFromString(_runningAppDefinitionDBID));
                if (admAC != null && _runningAppDefinitionChecksum != admAC.GetCurrentCheckSumstring())
                {
                    _adminCheckTimer.Stop();
                    if (DateTime.Now.Subtract(_adminCheckLastWarning).TotalMinutes > 2)
                    {
                        MessageBox.Show("The model for this application has been updated. \r\nYou should save and click to restart your app asap.");
                        _adminCheckLastWarning = DateTime.Now;
                    }
                }
            }
        }

        private void App_AX_Init(String dbid)
        {
            // Hidden before the checks, so the button panel stays hidden even if the start fails
            // below.
            ButtonPanel.Visibility = Visibility.Hidden;
            _ecoSpace.Refresh();
            ACApplication app = ACApplication.GetFromDatabaseIdentity(_ecoSpace, Common.GetDatabaseIdFromString(dbid));
            // All four conditions must hold: app Started, a current version set, and that version
            // in DatabaseUpdated state.
            if (app != null
                && app.State == ACApplication.Eco_StateMachineConsts.Started.Name
                && app.CurrentVersion != null
                && app.CurrentVersion.State == ACApplicationVersion.Eco_StateMachineConsts.DatabaseUpdated.Name
                )
            {
                var modelLayer = RunningModelEcoSpaceBase.GetModelLayerForACApplicationVersion(app.CurrentVersion.ModlrFile, Common.DirectoryForTempAss());
                StringBuilder errors = new StringBuilder();
                bool error = false;
                // Build problems are reported through the ref flag and collected in errors; the
                // key is passed on as well.
                _rmes = RunningModelEcoSpaceBase.PrototypeRunGetNewRunningModelEcoSpace_Typed(app.GetCurrentCheckSumstring(), modelLayer, Common.DirectoryForTempAss(), errors, ref error, dbid);
                // A space that could not be built shows the errors it collected and is not run.
                if (error)
                {
                    MessageBox.Show(errors.ToString());
                    return;
                }

                // The space is activated and initialized before MenuHandling is built on it and
                // wired into the tab UI.
                _rmes.Active = true;
                _rmes.Init();
                _MenuHandling = new WECPOFLogic.MenuHandling(_rmes);
                WECPOFTabBased wpt = new WECPOFTabBased();
                wpt.WECPOFSkinHandling.PathToStyles = "";
                wpt.WECPOFSkinHandling.ResourceDictionaryTargetForStyles(wpt);
                _MenuHandling.InitMainMenu(wpt.MainMenu, wpt, wpt, wpt);
                wpt.InstallMenuHandling(_MenuHandling);

                // Clearing first keeps a single hosted app; a later start replaces the previous
                // UI.
                GridForWecpof.Children.Clear();
                GridForWecpof.Children.Add(wpt);

                // The checksum of the version just started becomes the baseline that the timer
                // compares against.
                _runningAppDefinitionChecksum = app.GetCurrentCheckSumstring();
                _runningAppDefinitionDBID = app.DatabaseIdentity;
            }
            else
            {
                MessageBox.Show("Not able to start, check the CurrentVersion - is it set? Check that the app is Started and not Paused. Check that the Version is in DatabaseUpdated state.");
            }
        }

        private void App_A0_Click(object sender, RoutedEventArgs e)
        {
            this.App_AX_Init("A0");
        }

        private void App_A1_Click(object sender, RoutedEventArgs e)
        {
            this.App_AX_Init("A1");
        }

        private void App_A2_Click(object sender, RoutedEventArgs e)
        {
            this.App_AX_Init("A2");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The grids are swapped before logon runs, so the main grid is already visible when
            // the app UI is added to it.
            this.LogonGrid.Visibility = Visibility.Hidden;
            this.MainGrid.Visibility = Visibility.Visible;
            this.DoAfterLogOn();
        }
    }
}
