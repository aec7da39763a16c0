/*
 * Holds the state behind a payroll deductions screen for one company. It keeps two lists, loaded
 * through PayrollLogic into observable collections that the view binds to: the company's deduction
 * types, and per-user deduction or payment entries. The commands wired in the constructor drive
 * the editing. The company commands fill gCompanyDeduction and toggle CompanyDeductionOpen. The
 * salary commands edit SalaryDeductionPayment, resolving its user and deduction type from display
 * strings before saving. The salary list is narrowed to the selected company deduction whenever
 * one is set, and the search text properties install filters on each collection's default view.
 */
using System.Windows.Input;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Implementations;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;

namespace Selsanex.Shared.ViewModels.Payroll
{
    public class DeductionsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// gCompany must be assigned before both grids load. gCompanyDeduction is still null at
        /// this point, so the salary grid starts with every entry for the company.
        /// </summary>
        public DeductionsViewModel(Company company)
        {
            gCompany = company;

            updateDeductionsGrid();
            updateSalaryDeductionsGrid();

            SaveCompanyDeductionCommand = new RelayCommand(o => SaveCompanyDeductionCommand_Click());
            NewCompanyDeductionCommand = new RelayCommand(o => NewCompanyDeductionCommand_Click());
            EditCompanyDeductionCommand = new RelayCommand(o => EditCompanyDeductionCommand_Click());
            NewDeductionCommand = new RelayCommand(o => NewDeductionCommand_Click());
            // The salary commands pass the command parameter through.
            // SaveSalaryDeductionCommand_Click reads it as a string to tell a "New" save from any
            // other save.
            SaveSalaryDeductionCommand = new RelayCommand(o => SaveSalaryDeductionCommand_Click(o));
            EditSalaryDeductionCommand = new RelayCommand(o => EditSalaryDeductionCommand_Click(o));
            ViewDeductionsCommand = new RelayCommand(o => ViewDeductionsCommand_Click(o));
            StopDeductionsCommand = new RelayCommand(o => StopDeductionsCommand_Click(o));
        }

        public ICommand SaveCompanyDeductionCommand { get; set; }
        public ICommand NewCompanyDeductionCommand { get; set; }
        public ICommand EditCompanyDeductionCommand { get; set; }
        public ICommand NewDeductionCommand { get; set; }
        public ICommand SaveSalaryDeductionCommand { get; set; }
        public ICommand EditSalaryDeductionCommand { get; set; }
        public ICommand ViewDeductionsCommand { get; set; }
        public ICommand StopDeductionsCommand { get; set; }
        public Company gCompany { get; set; }
        public userPayment SalaryDeductionPayment { get; set; } = new userPayment();
        /// <summary>
        /// This is an alias of SalaryDeductionPayment, so selecting a grid row makes that row the
        /// entry the commands edit, stop and save.
        /// </summary>
        public userPayment SelectedSalaryDeductionPayment { get => SalaryDeductionPayment; set => SalaryDeductionPayment = value;  }
        public ObservableCollection<userPayment> _SalaryDeductionList { get; set; } = new ObservableCollection<userPayment>();
        public ObservableCollection<userPayment> SalaryDeductionList { get => _SalaryDeductionList; }

        public CompanyDeduction gCompanyDeduction { get; set; }
        public CompanyDeduction SelectedCompanyDeduction { get => gCompanyDeduction; set => gCompanyDeduction = value; }

        public ObservableCollection<CompanyDeduction> _CompanyDeductionCollection = new ObservableCollection<CompanyDeduction>();
        public ObservableCollection<CompanyDeduction> CompanyDeductionCollection { get => _CompanyDeductionCollection; }

        public List<user> UsersList { get; set; } = new List<user>();

        public bool CompanyDeductionOpen { get; set; }
        public bool UserDeductionOpen { get; set; }

        public List<string> institutionsList 
        {
            get
            {
                // Each string has the form "Institution Description", for example "Bank Loan" for
                // Institution "Bank" and Description "Loan". SaveSalaryDeductionCommand_Click
                // matches loanDescription against this exact format to find the
                // CompanyDeductionId.
                return CompanyDeductionCollection.Select(s => s.Institution + " " + s.Description).ToList();                
            }             
        }
        public List<string> usersList
        {
            // Each string has the form "username firstname lastname". SelectedUser must equal one
            // of these strings for a save to find its user.
            get { return UsersList.Select(s => s.username + " " + s.firstname + " " + s.lastname).ToList(); }
        }
        public string SelectedUser { get; set; }

