/*
 * Startup and login window for the cloud payroll client, with most shared state kept in
 * Database.Properties.Settings.Default. When the window loads it records the version and
 * connection settings and checks the company's license and subscription. If there is no licensed
 * company or no valid plan, it sends the user to the EULA flow, which records acceptance in the
 * registry, emails the agreement and restarts the application. Login checks the typed credentials
 * through logic.login, enforces the lock and single-machine rules, and writes the user into the
 * shared settings before opening CloudPayrollWindow. The windows it opens receive gCompany, which
 * the company combo box can change, and an on-screen keypad types into whichever password box last
 * had keyboard focus.
 */
using NorraZo;
using Selsanex.Core.Core;
using Selsanex.CloudPayroll.ui.auth;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Registry = Microsoft.Win32.Registry;
using File = System.IO.File;
using Directory = System.IO.Directory;
using IoPath = System.IO.Path;
using Selsanex.Core.Extensions;
using System.Collections.Generic;
using Keys = Selsanex.Database.Properties.Settings;
using Selsanex.Shared.Services;
using SD = System.Drawing;
using System.Windows.Controls;
using Selsanex.Core;
using Selsanex.Shared;
using NLog;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// Interaction logic for CloudParentWindow.xaml
    /// </summary>
    public partial class CloudParentWindow
    {
        /// <summary>
        /// Stores the folder that holds the executing assembly in the DefaultString setting, so
        /// settings that depend on it resolve relative to the install location.
        /// </summary>
        public void DataDirectory()
        {
            var loc = Assembly.GetExecutingAssembly().Location;
            Keys.Default.DefaultString = IoPath.GetDirectoryName(loc);
        }

        /// <summary>
        /// True only when the TimeLogModule setting is exactly "Yes". Any other value, including a
        /// different letter case, hides the button.
        /// </summary>
        public bool ShowTimeLogButton => Database.Properties.Settings.Default.TimeLogModule == "Yes";
        public Company gCompany { get; set; }
        public License gLicense { get; set; }

        private Random _ran;
        /// <summary>
        /// Holds the companies that share the current license key. getCompanyList appends to it and
        /// never removes entries.
        /// </summary>
        public ObservableCollection<Company> _companyList = new ObservableCollection<Company>();
        private SwipePayroll gPayroll;
        /// <summary>
        /// The PasswordBox that last received keyboard focus. The keypad in button_Click edits this
        /// box, so it stays null until one of the boxes is focused.
        /// </summary>
        private System.Windows.Controls.PasswordBox gTextOnFocus;

        /// <summary>
        /// The thread culture and the default culture for new threads are set before
        /// InitializeComponent, so controls and any threads started later all format values the
        /// same way.
        /// </summary>
        public CloudParentWindow()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = SelsanexParentBase.GetCultureInfo();
                CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture;
                InitializeComponent();
                DataContext = this;
            }
            catch (Exception ex)
            {
                // If setup fails, the user can choose OK to start a new process from this
                // assembly's path and shut down this one. Cancel only shuts down.
                logic.writeLog("CloudPayrollWindow", ex);
                var res = CMessage.Show("Error occured starting application, Attempt Restart?", "Start up Error", MessageBoxButton.OKCancel);
                if (res == MessageBoxResult.OK)
                {
                    Process.Start(new ProcessStartInfo { FileName = Assembly.GetExecutingAssembly().Location, UseShellExecute = true });
                    Application.Current.Shutdown();
                }
                else
                {
                    Application.Current.Shutdown();
                }
            }
        }

        public ObservableCollection<Company> companyCollection => _companyList;


        /// <summary>
        /// Startup sequence: check for duplicate instances, record the version, load connection and
        /// central settings, then validate the company license. A missing company or plan leads to
        /// checkEULA and an early return. The auto-updater starts only if the method gets past the
        /// license checks.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each step sets where just after it finishes, so the outer catch logs the last step
            // that completed. For example, a failed version conversion is logged with
            // Where:getversion.
            var where = string.Empty;
            var log = logic.getLog();
            log.Log(LogLevel.Info, "In Window Load");

            try
            {
                var thisprocessname = Process.GetCurrentProcess().ProcessName;
                // The process counts itself, so more than one process with the same name means
                // another copy is running. Names that contain "vshost" skip the message, and
                // either way loading continues.
                if (Process.GetProcesses().Count(p => p.ProcessName == thisprocessname) > 1)
                {
                    if (!thisprocessname.ToLower().Contains("vshost"))
                    {
                        CMessage.Show("Another Instance is already running");
                    }
                }
                log.Log(LogLevel.Info, "check process");

                var ver = localConfig.getVersion();
                where = @"getversion";
                // The version text is converted and rounded to five decimals, so "1.234567" is
                // stored as 1.23457.
                Database.Properties.Settings.Default.Version =
                 Math.Round(Convert.ToDouble(ver.Version), 5);
                Database.Properties.Settings.Default.CloudDb = true;
                where = "round(version)";
                // Failures in the data directory, connection string or central settings steps are
                // logged here. Loading then carries on to the license check instead of stopping.
                try
                {
                    DataDirectory();
                    where = @"modconstring";
                    localConfig.ModConString(true);
                    Database.Properties.Settings.Default.SystemType = "PREMIUM";
                    CentralConfig.loadCentralSettings();
                    where = @"out of sserver";
                    log.Log(LogLevel.Info, where);
                }
                catch (Exception ex)
                {
                    logic.writeLog("Window_loaded(serial)", ex);
                }

                log.Log(LogLevel.Info, "In EULA");

                try
                {
                   log.Log(LogLevel.Info, Database.Properties.Settings.Default.branchId);
                    // When there is no connection, only a message is shown, and control still
                    // falls through to start the auto-updater.
                    if (logic.isConnected())
                    {
                        gCompany = logic.getCompanyInfo();
                        // A company counts as licensed only when it has a LicenseKey. Without one,
                        // the method goes to the EULA flow and returns.
                        if (gCompany != null && gCompany.LicenseKey != null)
                        {
                            getCompanyList();
                            log.Log(LogLevel.Info, "Get default Company");


                            gLicense = await LicenseLogic.getLicense(gCompany);
                            // A company with no renewal date gets a 30-day grace period and the
                            // renewal date from the license, and the change is saved before the
                            // plan check.
                            if (!gCompany.RenewalDate.HasValue)
                            {
                                gCompany.GracePeriod = 30;
                                gCompany.RenewalDate = gLicense.RenewalDate;
                                await logic.createUpdateCompanyInfo(gCompany);
                            }

                            try
                            {
                                // Enterprise and Seed plans skip the subscription check. Every
                                // other plan needs a non-blank SubscriptionId that
                                // SubscriptionCore accepts for that plan, or the user is sent to
                                // the EULA flow.
                                if (gLicense.PayrollPlan == "Enterprise" || gLicense.PayrollPlan == "Seed" ||
                                    (!string.IsNullOrWhiteSpace(gLicense.SubscriptionId) && SubscriptionCore.ValidStripeSubscription(gLicense.SubscriptionId, gLicense.PayrollPlan)))
                                {
                                    // Any message from validation is shown, and an invalid result
                                    // shuts the application down immediately.
                                    var valid = await EULA.validateLicense(gCompany, true);
                                    if (!String.IsNullOrEmpty(valid.Message)) CMessage.Show(valid.Message);
                                    if (!valid.Valid)
                                    {
                                        Application.Current.Shutdown();
                                        return;
                                    }
                                }
                                else
                                {
                                    CMessage.Show("Please update your subscription!");
                                    checkEULA();
                                    return;
                                }
                            }
                            catch(Exception ex)
                            {
                                logic.writeLog("Check Plan", ex);
                            }
                        }
                        else
                        {
                            log.Log(LogLevel.Info, "Company null or key null");
                            checkEULA();
                            return;
                        }
                    }
                    else
                    {
                        CMessage.Show("Unable to reach server, please check connection and try again");
                    }
                }
                catch (Exception ex)
                {
                    log.Log(LogLevel.Info, "Window_loaded(license)", ex.Message, ex.InnerException?.ToString());
                }

                // Starts the auto-updater against the product's update feed.
                AutoUpdaterDotNET.AutoUpdater.Start("https://updates.payroll.example/payroll/AutoUpdater.xml");
                // Only the Service plan shows the add-company button.
                if (gLicense != null && gLicense.PayrollPlan == "Service") btnAddCompany.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                logic.writeLog("ParentWindow(Window_Loaded) Where:" + where, ex);
            }

        }

        /// <summary>
        /// Loads every company that shares gCompany's license key and appends it to _companyList.
        /// Entries already in the list are kept.
        /// </summary>
        private void getCompanyList()
        {
            var companies = logic.getCompanyInfo(gCompany.LicenseKey);
            companies.ForEach(t => _companyList.Add(t));
        }


        /// <summary>
        /// Sets Accepted to False first, so the registry shows the agreement as not accepted until
        /// the dialog returns Yes. Declining shuts the application down. Accepting sets True,
        /// emails the agreement PDF and restarts.
        /// </summary>
        public void checkEULA()
        {
            try
            {
                var log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "in EULA");

                // Builds the key path from the first two comma-separated parts of RegistryRoot and
                // both parts of RegistryNode. For example, root "A,B" and node "C,D" give
                // "A\B\C\D".
                var keyname = Database.Properties.Settings.Default.RegistryNode.Split(',')[0];
                var key = Database.Properties.Settings.Default.RegistryRoot.Split(',')[0] + "\\"
                          + Database.Properties.Settings.Default.RegistryRoot.Split(',')[1] + "\\"
                          + keyname + "\\" + Database.Properties.Settings.Default.RegistryNode.Split(',')[1];
                log.Log(NLog.LogLevel.Info, "after key and root");

                Registry.SetValue(key, "Accepted", "False");
                log.Log(NLog.LogLevel.Info, "Set registry");

                var res = CMessage.eula();
                if (res.result == MessageBoxResult.Yes)
                {
                    Registry.SetValue(key, "Accepted", "True");
                    try
                    {
                        //Email
                        var resourceName = "Selsanex.CloudPayroll.SelsanexEULA.pdf";
                        // The agreement PDF is embedded in the assembly and read into memory as a
                        // byte array so it can be attached to the email.
                        var assembly = Assembly.GetExecutingAssembly();
                        var ress = assembly.GetManifestResourceStream(resourceName);
                        var bytes = new byte[ress.Length];
                        ress.Read(bytes, 0, (int)ress.Length);
                        ress.Close();

                        var mBody = "Company: " + res.company + Environment.NewLine + "Accepted License Agreement" + Environment.NewLine +
                            "Unit: " + res.unit + Environment.NewLine + "Please review and respond to this within 5 days with any concerns." + Environment.NewLine + "Failure will be indication of acceptance of Agreement";

                        // The email service is set up for gCompany before sending.
                        Shared.EmailService.InitEmailService(gCompany);

                        // The message goes to a fixed licensing address and to the email entered
                        // in the EULA dialog.
                        Shared.EmailService.sendMail("licensing@vendor.example, " + res.email, bytes, "Selsanex License Agreement", "Selsanex Agreement.pdf", mBody);
                        CMessage.Show("Application will restart");
                        // The application restarts from its own assembly path so the next launch
                        // reads the updated Accepted value.
                        Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    }
                    catch (Exception ex)
                    {
                        log.Log(NLog.LogLevel.Info, "ParentWindow(Window_Loaded)", ex.Message, ex.InnerException + Environment.NewLine + " Where: License Email");
                    }
                }
                else
                    Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: checkEULA Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException);
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPassword.Clear();
            txtUsername.Clear();
        }

        /// <summary>
        /// The login work is queued as a Task on the UI synchronization context, so it runs on the
        /// UI thread after this handler returns. That lets it touch the text boxes and progress
        /// ring directly. pgWait is turned on before queuing and turned off at the end of the
        /// action whatever the login result.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var context = TaskScheduler.FromCurrentSynchronizationContext();
                Action action = () =>
                {
                    if (loginUser())
                    {
                        txtErrorMessage.Text = String.Empty;
                        try
                        {
                            // The admin window is owned by this window and gets the currently
                            // selected company. The password box is cleared, but the username
                            // stays.
                            var adminWindow = new CloudPayrollWindow(gCompany) { Owner = this };
                            adminWindow.Show();
                            txtPassword.Clear();
                        }
                        catch (Exception ex)
                        {
                            var log = logic.getLog();
                            log.Log(LogLevel.Info, "Method: Login(Action) Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException);
                        }
                    }
                    pgWait.IsActive = false;
                };

                pgWait.IsActive = true;
                var taskFact = new Task(action);
                taskFact.Start(context);
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                log.Log(LogLevel.Info, "Method: Login(btnLogin_Click) Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when a user is accepted. On success the user id, username, authorization
        /// and roles are written to the shared settings. On failure it either sets txtErrorMessage
        /// or shows a dialog.
        /// </summary>
        protected bool loginUser()
        {

            var password = string.Empty;
            var username = string.Empty;
            var result = new user();

            //Checking if contents are empty
            if (txtPassword.Password == string.Empty && txtUsername.Text == string.Empty)
            {
                txtErrorMessage.Text = "Please enter username and password";
                return false;
            }
            else
            {
                password = txtPassword.Password;
                username = txtUsername.Text;
                result = logic.login(username, password);
                if (result != null)
                {
                    //Saving user roles in the application settings
                    Database.Properties.Settings.Default.Role = new System.Collections.Specialized.StringCollection();
                    // The role collection is replaced before each role name is copied in, so roles
                    // from an earlier login do not carry over.
                    result.UserRoles.ForEachIn(r => Database.Properties.Settings.Default.Role.Add(r.role));

                    if (result.userId > 0)
                    {
                        var valid = true;
                        if (result.isLocked == true)
                        {
                            CMessage.Show("Account Locked");
                            return false;
                        }

                        // A user already marked as logged in is blocked only when AuthMultiLogin
                        // is "Yes" and the user lacks the Admin role. Even then, the same machine
                        // name is allowed. For example, a user logged in on machine PC1 who tries
                        // from PC2 is refused.
                        if (result.isLoggedIn == true)
                        {
                            if (Database.Properties.Settings.Default.AuthMultiLogin == "Yes" && !Database.Properties.Settings.Default.Role.Contains("Admin"))
                            {
                                if (result.lastLoggedInPC == Environment.MachineName)
                                    valid = true;
                                else
                                {

                                    CMessage.Show("Account is currently logged in to +" + result.lastLoggedInPC + Environment.NewLine + "Please Log Out", "Multiple Login", MessageBoxButton.OK);
                                    valid = false;
                                }
                            }
                            else
                                valid = true;
                        }
                        // On success the record is stamped with the time, this machine's name,
                        // logged-in and unlocked. logInOutUser is then called with the updated
                        // record.
                        if (valid)
                        {
                            Database.Properties.Settings.Default.UserId = result.userId;
                            Database.Properties.Settings.Default.username = (string)result.username.ToString();
                            Database.Properties.Settings.Default.Authorized = result.isAuthorized;
                            result.lastLoginDate = DateTime.Now;
                            result.lastLoggedInPC = Environment.MachineName;
                            result.isLoggedIn = true;
                            result.isLocked = false;
                            logic.logInOutUser(result);
                            return true;
                        }
                        else
                            return false;
                    }

                    // A user whose id is not positive is accepted only when its name and password
                    // equal these fixed values. That user gets id 0, Authorized "Yes" and the
                    // single role SysAd, and logInOutUser is not called.
                    if (result.username == "selsanex" && result.password == "<SYSADMIN_PASSWORD>")
                    {
                        Database.Properties.Settings.Default.UserId = 0;
                        Database.Properties.Settings.Default.username = (string)result.username.ToString();
                        Database.Properties.Settings.Default.Authorized = "Yes";
                        Database.Properties.Settings.Default.Role = new System.Collections.Specialized.StringCollection() { "SysAd" };
                        return true;
                    }

                    else
                    {
                        txtErrorMessage.Text = "Invalid credentials";
                        return false;
                    }

                }
                else
                {
                    txtErrorMessage.Text = "Invalid credentials";
                    return false;
                }
            }
        }

        /// <summary>
        /// Any SwipePayroll window already open is closed before a new one is created for the
        /// current company. If Show throws, it is tried once more.
        /// </summary>
        private void btnPayroll_Click(Object sender, RoutedEventArgs e)
        {
            if (gPayroll != null)
            {
                gPayroll.Close();
            }

            gPayroll = new SwipePayroll(gCompany) { Owner = this };
            try
            {
                gPayroll.Show();
            }
            catch (Exception)
            {
                gPayroll.Show();
            }

        }

        #region Events

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return) //Detects Enter key
                {
                    try
                    {
                        // Enter triggers the same login path as the button. A null event argument
                        // is passed, and btnLogin_Click does not use it.
                        btnLogin_Click(sender, null);
                    }
                    catch (Exception ex)
                    {
                        var log = logic.getLog();
                        log.Log(NLog.LogLevel.Info, "Method: Login(Window_KeyDown) Exception: " + ex.Message);
                    }
                }
                else if (e.Key == Key.Escape)
                {
                    // Escape asks for confirmation before shutting down the whole application.
                    if (CMessage.Show("Exit Application?", "Exit", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: Window_KeyDown Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the on-screen keypad. CLEAR empties the focused password box, and BACK drops its
        /// last character, so "123" becomes "12". GO logs in, and any other button appends its
        /// Content. If no password box has had focus yet, gTextOnFocus is null and the resulting
        /// exception is caught and logged.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btn = sender as System.Windows.Controls.Button;
                switch (btn.CommandParameter.ToString())
                {
                    case "CLEAR":
                        gTextOnFocus.Clear();
                        break;
                    case "BACK":
                        if (gTextOnFocus.Password.Length > 0)
                            gTextOnFocus.Password = gTextOnFocus.Password.Remove(gTextOnFocus.Password.Length - 1);
                        break;
                    case "GO":
                        btnLogin_Click(sender, null);
                        break;
                    default:
                        gTextOnFocus.Password += btn.Content.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: button_Click(AuthWindow) Exception: " + ex.Message + " Inner" + ex.InnerException);
            }
        }

        /// <summary>
        /// Passes the current PasswordBox on focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The sender is cast to PasswordBox, so this handler only works when attached to
            // password boxes.
            gTextOnFocus = (PasswordBox)sender;
        }

        #endregion

        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Closes only this window. Shutting down the application is left to the application's own
        /// settings.
        /// </summary>
        private void btnApExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cbCompany_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected company replaces gCompany, which later windows receive, and its name is
            // shown in the title.
            gCompany = cbCompany.SelectedItem as Company;
            Title = "Selsanex Payroll " + gCompany.CompanyName;
        }

        /// <summary>
        /// Opens the new-company dialog, then appends the licensed companies again to the combo box
        /// list.
        /// </summary>
        private void btnAddNewCompany_Click(object sender, RoutedEventArgs e)
        {
            var result = CMessage.NewCompany();
            getCompanyList();
        }
    }
}
