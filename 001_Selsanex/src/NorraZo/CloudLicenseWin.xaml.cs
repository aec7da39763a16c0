/*
 * Runs a modal cloud-licensing wizard whose tabs move from company details, to plan choice, to
 * license-key activation, to a license agreement loaded from an embedded RTF resource. Show()
 * builds the shared licResult and blocks until the window closes, while the click handlers fill
 * that result and move the user from tab to tab. The handlers share gCompany and gLicense, which
 * the Loaded handler first fills from logic.getCompanyInfo and LicenseLogic.getLicense. The plan
 * flags act like a single choice, and the chosen plan decides the Stripe price that subscriptions
 * are checked and created against.
 */
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic;
using Selsanex.Core;
using Selsanex.CloudPayroll.ui;
using PropertyChanged;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Threading;
using System.Net.Http;
using Selsanex.CloudPayroll;
using logic = Selsanex.CloudPayroll.logic;
using MahApps.Metro.Controls;
using System.Windows.Documents;

namespace NorraZo
{
    /// <summary>
    /// Interaction logic for CloudLicenseWin.xaml
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public partial class CloudLicenseWin : MetroWindow
    {
        /// <summary>
        /// Created only in Show(), so every handler that writes to it expects the window to have
        /// been opened through Show() rather than through the base Show or ShowDialog.
        /// </summary>
        licResult result;
        /// <summary>
        /// Set by btnExistingAccount_Click; it makes btnServerContinue_Click load the company and
        /// plan from the entered key instead of using the ones set earlier in the wizard.
        /// </summary>
        public bool ExistingAccount { get; set; } = false;
        public bool _IsEnterprise { get; set; } = false;
        /// <summary>
        /// Setting this to true clears Growth and Service; unlike the other three setters it leaves
        /// IsSeed unchanged.
        /// </summary>
        public bool IsEnterprise
        {
            get
            {
                return _IsEnterprise;
            }
            set
            {
                // Comparing first means a cleared flag's setter gets the same value and returns,
                // so the cross-clearing setters cannot recurse forever.
                if (IsEnterprise != value)
                {
                    _IsEnterprise = value;

                    if (value)
                    {
                        IsGrowth = IsService = false;
                    }
                }
            }
        }
        public bool _IsSeed { get; set; } = false;
        public bool IsSeed
        {
            get
            {
                return _IsSeed;
            }
            set
            {
                if (IsSeed != value)
                {
                    _IsSeed = value;
                    if (value)
                    {
                        IsGrowth = IsService = false;
                        IsEnterprise = false;
                    }
                }
            }
        }
        /// <summary>
        /// Growth starts as the selected plan.
        /// </summary>
        public bool _IsGrowth { get; set; } = true;
        /// <summary>
        /// Example: choosing Service sets _IsService, whose setter then sets IsGrowth to false;
        /// this clears _IsGrowth, and the value is false, so nothing further is cleared.
        /// </summary>
        public bool IsGrowth
        {
            get
            {
                return _IsGrowth;
            }
            set
            {
                if (IsGrowth != value)
                {
                    _IsGrowth = value;
                    if (value)
                    {
                        IsSeed = IsService = false;
                        IsEnterprise = false;
                    }
                }
            }
        }
        public bool _IsService { get; set; } = false;
        public bool IsService
        {
            get
            {
                return _IsService;
            }
            set
            {
                if (IsService != value)
                {
                    _IsService = value;
                    if (value)
                    {
                        IsGrowth = IsSeed = false;
                        IsEnterprise = false;
                    }
                }
            }
        }

        /// <summary>
        /// When true, the wizard adds a further company under the current license instead of
        /// setting up a first one.
        /// </summary>
        bool AddCompany = false;

        public CloudLicenseWin()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public CloudLicenseWin(bool addCompany)
        {
            InitializeComponent();
            this.DataContext = this;
            AddCompany = addCompany;
        }

        /// <summary>
        /// Hides the base Window.Show; it loads the agreement text, blocks in ShowDialog, and
        /// returns the result the handlers filled. If the window closes with no button, result
        /// stays MessageBoxResult.None.
        /// </summary>
        public licResult Show()
        {
            result = new licResult();
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = "Selsanex.CloudPayroll.SelsanexEULA.rtf";
            TextRange textRange = new TextRange(rtbLic.Document.ContentStart, rtbLic.Document.ContentEnd);

            try
            {
                // A failure to read or load the resource is only logged, so the dialog still opens
                // with an empty agreement box.
                var stream = assembly.GetManifestResourceStream(resourceName);
                textRange.Load(stream, DataFormats.Rtf);
                stream.Close();
            }
            catch (Exception e)
            { logic.writeLog("lice load stream", e); }

            ShowDialog();

            return result;
        }

        private void btnLicAccept_Click(object sender, RoutedEventArgs e)
        {
            result.result = MessageBoxResult.Yes;
            result.company = txtLicCompany.Text;

            this.Close();
        }

        private void btnLicDecline_Click(object sender, RoutedEventArgs e)
        {
            result.result = MessageBoxResult.No;

            this.Close();
        }

        /// <summary>
        /// Leaving the box checks only the company name, while typing checks both name and email,
        /// so the last of these handlers to run decides the button state.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(txtLicCompany.Text))
                btnLicAccept.IsEnabled = true;
            else
                btnLicAccept.IsEnabled = false;
        }

