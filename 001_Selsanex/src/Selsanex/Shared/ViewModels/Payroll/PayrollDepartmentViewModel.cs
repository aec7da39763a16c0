/*
 * A payroll department view model that implements INotifyPropertyChanged but holds no state or
 * commands.
 */
using System.ComponentModel;

namespace Selsanex.Shared.ViewModels.Payroll
{
    class PayrollDepartmentViewModel:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PayrollDepartmentViewModel()
        {

        }
    }
}
