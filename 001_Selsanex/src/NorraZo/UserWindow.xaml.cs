/*
 * Manages one company's staff accounts. It lists the users that are not deleted, loads a selected
 * user into an edit flyout, validates the form and saves it with a hashed credential and a list of
 * roles, and writes add, update and delete actions to a payroll audit log. The constructor calls
 * loadDefaults, which fills the user list, the payroll departments and this year's payroll
 * thresholds, then fetches the license whose user limit the save path checks. gUser is the shared
 * record being edited: selection, the new-user reset and deletion each replace it, and saving
 * copies form fields into it. hasAccess turns the session's role names in Settings into yes/no
 * decisions for named areas of the program.
 */
using MahApps.Metro.Controls;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using Selsanex.Core.Extensions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Selsanex.CloudPayroll;
using logic = Selsanex.CloudPayroll.logic;
using System.Runtime.CompilerServices;
using System.Data.Entity;
using static Selsanex.CloudPayroll.logic;
using NLog;
using static NLog.LogManager;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Specialized;
using Selsanex.Database;
using Selsanex.Database.Properties;
using UIElement = System.Windows.UIElement;
using System.Threading.Tasks;
using System.Media;
using System.Diagnostics;

namespace NorraZo
{
    /// <summary>
    /// Interaction logic for UserWindow.xaml
    /// </summary>
    public partial class UserWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Culture for English (Jamaica), created once per window.
        /// </summary>
        readonly CultureInfo culture = new CultureInfo("en-JM");        
        public Company gCompany { get; set; }
        public Selsanex.Database.Models.License gLicense { get; set; }
        public Product gProduct { get; set; }
        public ProductModifier gProductModifier;
        public ProductSupplier gProductSupplier;
        public List<ProductSupplier> gProductSupList;
        public SystemSettings gSystemSetting;
        /// <summary>
        /// The user being edited. A userId of 0 marks a new record, and the save path uses this to
        /// choose between add and update and to decide whether the user limit applies.
        /// </summary>
        public user gUser { get; set; }
        public int gridIndex = 0;
        public ObservableCollection<Category> _category = new ObservableCollection<Category>();
        public ObservableCollection<Category> _catCategory = new ObservableCollection<Category>();
        public ObservableCollection<Department> _department = new ObservableCollection<Department>();
        public ObservableCollection<Supplier> _supplier = new ObservableCollection<Supplier>();
        public ObservableCollection<ProductSup> _productSupplier = new ObservableCollection<ProductSup>();
        public ObservableCollection<UserStockCount> _userStockCount = new ObservableCollection<UserStockCount>();
        public ObservableCollection<StockCount> _stockCount = new ObservableCollection<StockCount>();
        public ObservableCollection<UserProductTransfer> _userTransfer = new ObservableCollection<UserProductTransfer>();
        public ObservableCollection<ProductTransfer> _productTransfer = new ObservableCollection<ProductTransfer>();
        public ObservableCollection<ProductSaleView> _productSale = new ObservableCollection<ProductSaleView>();
        /// <summary>
        /// _users holds the full, non-deleted list shown in lsUsers, and _usersFiltered holds the
        /// results of searchUser. The list box is switched between them by reassigning ItemsSource.
        /// </summary>
        public ObservableCollection<user> _users = new ObservableCollection<user>();
        public ObservableCollection<user> _usersFiltered = new ObservableCollection<user>();
        public ObservableCollection<PayrollDepartment> _payrollDepartments = new ObservableCollection<PayrollDepartment>();
        public ObservableCollection<payrollThreshold> _payrollPeriods = new ObservableCollection<payrollThreshold>();
        public ObservableCollection<ClientProductPriceView> clientPriceCollection = new ObservableCollection<ClientProductPriceView>();
        public ClientPrice gClientPrice;
        public string gPrStat = string.Empty;
        private BackgroundWorker load;

        public event PropertyChangedEventHandler PropertyChanged;