        /// <summary>
        /// When no entry is selected, both TypeDeduction and TypePayment read true. The setter
        /// writes Type only when the value actually changes.
        /// </summary>
        public bool TypeDeduction 
        {
            get
            {
                return SalaryDeductionPayment == null || SalaryDeductionPayment.Type == "Deduction";
            }
            set
            {
                if (TypeDeduction == value)
                    return;

                if (SalaryDeductionPayment != null)
                    SalaryDeductionPayment.Type = value ? "Deduction" : "Payment";
            }

        }
        public bool TypePayment
        {
            get
            {
               // An entry with a negative Installment also reads as a payment. Such an entry can
               // therefore read true here and in TypeDeduction at once while its Type is
               // "Deduction".
               return SalaryDeductionPayment == null || SalaryDeductionPayment.Type == "Payment"|| SalaryDeductionPayment.Installment < 0;
            }
            set
            {
                if (TypePayment == value)
                    return;

                if (SalaryDeductionPayment != null)
                    SalaryDeductionPayment.Type = value ? "Payment" : "Deduction";
            }
        }
        public string _SearchInstitutionText { get; set; } = string.Empty;
        public string SearchInstitutionText
        {
            get { return _SearchInstitutionText; }
            set 
            { 
                // The ordinal comparison skips refiltering when the same text is set again.
                if (string.Equals(_SearchInstitutionText, value, StringComparison.Ordinal))
                    return;

                _SearchInstitutionText = value;
                CompanyDeductionSearch();
            }
        }

        public bool ActiveDeductionPayment
        {
            // A missing entry, or an entry whose ActiveStatus is null, reads as active.
            get { return SalaryDeductionPayment != null ?  SalaryDeductionPayment.ActiveStatus.HasValue ? SalaryDeductionPayment.ActiveStatus.Value : true : true; }
            set 
            {
                if (ActiveDeductionPayment == value)
                    return;

                SalaryDeductionPayment.ActiveStatus = value;
            }
        }

        public string _SearchDeductionText { get; set; } = string.Empty;
        public string SearchDeductionText
        {
            get { return _SearchDeductionText; }
            set
            {
                if (string.Equals(_SearchDeductionText, value, StringComparison.Ordinal))
                    return;

                _SearchDeductionText = value;
                SalaryDeductionSearch();
            }
        }

