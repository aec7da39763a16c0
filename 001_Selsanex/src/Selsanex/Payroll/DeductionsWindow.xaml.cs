/*
 * Code-behind for the payroll deductions window. The constructor builds a DeductionsViewModel for
 * the given company and makes it the DataContext. Button handlers then open the matching child
 * windows and run the view model's commands, and grid selection is passed back into the view
 * model.
 */
#region Using Directives

using Selsanex.CloudPayroll;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Shared.ViewModels.Payroll;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

#endregion

namespace Selsanex.Payroll
{
    /// <summary>
    /// Interaction logic for DeductionsWindow.xaml
    /// </summary>
    public partial class DeductionsWindow : INotifyPropertyChanged
    {
        public Selsanex.Shared.ViewModels.Payroll.DeductionsViewModel _context;

        public event PropertyChangedEventHandler PropertyChanged;

        public DeductionsWindow(Company gCompany)
        {
            InitializeComponent();
            _context = new DeductionsViewModel(gCompany);
            DataContext = _context;
        }
        /// <summary>
        /// The child window is shown before the command runs, and the window itself is passed as
        /// the command parameter.
        /// </summary>
        private void btnNewLoan_Click(object sender, RoutedEventArgs e)
        {
            cwAddDeduction.Show();
            _context.NewDeductionCommand.Execute(cwAddDeduction);
        }

        private void btnEditLoan_Click(object sender, RoutedEventArgs e)
        {
            cwAddDeduction.Show();
            _context.EditSalaryDeductionCommand.Execute(cwAddDeduction);
        }

        /// <summary>
        /// Unlike the loan buttons, these handlers run the command first with the clicked control
        /// as parameter and open the child window afterwards.
        /// </summary>
        private void VewSalaryDeductions_Click(object sender, RoutedEventArgs e)
        {
            _context.ViewDeductionsCommand.Execute(sender);
            cwUserDeduction.IsOpen = true;
        }

        private void NewInstitution_Click(object sender, RoutedEventArgs e)
        {
            _context.NewCompanyDeductionCommand.Execute(sender);
            cwDeduction.IsOpen = true;
        }

        private void EditInstitution_Click(object sender, RoutedEventArgs e)
        {
            _context.EditCompanyDeductionCommand.Execute(sender);
            cwDeduction.IsOpen = true;
        }

        private void dgUserLoan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection is cleared or is not a userPayment, the view model receives null.
            _context.SalaryDeductionPayment = dgUserLoan.SelectedItem as userPayment;
        }
    }
}