        public UserWindow(Company company)
        {
            // Records how far construction got. It only becomes "initialize" after
            // InitializeComponent returns, so a logged entry with an empty Where means the XAML
            // load itself threw.
            string where = string.Empty;

            try
            {
                InitializeComponent();
                where = "initialize";

                this.Title = "SelsaNex POS - USERS";
                // Pointing DataContext at the window lets the XAML bind to properties such as
                // usersCollection and payrollDepartmentCollection.
                this.DataContext = this;
                gCompany = company;
                loadDefaults();
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: MainWindow(ParentWindow) Exception: " + ex.Message + " Where: " + where);
            }
        }

        /// <summary>
        /// Runs as async void from the constructor. The lists fill synchronously, but gLicense
        /// stays unset until the awaited license call completes. btnAddUser_Click reads
        /// gLicense.UserLimit, so it depends on this method having finished.
        /// </summary>
        public async void loadDefaults()
        {
            try
            {
                _users.Clear();
                _payrollDepartments.Clear();
                _payrollPeriods.Clear();

                updateUserGrid();
                // Keeps departments whose ThresholdId has a value; the "> 0" test can only be true
                // when the value is already non-null. IsTaskDepartment may be false or null, so
                // only departments explicitly flagged true are dropped.
                List<PayrollDepartment> dep = logic.getPayrollDepartment(gCompany).Where(s => (s.ThresholdId != null || s.ThresholdId > 0) && (s.IsTaskDepartment == false || s.IsTaskDepartment == null)).ToList();
                dep.ForEach(d => _payrollDepartments.Add(d));
                // Loads only the thresholds for the current calendar year, taken from the machine
                // clock.
                List<payrollThreshold> period = logic.getPayrollThreshold(gCompany, DateTime.Now.Year);
                period.ForEach(p => _payrollPeriods.Add(p));

                gLicense = await LicenseLogic.getLicense(gCompany);
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: loadDefaults() Exception: " + ex.Message);
            }
        }

        public void formatGrids()
        {
            Binding b = new Binding();
            b.StringFormat = "{ 0:N" + Settings.Default.DecimalPlace.ToString() + "}";
        }

        public void hideUserCompInfo(Visibility vis)
        {
            this.Title = "SelsaNex POS - MANAGE USERS";
        }