        private void CompanyDeductionSearch()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(CompanyDeductionCollection);
            // Assigning the filter makes every control bound to the collection's default view show
            // only the matching items.
            view.Filter = CompanyDeductionSearch;
        }
        private bool CompanyDeductionSearch(object item)
        {
            // An item matches when its lowercased Institution or its lowercased Description
            // contains the search text.
            return (item as CompanyDeduction).Institution.ToLower().Contains(SearchInstitutionText) || (item as CompanyDeduction).Description.ToLower().Contains(SearchInstitutionText);
        }

        private void SalaryDeductionSearch()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(SalaryDeductionList);
            // Each text change replaces the filter on the shared default view. The lambda reads
            // SearchDeductionText at evaluation time, so it always uses the current text. An entry
            // matches on its loan description (skipped when blank) or on its user's username,
            // first name or last name.
            view.Filter = (item) =>
            {
                userPayment userpayment = item as userPayment;
                return (!string.IsNullOrWhiteSpace(userpayment.loanDescription) && userpayment.loanDescription.ToLower().Contains(SearchDeductionText)) || (userpayment.user.username.ToLower().Contains(SearchDeductionText) || userpayment.user.firstname.ToLower().Contains(SearchDeductionText)) || userpayment.user.lastname.ToLower().Contains(SearchDeductionText);
            };
            
        }
        private bool SalaryDeductionSearch(object item)
        {
            userPayment userpayment = item as userPayment;
            return userpayment.loanDescription.ToLower().Contains(SearchDeductionText) || userpayment.user.username.ToLower().Contains(SearchDeductionText) || userpayment.user.firstname.ToLower().Contains(SearchDeductionText) || userpayment.user.lastname.ToLower().Contains(SearchDeductionText);            
        }

        private void StopDeductionsCommand_Click(object o)
        {
            // The entry is marked inactive and then saved through the same create-or-update call
            // used for edits. The grid is not reloaded afterwards.
            SalaryDeductionPayment.ActiveStatus = false;
            PayrollLogic.createUpdateUserLoan(SalaryDeductionPayment);
            //Stop deduction command
        }
        private void ViewDeductionsCommand_Click(object o)
        {
            //View user's deductions
            updateSalaryDeductionsGrid();
            // The list is reloaded before the window opens, so the window shows stored data.
            UserDeductionOpen=true;
        }
        private void EditSalaryDeductionCommand_Click(object o)
        {
            try
            {
                //Give oppurtinity to edit the selected user payment entry

                var user = SalaryDeductionPayment.user;

                if (user != null)
                {
                    // SelectedUser is built in the usersList format, and UsersList is reloaded, so
                    // that a later save can look the user up by this exact string.
                    SelectedUser = user.username + " " + user.firstname + " " + user.lastname;
                    updateUserList();
                }                
            }
            catch (Exception)
            {
                
            }
            
        }
        private void SaveSalaryDeductionCommand_Click(object sender)
        {
            try
            {
                // No entry is saved until a user has been chosen.
                if (SelectedUser == null)
                    return;

                // When no deduction type matches loanDescription, the entry is saved with
                // CompanyDeductionId 0.
                var loandes = CompanyDeductionCollection.Where(s => s.Institution + " " + s.Description == SalaryDeductionPayment.loanDescription).FirstOrDefault();
                user u = UsersList.Where(s => s.username + " " + s.firstname + " " + s.lastname == SelectedUser).FirstOrDefault();

                //Save or update SalaryDeductionPayment
                SalaryDeductionPayment.CompanyDeductionId = loandes != null ? loandes.Id : 0;
                // If no user string matches SelectedUser, u is null, and the resulting exception
                // is reported through showSaveError.
                SalaryDeductionPayment.userId = u.userId;

                // A false result is turned into an exception, so store failures reach the same
                // message as any other error.
                if (!PayrollLogic.createUpdateUserLoan(SalaryDeductionPayment))
                    throw new InvalidOperationException("the database did not store it");

                updateSalaryDeductionsGrid();

                string button = sender as string;
                SelectedUser = string.Empty;

                // After a "New" save, the next entry starts prefilled with the saved amounts,
                // description and flags. It has no user and is active. Any other save starts a
                // blank entry.
                if (button == "New")
                {
                    userPayment up = new userPayment
                    {
                        CompanyDeductionId= SalaryDeductionPayment.CompanyDeductionId,
                        Balance= SalaryDeductionPayment.Balance,
                        Installment = SalaryDeductionPayment.Installment,
                        loanDescription  = SalaryDeductionPayment.loanDescription,
                        LoanTotal = SalaryDeductionPayment.LoanTotal,
                        NonTaxable = SalaryDeductionPayment.NonTaxable,
                        FullHours  = SalaryDeductionPayment.FullHours,
                        IsPercentage= SalaryDeductionPayment.IsPercentage,
                        ActiveStatus = true,
                        
                    };

                    SalaryDeductionPayment = up;
                }
                else
                {
                    SalaryDeductionPayment = new userPayment();
                }
            }
            catch (Exception ex)
            {
                showSaveError(ex);
                
            }
            
        }
        /// <summary>
        /// In its own method, so the message box assembly is loaded only when a save fails.
        /// </summary>
        private static void showSaveError(Exception ex) => NorraZo.CMessage.Show("The deduction could not be saved: " + ex.Message);
        private void NewDeductionCommand_Click()
        {
            //Update user list
            SalaryDeductionPayment = new userPayment();
            // This loads the company's users for the user picker.
            updateUserList();
        }

        private void updateUserList()
        {
            var users = PayrollLogic.getAllUsers(gCompany);
            UsersList=users.ToList();
        }

        private void EditCompanyDeductionCommand_Click()
        {
            // This opens the editor on whichever deduction is currently selected.
            CompanyDeductionOpen = true;
        }
        /// <summary>
        /// The new deduction is tied to the current company before the editor opens.
        /// </summary>
        private void NewCompanyDeductionCommand_Click()
        {
            // Create a new deduction
            gCompanyDeduction = new CompanyDeduction
            {
                CompanyId = gCompany.CompanyId,
            };            

            CompanyDeductionOpen = true;
        }
        private void SaveCompanyDeductionCommand_Click()
        {
            // Save/update a new Company Deduction            
            PayrollLogic.createUpdateCompanyDeduction(gCompanyDeduction);
            // Clearing gCompanyDeduction after the reload means later salary grid reloads show all
            // entries instead of one deduction's entries.
            updateDeductionsGrid();

            gCompanyDeduction = null;
            CompanyDeductionOpen = false;
        }

        public void updateDeductionsGrid()
        {
            // The collection is cleared and refilled in place, so bindings and any installed view
            // filter keep pointing at the same instance.
            CompanyDeductionCollection.Clear();
            var deductions = PayrollLogic.getCompanyDeductions(gCompany);
            deductions.ForEach(s => CompanyDeductionCollection.Add(s));
        }
        public void updateSalaryDeductionsGrid()
        {
            _SalaryDeductionList.Clear();
            var loans = PayrollLogic.getUserLoan(gCompany);

            // With a company deduction selected, only the entries whose CompanyDeductionId equals
            // its Id are shown.
            if (gCompanyDeduction != null)
                loans.Where(s => s.CompanyDeductionId == gCompanyDeduction.Id).ToList().ForEach(s => _SalaryDeductionList.Add(s));
            else
                loans.ToList().ForEach(s => _SalaryDeductionList.Add(s));
        }
    }
}