        private void txtLicCompany_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(txtLicCompany.Text) && !String.IsNullOrWhiteSpace(txtLicEmail.Text))
                btnLicAccept.IsEnabled = true;
            else
                btnLicAccept.IsEnabled = false;
        }

        /// <summary>
        /// On the add-company path the user must confirm, and the Stripe add-on quantity is set to
        /// the existing company count plus one; a failure there is logged and the company is still
        /// saved. Otherwise empty fields are flagged and a license is found or created before
        /// saving.
        /// </summary>
        private async void btnLicCompany_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AddCompany)
                {
                    var ret = CMessage.Show("Multi Company Add-On will be active, continue?", "Multi Company", MessageBoxButton.OKCancel);

                    if (ret == MessageBoxResult.OK)
                    {
                        var companies = logic.getCompanyInfo(gCompany.LicenseKey);

                        try
                        { SubscriptionCore.UpdateStripeSubscription(SubscriptionCore.MultiCompanyAddOn, gLicense.SubscriptionId, companies.Count + 1); }
                        catch (Exception ex) { logic.writeLog("Add Company SubscriptionUpdate", ex); }
                    }
                    else
                        return;
                }
                else
                {
                    // Marks every empty TextBox in the company grid with a red border and resets
                    // the filled ones to light gray.
                    MahApps.Metro.Controls.TreeHelper.FindChildren<TextBox>(gdComp).ToList().ForEach(delegate (TextBox t)
                    {
                        if (String.IsNullOrWhiteSpace(t.Text))
                        {
                            t.BorderBrush = System.Windows.Media.Brushes.Red;
                        }
                        else
                            t.BorderBrush = System.Windows.Media.Brushes.LightGray;
                    });

                    // Only a null name stops here; the red borders stay to show what is missing.
                    if (gCompany.CompanyName == null)
                        return;

                    gLicense = await LicenseLogic.getLicense(gCompany);

                    // Creates a new license only when none is found for the company, and its key
                    // is then copied onto the company before it is saved.
                    if (gLicense == null)
                        gLicense = LicenseLogic.createLicense(gCompany);

                    gCompany.LicenseKey = gLicense.LicenseKey;
                }

                await logic.createUpdateCompanyInfo(gCompany);

                // Adding a company ends the dialog with Cancel, so the caller does not treat it as
                // an accepted first-time setup.
                if (AddCompany)
                {
                    result.result = MessageBoxResult.Cancel;
                    this.Close();
                }
                else
                {
                    txtLicCompany.Text = gCompany.CompanyName;
                    result.email = txtLicEmail.Text = gCompany.CompanyEmail;
                    tbPlan.IsEnabled = true;
                    tbPlan.IsSelected = true;
                    webPayment.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                logic.writeLog("btnLiceCompany_Click", ex);
            }
        }

        /// <summary>
        /// Picks the service price when the license plan is "Service" and the payroll price
        /// otherwise, so the plan must be set before any subscription check that reads this.
        /// </summary>
        public string priceId
        {
            get
            {
                return gLicense.PayrollPlan == "Service" ? SubscriptionCore.PayrollServicePrice : SubscriptionCore.PayrollPrice;
            }
        }
        /// <summary>
        /// Returns false only when the subscription call throws; a user who cancels the payment
        /// prompt still gets true.
        /// </summary>
        bool ValidateUpdateSubscription()
        {
            try
            {
                // A new subscription is created when there is no id, or when the existing one is
                // not valid for the current price.
                if (string.IsNullOrWhiteSpace(gLicense.SubscriptionId) || !SubscriptionCore.ValidStripeSubscription(gLicense.SubscriptionId, priceId))
                {
                    var ret = SubscriptionCore.CreateStripeSubscription(gLicense.CompanyName, gLicense.EmailAddress, priceId, 30);
                    // The reply is split on '|': for "A|B", "A" becomes the subscription id and
                    // "B" is saved as the payment URL.
                    var retArry = ret.Split('|');
                    Selsanex.Database.Properties.Settings.Default.SubscriptionURL = retArry[1];
                    if (CMessage.Show("Click ok to browse to payment", "Start Trial", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        LaunchStripePayment();
                        // The id is stored only when the user agrees to open the payment page.
                        gLicense.SubscriptionId = retArry[0];
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Errors that mention email are shown as they are; all others get a generic retry
                // message.
                if (e.Message.Contains("email"))
                    CMessage.Show(e.Message);
                else
                   CMessage.Show("Failed to launch payment, try again");

                logic.writeLog("ValidateUpdateSubscription", e);
                return false;
            }
        }

        void LaunchStripePayment()
        {
            // UseShellExecute lets the shell open the stored URL in the default handler.
            Process.Start(new ProcessStartInfo { FileName = Selsanex.Database.Properties.Settings.Default.SubscriptionURL, UseShellExecute = true });
        }

        public Company gCompany { get; set; }
        public License gLicense { get; set; }

        /// <summary>
        /// With AddCompany, a blank Company replaces the loaded one but keeps the current license's
        /// key, renewal date and grace period. With no saved company, a new one starts today with a
        /// grace period of 30, and otherwise the license for the saved company is loaded.
        /// </summary>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            gCompany = logic.getCompanyInfo();

            tbCompanyInfo.IsSelected = true;

            if (AddCompany)
            {
                gLicense = await LicenseLogic.getLicense(gCompany);
                gCompany = new Company
                {
                    LicenseKey = gLicense.LicenseKey,
                    RenewalDate = gLicense.RenewalDate,
                    GracePeriod = gLicense.GracePeriod,
                    UnitsUsed = 1, //existing or new company, free license first
                    MaxUnits = 1
                };
            }
            else if (gCompany == null)
            {
                gCompany = new Company
                {
                    RenewalDate = DateTime.Now,
                    GracePeriod = 30,
                    UnitsUsed = 1,
                    MaxUnits = 1
                };
            }
            else
                gLicense = await LicenseLogic.getLicense(gCompany);
        }

        /// <summary>
        /// Activates the license when the plan is Seed or Enterprise, or when the Stripe
        /// subscription is valid for the plan's price; otherwise it opens the payment page and
        /// keeps the next and exit buttons disabled.
        /// </summary>
        private async void btnServerContinue_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtLicenseKey.Text))
            {
                CMessage.Show("Enter License Key");
                return;
            }

            if (ExistingAccount)
            {
                // The uppercased key is saved to the settings before the company lookup that
                // follows.
                Selsanex.Database.Properties.Settings.Default.CloudLicense = txtLicenseKey.Text.ToUpper();
                
                gCompany = logic.getCompanyInfo();

                if (gCompany == null || gCompany.CompanyId == 0)
                {
                    CMessage.Show("No Company Data available, please contact support");
                    return;
                }

                result.email = gCompany.CompanyEmail;

                gLicense = await LicenseLogic.getLicense(gCompany);
                // Setting these through their setters also clears the other plan flags when either
                // is true.
                IsSeed = gLicense.PayrollPlan == "Seed";
                IsEnterprise = gLicense.PayrollPlan == "Enterprise";
            }

            if (IsSeed || IsEnterprise || SubscriptionCore.ValidStripeSubscription(gLicense.SubscriptionId, priceId))
            {

                // Records the activation as a "Cloud License" system setting, stamped with a
                // 12-hour time and AM/PM marker.
                SystemSettings settingsActivate = new SystemSettings
                {
                    activated = "Yes",
                    settingsDescription = gCompany.LicenseKey.ToString(),
                    settingsName = "Cloud License",
                    dateActivated = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt"),
                    Deleted = "No"
                };

                localConfig.createUpdateSystemSetting(settingsActivate);

                gLicense.LicenseStatus = true;
                LicenseLogic.updateLicense(gLicense);

                Selsanex.Database.Properties.Settings.Default.CloudLicense = gCompany.LicenseKey.ToString();
                btnCreateDbNext.IsEnabled = btnCreateDbExit.IsEnabled = true;
            }
            else
            {
                CMessage.Show("Please check subscription");
                LaunchStripePayment();
                btnCreateDbNext.IsEnabled = btnCreateDbExit.IsEnabled = false;
            }
        }

        /// <summary>
        /// The agreement tab is enabled even when no company is found, in which case the company
        /// fields are left unfilled.
        /// </summary>
        private void btnCreateDbNext_Click(object sender, RoutedEventArgs e)
        {
            var comps = logic.getCompanyInfo();

            if (comps != null)
            {
                gCompany = comps;
                loadcompany();
            }

            tbLicenseAgreement.IsEnabled = tbLicenseAgreement.IsSelected = true;
        }

        void loadcompany()
        {
            companynametxt.Text = gCompany.CompanyName;
            companygcttxt.Text = gCompany.CompanyGctNo;
            companyaddressline1txt.Text = gCompany.CompanyStreet1;
            companyaddressline2txt.Text = gCompany.CompanyStreet2;
            companyparishtxt.Text = gCompany.CompanyParish;
            companyemailtxt.Text = gCompany.CompanyEmail;
            companyphonetxt.Text = gCompany.CompanyPhone;
        }

        private void btnCreateDbExit_Click(object sender, RoutedEventArgs e)
        {
            result.result = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Enables the next and exit buttons without any license check.
        /// </summary>
        private void btnTableSkip_Click(object sender, RoutedEventArgs e)
        {
            btnCreateDbNext.IsEnabled = btnCreateDbExit.IsEnabled = true;
        }

        /// <summary>
        /// Writes limits and the plan name into the license from the selected flag, checks the
        /// subscription for paid plans, then saves the license and moves on to the key tab.
        /// </summary>
        private void btnLicPlan_Click(object sender, RoutedEventArgs e)
        {
            if (gLicense == null)
                return;

            // Seed allows 3 users, Growth 20, and Service or Enterprise 999999999.
            gLicense.UserLimit = IsSeed ? 3
                    : IsGrowth ? 20
                    : 999999999;

            gLicense.CycleLimit = IsSeed ? 1
                    : 999999999;

            // Any state with no flag set falls through to "Enterprise".
            gLicense.PayrollPlan = IsSeed ? "Seed"
                    : IsGrowth ? "Growth"
                    : IsService ? "Service"
                    : "Enterprise";

            // Only Growth and Service need a Stripe subscription; a false result stops before the
            // license is saved.
            if(IsGrowth || IsService)
                if (!ValidateUpdateSubscription())
                    return;

            LicenseLogic.updateLicense(gLicense);

            Selsanex.Database.Properties.Settings.Default.CloudLicense = gCompany.LicenseKey.ToString();

            tbLicenseKey.IsEnabled = tbLicenseKey.IsSelected = true;
        }

        private void btnExistingAccount_Click(object sender, RoutedEventArgs e)
        {
            ExistingAccount = true;
            tbLicenseKey.IsEnabled = tbLicenseKey.IsSelected = true;
        }
    }

    /// <summary>
    /// Carries the outcome back from Show(): Yes with the company name after the agreement is
    /// accepted, No after decline, and Cancel after exit or an added company.
    /// </summary>
    public class licResult
    {
        public MessageBoxResult result { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string unit { get; set; }
    }
}