        #region sale
        /// <summary>
        /// Saves the form's user, then reconciles the stored UserRole rows with the role names
        /// listed in lbRoles. The "where" markers record the last step reached, so a logged
        /// exception shows which stage failed.
        /// </summary>
        private void btnAddUser_Click(object sender, RoutedEventArgs e)
        {
            string where = string.Empty;

            try
            {
                // The limit only blocks new users (userId 0), and only when the listed count
                // equals the limit. For example, with a limit of 5 and 5 users in _users, adding
                // is refused but editing any of those 5 still works.
                if (gLicense.UserLimit != null)
                {
                    if (gUser.userId == 0 && _users.Count == gLicense.UserLimit.Value)
                    {
                        CMessage.Show("Staff Limit reached");
                        return;
                    }
                }

                // populateUser returns false when a required name field is empty. The form then
                // keeps its red borders and nothing is saved or logged.
                if (populateUser() == true)
                {
                    where = "populate";
                    // The audit entry is written before the save is attempted, so it exists even
                    // if the save fails. Its Action reads "AddUser" or "UpdateUser", and it is
                    // chosen by the userId before saving.
                    logic.AddPayrollLog(new PayrollAuditLog { Action = (gUser.userId > 0 ? "Update" : "Add") + "User", DateChanged = DateTime.Now, ActionedBy = Settings.Default.username, ActionResult = gUser.username });
                    // createUpdateUser reports its outcome as a string; only the exact text
                    // "success" continues to the role handling.
                    if (logic.createUpdateUser(gUser) == "success")
                    {
                        where = "create user success";
                        var rolesData = logic.getUserRoles(this.gUser.userId).ToList();
                        where = "roles";

                        List<string> availRoles = new List<string>();

                        if (rolesData.Count > 0)
                        {
                            where = "roles count";
                            foreach (var r in lbRoles.Items)
                            {
                                availRoles.Add(r.ToString());
                            }
                            where = "first foreach";

                            // Every stored role row is written back with Deleted set to "No" if
                            // its name is still listed, or "Yes" otherwise. For example, stored
                            // Admin and Cashier with only Admin listed leaves Admin active and
                            // marks Cashier deleted.
                            foreach (UserRole item in rolesData)
                            {
                                int count = availRoles.AsEnumerable().Where(r => r.ToString() == item.role).Count();
                                if (count > 0)
                                    item.Deleted = "No";
                                else
                                    item.Deleted = "Yes";

                                logic.createUpdateUser(item);
                            }
                            where = "second foreach";
                        }



                        // An empty role list gives the user a single "Regular" role. If stored
                        // roles existed, the previous loop has already marked each of them
                        // deleted.
                        if (lbRoles.Items.Count == 0)
                        {
                            UserRole role = new UserRole();
                            role.Deleted = "No";
                            role.userId = this.gUser.userId;
                            role.role = "Regular";
                            logic.createUpdateUser(role);
                            this.gUser.UserRoles.Add(role);

                        }
                        else
                        {
                            // Names in lbRoles with no matching row in rolesData get a new
                            // UserRole row, which is also added to gUser.UserRoles. Names that
                            // already have a row were handled by the loop above.
                            foreach (var r in lbRoles.Items)
                            {
                                int count = rolesData.ToList().Where(ro => ro.role == r.ToString()).ToList().Count();
                                if (count == 0)
                                {
                                    UserRole role = new UserRole();
                                    role.Deleted = "No";
                                    role.userId = this.gUser.userId;
                                    role.role = r.ToString();
                                    logic.createUpdateUser(role);
                                    this.gUser.UserRoles.Add(role);
                                }
                            }
                        }
                        where = "third foreach";

                        // Adds the saved user to the list only if no entry with the same userId
                        // exists, so an edited user keeps its existing list entry.
                        updateUserGrid(gUser);
                        where = "user grid";
                        CMessage.Show("User Saved");
                        // A null sender fails the name test in btnNewUser_Click, so this resets
                        // the form for the next entry without opening the flyout.
                        btnNewUser_Click(null, null);
                    }
                    else
                    {
                        CMessage.Show("Error saving user");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: btnAddUser_Click Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException + Environment.NewLine + "where: " + where);
            }
        }

        /// <summary>
        /// Copies the flyout's fields into gUser after validation. dateHired keeps any existing
        /// value and otherwise takes the current time, and lastLoginDate is cleared on every save.
        /// </summary>
        public bool populateUser()
        {
            if (validateUserInfo())
            {
                gUser.dateHired = gUser.dateHired ?? DateTime.Now;
                gUser.lastLoginDate = null;
                gUser.Deleted = "No";
                gUser.isAuthorized = cbAuthorize.IsChecked == true ? "Yes" : "No";
                gUser.CompanyId = gCompany.CompanyId;

                // Credentials are only set for new users; editing never changes the stored hash
                // here, and resetTIle_Click handles password changes. The lblSwipe choice decides
                // the target field: "Swipe" sets swipeID, "Password" sets password, and any other
                // choice stores the same hash in both.
                if (gUser.userId == 0)
                {
                    if (lblSwipe.SelectionBoxItem.ToString() == "Swipe")
                    {
                        gUser.swipeID = logic.hashPassword(txtSwipe.Password);
                    }
                    else if (lblSwipe.SelectionBoxItem.ToString() == "Password")
                    {
                        gUser.password = logic.hashPassword(txtSwipe.Password);
                    }
                    else
                    {
                        gUser.password = gUser.swipeID = logic.hashPassword(txtSwipe.Password);
                    }
                }

                gUser.isLocked = cbLocked.IsChecked;
                gUser.EmailAddress = txtUserEmail.Text;
                gUser.trn = txtTrn.Text;
                gUser.nisNumber = txtNis.Text;
                gUser.trnActual = txtTrnAct.Text;
                gUser.bankName = cbPayrollBankName.Text;
                gUser.bankAccountName = cbPayrollBankBranch.Text;
                gUser.bankAccountNumber = cbPayrollAccount.Text;
                gUser.CheckDigit = cbPayrollBankName_Copy.Text;
                // When neither radio button is checked, AccountType keeps its previous value
                // instead of being cleared.
                gUser.AccountType = rbBankSavings.IsChecked == true ? "Savings" : rbBankChecking.IsChecked == true ? "Checking" : gUser.AccountType;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resets the roles, borders, check boxes, radio buttons and payroll text boxes. It
        /// replaces gUser with an empty user, so the next save is treated as an add. txtSwipe is
        /// cleared by the callers and by cwUser_IsOpenChanged, not here.
        /// </summary>
        public void clearUserControl()
        {
            lbRoles.Items.Clear();
            clearBorder();
            cbAuthorize.IsChecked = false;
            cbLocked.IsChecked = false;
            rbBankSavings.IsChecked = rbBankChecking.IsChecked = false;
            foreach (TextBox box in new[] { txtUserEmail, txtTrn, txtNis, txtTrnAct, cbPayrollBankName, cbPayrollBankBranch, cbPayrollAccount, cbPayrollBankName_Copy })
                box.Clear();
            gUser = new user();

        }

        public void clearBorder()
        {
            txtUsername.BorderBrush = System.Windows.Media.Brushes.Gray;
            txtLname.BorderBrush = System.Windows.Media.Brushes.Gray;
            txtFname.BorderBrush = System.Windows.Media.Brushes.Gray;
            txtTrn.BorderBrush = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// Performs a soft delete: the row is saved with Deleted "Yes", and updateUserGrid drops it
        /// on reload because it filters that value out. With no selection, the cast yields null and
        /// reading userId throws, so the catch resets the form and asks the user to try again.
        /// </summary>
        private void btnDeleteUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gUser = (user)lsUsers.SelectedItem;
                if (gUser.userId > 0)
                {

                    MessageBoxResult result = CMessage.Show("Are you sure?", "Delete User", MessageBoxButton.OKCancel);

                    if (result == MessageBoxResult.OK)
                    {
                        gUser.Deleted = "Yes";
                        // The string returned by the save is shown to the user as is. The audit
                        // entry is written afterwards, whatever that result was.
                        var ses = logic.createUpdateUser(gUser);
                        logic.AddPayrollLog(new PayrollAuditLog { Action = "Delete User", ActionedBy = Settings.Default.username, ActionResult = gUser.username + " Deleted", DateChanged = DateTime.Now });
                        CMessage.Show(ses);
                        updateUserGrid();
                    }
                }
                else
                {
                    CMessage.Show("No item selected");
                }
            }
            catch (Exception ex)
            {
                clearUserControl();
                gUser = new user();
                lsUsers.SelectedIndex = -1;
                CMessage.Show("Try again");
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: btnDeleteUser_Click Exception: " + ex.Message);
            }
        }

        private void lsUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The IsLoaded check ignores selection events raised while the window is still
            // loading.
            if (this.IsLoaded)
            {
                // Clearing first means a failed load, or a cleared selection (index -1), leaves an
                // empty form and a new gUser rather than the previous user's data.
                clearUserControl();

                try
                {
                    if (lsUsers.SelectedIndex >= 0)
                    {
                        gUser = new user();
                        gUser = (user)lsUsers.SelectedItem;
                        // The form is filled from the record returned by logic.getUser for the
                        // selected id, not from the list item itself.
                        gUser = logic.getUser(gUser.userId);

                        // The "selsanex" account is never loaded into the form. The form is
                        // cleared and gUser becomes a new, empty user.
                        if (gUser.username != "selsanex")
                        {

                            // isAuthorized is stored as the text "Yes" or "No"; any other value
                            // shows as unchecked.
                            cbAuthorize.IsChecked = gUser.isAuthorized == "Yes" ? true : false;
                            cbLocked.IsChecked = gUser.isLocked;
                            txtUserEmail.Text = gUser.EmailAddress;
                            txtTrn.Text = gUser.trn;
                            txtNis.Text = gUser.nisNumber;
                            txtTrnAct.Text = gUser.trnActual;
                            cbPayrollBankName.Text = gUser.bankName;
                            cbPayrollBankBranch.Text = gUser.bankAccountName;
                            cbPayrollAccount.Text = gUser.bankAccountNumber;
                            cbPayrollBankName_Copy.Text = gUser.CheckDigit;

                            var roles = gUser.UserRoles.Select(s => s.role).ToList();
                            foreach (var role in roles)
                            {
                                lbRoles.Items.Add(role);
                            }
                        }
                        else
                        {
                            clearUserControl();
                        }

                    }
                }
                catch (Exception ex)
                {
                    Logger log = logic.getLog();
                    log.Log(NLog.LogLevel.Info, "Method: lsUsers_SelectionChanged (Ignore)Exception: " + ex.Message);
                }
            }
        }

        private void btnNewUser_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = sender as Button;
            if (btnSender != null && btnSender.Name == "btnOpenNewUser")
                cwUser.IsOpen = true;

            clearUserControl();
            lsUsers.SelectedIndex = -1;
            cbRole.SelectedIndex = -1;
            txtSwipe.Clear();
        }

