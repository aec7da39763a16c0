/*
 * A single modal dialog that works as several prompts: a plain message, an email-address entry, a
 * refund-type choice and a printer picker. Each Show-style method reveals the controls it needs,
 * sets the titles and calls ShowDialog. ShowDialog blocks until a button handler stores its choice
 * in result and closes the window. The method then returns that result, or a CustomResult that
 * pairs it with extra text. A closed WPF window cannot be shown again, so each prompt needs a new
 * instance.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System;

namespace NorraZo
{
    /// <summary>
    /// Interaction logic for CMessageBox.xaml
    /// </summary>
    public partial class CMessageBox : MetroWindow
    {
        /// <summary>
        /// Written by the four button handlers just before they close the window; if the window is
        /// closed any other way, such as from the title bar, it keeps its default of
        /// MessageBoxResult.None.
        /// </summary>
        public MessageBoxResult result { get; set; }

        public CMessageBox(MetroWindow owner)
        {
            InitializeComponent();
            this.Owner = owner;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        /// <summary>
        /// Without an owner the dialog centres on the screen and stays topmost, so it cannot end up
        /// behind other windows.
        /// </summary>
        public CMessageBox()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Topmost = true;
        }
        /// <summary>
        /// Only makes buttons visible and never hides any, so a button already shown by the caller
        /// stays shown; each of the four MessageBoxButton values has its own branch.
        /// </summary>
        public void showHideButton(MessageBoxButton button)
        {
            if (button == MessageBoxButton.OK)
                btnOk.Visibility = Visibility.Visible;
            else if (button == MessageBoxButton.OKCancel)
            {
                btnOk.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else if (button == MessageBoxButton.YesNo)
            {
                btnYes.Visibility = Visibility.Visible;
                btnNo.Visibility = Visibility.Visible;
            }
            else if (button == MessageBoxButton.YesNoCancel)
            {
                btnYes.Visibility = Visibility.Visible;
                btnNo.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Offers only OK, so the result is OK, or None if the window is closed another way.
        /// </summary>
        public MessageBoxResult Show(string message)
        {
            lblMessage.Visibility = Visibility.Visible;
            lblMessage.Text = message;

            btnOk.Visibility = Visibility.Visible;
            this.ShowDialog();
            return result;
        }
        /// <summary>
        /// The address box is prefilled and editable; otherInfo returns the text as it stands when
        /// the window closes, whether Yes or No was clicked.
        /// </summary>
        public CustomResult ShowEmail(string emailAddress)
        {
            lblTitle.Content = "Send Receipt in Email";
            this.txtEmailAddress.Visibility = this.lblEmailAddress.Visibility = this.lblTitle.Visibility = btnYes.Visibility = btnNo.Visibility = Visibility.Visible;
            this.txtEmailAddress.Text = emailAddress;
            this.ShowDialog();

            return new CustomResult() { result = result, otherInfo = txtEmailAddress.Text };
        }
        /// <summary>
        /// Returns "Credit" only when the credit memo option is checked; otherwise it returns
        /// "Refund", even after Cancel, because the clicked button is not part of the return value.
        /// </summary>
        public string Show(bool isRefund)
        {
            rbCreditMemo.Visibility = Visibility.Visible;
            rbRefund.Visibility = Visibility.Visible;
            btnOk.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;

            lblTitle.Content = "Choose refund type";
            this.Title = "Refund Type";
            this.ShowDialog();

            return rbCreditMemo.IsChecked == true ? "Credit" : "Refund";
        }
        public MessageBoxResult Show(string message, string title)
        {
            lblMessage.Visibility = Visibility.Visible;
            lblTitle.Visibility = Visibility.Visible;
            lblMessage.Text = message;
            lblTitle.Content = title;
            this.Title = title;

            btnOk.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;
            this.ShowDialog();
            return result;
        }
        /// <summary>
        /// The message text "printers" acts as a marker: instead of showing it, the dialog lists
        /// the installed printers in the combo box, but only the button result is returned.
        /// </summary>
        public MessageBoxResult Show(string message, string title, MessageBoxButton button)
        {
            lblTitle.Visibility = Visibility.Visible;
            
            if (message != "printers")
            {
                lblMessage.Text = message;
                lblMessage.Visibility = Visibility.Visible;
            }
            else
            {
                this.cbPrinter.Visibility = Visibility.Visible;
                this.cbPrinter.ItemsSource = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
            }

            lblTitle.Content = title;
            this.Title = title;

            showHideButton(button);
            this.ShowDialog();

            return result;
        }
        /// <summary>
        /// Like the "printers" case above, but the selected printer name is returned in otherInfo;
        /// it stays null when nothing is selected (SelectedIndex -1).
        /// </summary>
        public CustomResult Show(bool isPrint, string title, MessageBoxButton button)
        {
            lblTitle.Visibility = Visibility.Visible;

            this.cbPrinter.Visibility = Visibility.Visible;
            this.cbPrinter.ItemsSource = System.Drawing.Printing.PrinterSettings.InstalledPrinters;

            lblTitle.Content = title;
            this.Title = title;

            showHideButton(button);
            this.ShowDialog();

            var r = new CustomResult { result = result };
            if (cbPrinter.SelectedIndex >= 0)
            {
                r.otherInfo = cbPrinter.SelectedItem.ToString();
            }

            return r;
        }

        /// <summary>
        /// Each handler records its result before Close, so the blocked ShowDialog call returns to
        /// a method that can read it.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.Yes;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.No;
            this.Close();
        }
    }

    /// <summary>
    /// Pairs a dialog's button result with a free-text value such as an email address or printer
    /// name.
    /// </summary>
    public class CustomResult
    {
        public MessageBoxResult result { get; set; }
        public string otherInfo { get; set; }
    }
}
