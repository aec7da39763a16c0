/*
 * Handles row selection in the payroll grid by loading the chosen summary and clearing the
 * adjustment, reason and email inputs. It also exposes three bindable properties that raise change
 * notifications only on a real change, with HasDeductions stored as a Yes/No string on
 * gPayrollDepartment.
 */
using System;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using Selsanex.Database.Db;
using Selsanex.Logic;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow
    {
        private void dgUserPayroll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string source = "";
            try
            {
                // Falls back to dgUserPayroll when the sender is not a DataGrid.
                var mDg = (sender as DataGrid) ?? dgUserPayroll;
                // Selection changes made while the first displayed column is current are ignored,
                // so no payroll is reloaded.
                if (mDg.CurrentColumn != null && mDg.CurrentColumn.DisplayIndex == 0)
                    return;

                if (mDg.SelectedIndex < 0)
                    return;

                loadPayroll((payrollLogSummary)mDg.SelectedItem);
                txtAdjustments.Clear();
                txtReason.Clear();
                txtSaleEmail.Clear();
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                // Failures are only logged, at Info level, and source is always empty here.
                log.Log(NLog.LogLevel.Info, "Method: dgUserPayroll_SelectionChanged Exception: " + ex.Message + Environment.NewLine + "Where: " + source);
            }
        }


        public bool HasDeductions
        {
            // A null department or any text other than exactly "Yes" reads as false.
            get => gPayrollDepartment?.hasDeductions == "Yes";
            set
            {
                // With no department loaded, setting does nothing, so the value reads back false.
                if (HasDeductions == value || gPayrollDepartment == null)
                    return;

                gPayrollDepartment.hasDeductions = value ? "Yes" : "No";
                OnPropertyChanged(nameof(HasDeductions));
            }
        }


        public bool IsProcessed
        {
            get => _IsProcessed;
            set
            {
                if (_IsProcessed == value)
                    return;

                _IsProcessed = value;
                OnPropertyChanged(nameof(IsProcessed));
            }
        }

        public string Processed
        {
            get => _Processed;
            set
            {
                // The comparison is ordinal, so a change in letter case counts as a change.
                if (String.Equals(_Processed, value, StringComparison.Ordinal))
                    return;

                _Processed = value;
                OnPropertyChanged(nameof(Processed));
            }
        }
    }
}