        /// <summary>
        /// Reuses the selection handler with a null event argument to load the current selection,
        /// then opens the flyout. The radio buttons are set here from AccountType; with no
        /// selection, gUser is empty and both stay unchecked.
        /// </summary>
        private void btnNewOpenUser_Click(object sender, RoutedEventArgs e)
        {
            lsUsers_SelectionChanged(sender, null);
            cwUser.IsOpen = true;
            rbBankChecking.IsChecked = gUser.AccountType == "Checking";
            rbBankSavings.IsChecked = gUser.AccountType == "Savings";
        }

        /// <summary>
        /// Adds the chosen role name from the ComboBoxItem's content to lbRoles unless it is
        /// already listed. Choosing "Clerk" is refused with a message when "Cashier" is already
        /// listed.
        /// </summary>
        private void cbRole_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                try
                {
                    System.Windows.Controls.ComboBox cb = sender as System.Windows.Controls.ComboBox;
                    if (cb.SelectedItem == null)
                        return;

                    System.Windows.Controls.ComboBoxItem selectedItem = (System.Windows.Controls.ComboBoxItem)cb.SelectedItem;



                    bool has = false;
                    string role = selectedItem.Content.ToString();

                    ItemCollection items = lbRoles.Items;
                    foreach (var item in items)
                    {
                        if (role == "Clerk" && item.ToString() == "Cashier")
                        {
                            CMessage.Show("User cannot be clerk and cashier");
                            has = true;
                            break;
                        }

                        if (item.ToString() == role)
                        {
                            has = true;
                            break;
                        }
                        // has is reset for each item that doesn't match, so after the loop it is
                        // true only if a break occurred. An empty lbRoles skips the loop, and the
                        // role is added.
                        has = false;
                    }

                    if (!has)
                    {
                        lbRoles.Items.Add(role);
                    }
                }
                catch (Exception ex)
                {
                    Logger log = logic.getLog();
                    log.Log(NLog.LogLevel.Info, "Method: cbRole_SelectionChanged Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reloads users from the company record, keeping any whose Deleted is not exactly "Yes",
        /// so null counts as active. Reassigning ItemsSource to the full list also undoes any
        /// search filter.
        /// </summary>
        public void updateUserGrid()
        {
            _users.Clear();
            IEnumerable<user> userlist = logic.getCompanyInfo(gCompany.CompanyId).users.Where(d => d.Deleted != "Yes");
            userlist.ForEachIn(us => _users.Add(us));
            lsUsers.ItemsSource = usersCollection;
        }


        /// <summary>
        /// Only adds a missing user. An existing entry with the same userId is left as it was, not
        /// replaced.
        /// </summary>
        public void updateUserGrid(user us)
        {
            if (!_users.Any(u => u.userId == us.userId))
                _users.Add(us);
        }
        /// <summary>
        /// Sets a new password hash from txtSwipeNew on the selected list user and clears
        /// lastLoginDate. validateUserInfo checks the name boxes, not the selection. Any exception,
        /// for example when nothing is selected, is swallowed without a message.
        /// </summary>
        private void resetTIle_Click(object sender, RoutedEventArgs e)
        {
            if (validateUserInfo())
            {
                try
                {
                    user updateUser = (user)lsUsers.SelectedItem;

                    updateUser.password = logic.hashPassword(txtSwipeNew.Password);
                    updateUser.lastLoginDate = null;
                    updateUser.CompanyId = gCompany.CompanyId;
                    CMessage.Show(logic.createUpdateUser(updateUser) + " Resetting Password");
                }
                catch
                { }
            }
            else
            {
                CMessage.Show("Ensure a user is selected");
            }
        }

        /// <summary>
        /// Checks that username, first name and last name are not empty. Each empty box turns red
        /// and each filled one turns gray. All three are always checked, so every missing field is
        /// marked at once. Text made only of spaces passes.
        /// </summary>
        public bool validateUserInfo()
        {
            bool pass = true;
            List<bool> verifyErrorLabels = new List<bool>();

            if (string.IsNullOrEmpty(txtUsername.Text))
            {
                txtUsername.BorderBrush = System.Windows.Media.Brushes.Red;
                verifyErrorLabels.Add(false);
            }
            else
            {
                txtUsername.BorderBrush = System.Windows.Media.Brushes.Gray;
                verifyErrorLabels.Add(true);
            }

            if (string.IsNullOrEmpty(txtFname.Text))
            {
                txtFname.BorderBrush = System.Windows.Media.Brushes.Red;
                verifyErrorLabels.Add(false);
            }
            else
            {
                txtFname.BorderBrush = System.Windows.Media.Brushes.Gray;
                verifyErrorLabels.Add(true);
            }

            if (string.IsNullOrEmpty(txtLname.Text))
            {
                txtLname.BorderBrush = System.Windows.Media.Brushes.Red;
                verifyErrorLabels.Add(false);
            }
            else
            {
                txtLname.BorderBrush = System.Windows.Media.Brushes.Gray;
                verifyErrorLabels.Add(true);
            }


            if (verifyErrorLabels.Contains(false)) pass = false;

            return pass;
        }

        #endregion
        public ObservableCollection<user> usersCollection => _users;
        public ObservableCollection<user> usersFilteredCollection => _usersFiltered;
        public ObservableCollection<PayrollDepartment> payrollDepartmentCollection => _payrollDepartments;
        public ObservableCollection<payrollThreshold> payrollPeriodCollection => _payrollPeriods;

        /// <summary>
        /// Requires the "users" permission from hasAccess. It then resets the form and reloads the
        /// full list.
        /// </summary>
        private void MetroTile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (hasAccess("users"))
                {
                    clearUserControl();
                    updateUserGrid();
                    this.Title = "SelsaNex POS - USER";
                }

            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: MetroTile_Click Exception: " + ex.Message);
            }
        }

        private void tlExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void highlightTextbox(System.Windows.Controls.TextBox textBox)
        {
            textBox.SelectAll();
        }

        /// <summary>
        /// The checks run in a fixed order, and the first match decides the result, so reordering
        /// them changes who gets access. SysAd always passes. Payroll and dashboard need Admin on a
        /// PREMIUM system or with TimeLogger "Yes", and are otherwise refused. Reporting opens
        /// reports. Regular is refused everything past that point, sales is open to every other
        /// role, and trans is open to anyone without Clerk. For example, {Supervisor} asking for
        /// "depCats" reaches the depCats branch and gets true, while {Clerk} asking for "trans"
        /// falls through to false.
        /// </summary>
        public bool hasAccess(string control)
        {
            try
            {
                // Any exception, including a null role collection from Settings, lands in the
                // catch and denies access.
                StringCollection roles = Settings.Default.Role;
                string st = Settings.Default.SystemType.ToUpper();

                if (roles.Contains("SysAd"))
                    return true;
                else
                {
                    if ((control == "payroll" || control == "dashboard") && (st == "PREMIUM" || Settings.Default.TimeLogger == "Yes"))
                    {
                        if (roles.Contains("Admin"))
                            return true;
                        else
                            return false;
                    }
                    else if (control == "payroll" || control=="dashboard")
                        return false;

                    if (control == "reports" && roles.Contains("Reporting"))
                        return true;


                    if (roles.Contains("Regular"))
                        return false;

                    if (control == "sales")
                        return true;


                    if (control == "trans" && !roles.Contains("Clerk"))
                        return true;

                    if (roles.Contains("Admin"))
                        return true;

                    if (control == "users" || control == "settings" || control == "reports" ||
                        control == "depCats" || control == "compInfo" || control == "systemInfo")
                    {
                        if (roles.Contains("Admin"))
                            return true;
                        else if (control == "depCats")
                        {
                            if (roles.Contains("Supervisor"))
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    }
                    else if (control == "inventory" || control == "supplier")
                    {
                        if (roles.Contains("Admin") || roles.Contains("Supervisor"))
                            return true;

                        if (roles.Contains("Inventory"))
                            return true;
                        else
                            return false;
                    }
                    else if (control == "PO")
                    {
                        if (roles.Contains("Admin") || roles.Contains("Supervisor"))
                            return true;

                        if (roles.Contains("Purchase Order"))
                            return true;

                        if (roles.Contains("Inventory"))
                            return true;
                        else
                            return false;
                    }
                    else if (control == "clients")
                    {
                        if (roles.Contains("Admin") || roles.Contains("Supervisor"))
                            return true;

                        if (roles.Contains("Client Management"))
                            return true;
                        else
                            return false;
                    }
                    else if (control == "accounts")
                    {
                        if (roles.Contains("Admin"))
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: hasAccess Exception: " + ex.Message + " Inner" + ex.InnerException);
                return false;
            }
        }

        public void updateClientPriceGrid(ClientProductPriceView obj)
        {
            try
            {
                clientPriceCollection.Add(obj);
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(NLog.LogLevel.Info, "Method: updateClientPriceGrid Exception: " + ex.Message);
            }
        }
        private string _searchTerm = string.Empty;
        /// <summary>
        /// Only stores the term; filtering runs when searchUser is called from the search button.
        /// </summary>
        private void txtUserSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            _searchTerm = txtUserSearch.Text;
        }

        /// <summary>
        /// Builds _usersFiltered from _users by department membership and/or a case-insensitive
        /// substring match on username, first name or last name, with null names treated as empty.
        /// For example, "ann" matches a first name of "JoAnne". With no department and a blank
        /// term, no branch runs, yet the list still switches to _usersFiltered and shows the
        /// previous results. On an exception, the full list is reloaded instead.
        /// </summary>
        public void searchUser()
        {
            try
            {
                PayrollDepartment depart = cbPayrollDepartmentSearch.SelectedItem as PayrollDepartment;
                if (depart != null && !string.IsNullOrWhiteSpace(_searchTerm))
                {
                    // Department members are identified by UserId through the department's
                    // UserDepartments links.
                    IEnumerable<int> ids = depart.UserDepartments.Select(s => s.UserId);
                    IEnumerable<user> items = _users.Where(vaitem => (ids.Contains(vaitem.userId)) &&
                    (vaitem.username.ToUpper().Contains(_searchTerm.ToUpper()) |
                    ((vaitem.firstname ?? string.Empty).ToUpper().Contains(_searchTerm.ToUpper())
                    || (vaitem.lastname ?? string.Empty).ToUpper().Contains(_searchTerm.ToUpper()))));


                    _usersFiltered.Clear();
                    items.ForEachIn(l => _usersFiltered.Add(l));
                }
                else if (depart == null && !string.IsNullOrWhiteSpace(_searchTerm))
                {
                    IEnumerable<user> items = _users.Where(vaitem => (vaitem.username.ToUpper().Contains(_searchTerm.ToUpper()) |
                        ((vaitem.firstname ?? string.Empty).ToUpper().Contains(_searchTerm.ToUpper())
                                    || (vaitem.lastname ?? string.Empty).ToUpper().Contains(_searchTerm.ToUpper()))));

                    _usersFiltered.Clear();
                    items.ForEachIn(l => _usersFiltered.Add(l));
                }
                else if (depart != null)
                {
                    IEnumerable<int> ids = depart.UserDepartments.Select(s => s.UserId);
                    IEnumerable<user> items = _users.Where(vaitem => (ids.Contains(vaitem.userId)));
                    _usersFiltered.Clear();
                    items.ForEachIn(l => _usersFiltered.Add(l));
                }

                lsUsers.ItemsSource = usersFilteredCollection;

            }
            catch (Exception)
            {
                updateUserGrid();
            }
        }

        /// <summary>
        /// Loops until the task's status is no longer Running, then shows the message through the
        /// window's Dispatcher. If called on the UI thread, the loop blocks the window until the
        /// task stops running.
        /// </summary>
        public void archiveNotify(Task archTask)
        {
            Action act = new Action(() => CMessage.Show("Archive Complete"));

            while (archTask.Status == TaskStatus.Running)
            {

            }
            this.Dispatcher.Invoke(act);
        }

        private void tlSysDashboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the "dashboard" rule in hasAccess, the same one as payroll. Any failure to
                // start the executable at the fixed path shows "Dashboard unavailable".
                if (hasAccess("dashboard"))
                {
                    System.Diagnostics.Process.Start(@"C:\SelsaNexPOS\SelsaNexDashboard.exe");
                }
            }
            catch (Exception)
            {
                CMessage.Show("Dashboard unavailable");
            }
        }
        /// <summary>
        /// Drops the window's references to its collections and entity objects when it closes, then
        /// forces a garbage collection.
        /// </summary>
        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            _category = null;
            _catCategory = null;
            _department = null;
            _supplier = null;
            _productSupplier = null;
            _userStockCount = null;
            _stockCount = null;
            _userTransfer = null;
            _productTransfer = null;
            _productSale = null;

            gCompany = null;
            gProduct = null;
            gProductSupplier = null;
            gProductSupList = null;
            gSystemSetting = null;
            gUser = null;
            GC.Collect();
        }

        public bool UserAccess
        {
            // True when the session's roles include Admin or SysAd; unlike hasAccess, no other
            // role or system type is considered.
            get => Settings.Default.Role.Contains("Admin") || Settings.Default.Role.Contains("SysAd");
        }

        /// <summary>
        /// Deletes the role from the store immediately, by user id and role name, and removes it
        /// from the list box, without waiting for a save. Only "Yes" proceeds; "No" and "Cancel"
        /// both leave the role in place.
        /// </summary>
        private void lbRoles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lbRoles.SelectedItem == null)
                return;

            if (CMessage.Show("Are you sure?", "Remove Role", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
            {
                logic.deleteUserRole(gUser.userId, lbRoles.SelectedItem.ToString());
                lbRoles.Items.Remove(lbRoles.SelectedItem);
            }

        }

        private void createUserBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Walks up the visual tree from the expander to its containing DataGridRow and toggles
            // that row's details. If no row is found, nothing changes.
            var row = sender as System.Windows.Media.Visual;

            while (row != null && !(row is DataGridRow))
            {
                row = System.Windows.Media.VisualTreeHelper.GetParent(row) as System.Windows.Media.Visual;
            }

            if (row is DataGridRow dataGridRow)
            {
                dataGridRow.DetailsVisibility = dataGridRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void cwUser_IsOpenChanged(object sender, RoutedEventArgs e)
        {
            // Clears the credential box whenever the flyout opens or closes, so a typed password
            // doesn't persist between edits.
            txtSwipe.Clear();
        }

        private void cbPayrollAccess_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var payrollAccess = (cbPayrollAccess.SelectedItem as payrollThreshold);
            // The chosen threshold's PeriodPaidBy text is listed in lbRoles as a role name, and
            // the save path then stores it like any other role.
            lbRoles.Items.Add(payrollAccess.PeriodPaidBy);
        }

        private void btnSearchUser_Click(object sender, RoutedEventArgs e)
        {
            searchUser();
        }

        /// <summary>
        /// Clears both search inputs and shows the full list again without reloading it from the
        /// store.
        /// </summary>
        private void btnSearchUserClear_Click(object sender, RoutedEventArgs e)
        {
            this.cbPayrollDepartmentSearch.SelectedIndex = -1;
            this.txtUserSearch.Clear();
            lsUsers.ItemsSource = usersCollection;
        }
    }
}
