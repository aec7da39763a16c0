/*
 * A clock-in/clock-out window. The user enters a username and password, picks the Clock In or
 * Clock Out toggle, then presses Enter or the login button. loginUser authenticates through
 * logic.login and records a timestamped "In" or "Out" punch through createUpdateUserPayroll. On
 * load, the window picks its render mode from a setting and starts a background task that
 * refreshes the on-screen time every second through the Dispatcher until the window unloads. A
 * printing region renders a LocalReport into in-memory EMF pages and prints them one per page.
 * printReport fills m_streams, which Print and PrintPage then walk through using
 * m_currentPageIndex, so printReport must run first.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Threading;
using NLog;
using System.Windows.Media;
using System;
using Selsanex.Database;
using System.Runtime.InteropServices;
using System.Windows.Controls.Primitives;
using NorraZo;
using Microsoft.Reporting.WinForms;
using System.IO;
using System.Text;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Selsanex.Database.Db;

namespace Selsanex.CloudPayroll.ui.auth
{
    /// <summary>
    /// Interaction logic for SwipePayroll.xaml
    /// </summary>
    public partial class SwipePayroll : MetroWindow
    {
        System.Windows.Controls.PasswordBox gTextOnFocus;
        /// <summary>
        /// Makes Escape re-show the window at most once per instance.
        /// </summary>
        bool gReshown;
        /// <summary>
        /// Holds a button's background while the mouse is over it, so MouseLeave can restore it.
        /// </summary>
        Brush back;
        public Company gCompany { get; set; }
        public SwipePayroll(Company _comp)
        {
            InitializeComponent();
            gCompany = _comp;
            // Binding to the window itself lets bindings reach gCompany, ClockTime and ClockDate;
            // the parameterless constructor sets neither this nor gCompany.
            this.DataContext = this;
        }
        public SwipePayroll()
        {
            InitializeComponent();
            this.ShowTitleBar = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure in this block, including a missing HwndSource or the clock task
                // failing to start, ends up in the catch, which only makes the window topmost.
                System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
                System.Windows.Interop.HwndTarget HWNDTARGET = source.CompositionTarget;
                // Only the exact value "Hardware" allows default (hardware-capable) rendering; any
                // other value forces software-only rendering.
                if (Selsanex.Database.Properties.Settings.Default.RenderEngine == "Hardware")
                {
                    HWNDTARGET.RenderMode = System.Windows.Interop.RenderMode.Default;
                }
                else
                {
                    HWNDTARGET.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }
                // Runs the clock loop off the UI thread, so its one-second Sleep never freezes the
                // window.
                Task t = new Task(() => updateTime());
                t.Start();
            }
            catch (Exception)
            {
                this.Topmost = true;
            }
        }
        public string ClockTime
        {
            // 12-hour time with seconds and an AM/PM designator, for example 02:05:09 PM.
            get { return DateTime.Now.ToString("hh:mm:ss tt"); }
        }
        public string ClockDate
        {
            // The full weekday name, full month name, two-digit day and four-digit year, joined
            // with commas and spaces.
            get { return DateTime.Now.ToString("dddd") + ", " + DateTime.Now.ToString("MMMM") + " " + DateTime.Now.ToString("dd") + ", " + DateTime.Now.ToString("yyyy"); }
        }

        public void updateTime()
        {
            try
            {
                Action action = (() =>
                {
                    Lbltime.Text = DateTime.Now.ToString("hh:mm:ss tt");
                    txtTitleTime.Text = DateTime.Now.ToString("dddd") + ", " + DateTime.Now.ToString("MMMM") + " " + DateTime.Now.ToString("dd") + ", " + DateTime.Now.ToString("yyyy");
                });
                // Runs while the window is loaded, refreshing once a second. It stops when the
                // window unloads or an exception escapes the loop.
                while (this.Dispatcher.Invoke(() => this.IsLoaded))
                {
                    // Invoke is synchronous and runs the action on the UI thread that owns Lbltime
                    // and txtTitleTime.
                    this.Dispatcher.Invoke(action);
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                CMessage.Show(ex.Message);
            }
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtPassword.Clear();
        }

        /// <summary>
        /// Returns true only when both fields are filled, the user is found with a positive userId,
        /// a toggle is chosen and the saved punch has a nonzero id. Every other path shows a
        /// message, except a zero punch id, and returns false. Credentials are checked before the
        /// toggle, so a missing toggle is reported only after a successful login.
        /// </summary>
        public async Task<bool> loginUser()
        {
            try
            {
                user usr = new user();
                if (!string.IsNullOrWhiteSpace(txtPassword.Password) && !string.IsNullOrWhiteSpace(txtUsername.Text))
                {
                    string username = txtUsername.Text; string pwd = txtPassword.Password;
                    // Only the password is trimmed; the username is passed as typed.
                    usr = Selsanex.CloudPayroll.logic.login(username, pwd.Trim());
                }
                else
                {
                    CMessage.Show("Ensure necessary feilds are filled");
                    return false;
                }

                if (usr == null)
                {
                    CMessage.Show("Invalid Credentials");
                    return false;
                }
                if (usr.userId > 0)
                {
                    if (BtnclockIn.IsChecked == true || BtnclockOut.IsChecked == true)
                    {
                        DateTime dt = DateTime.Now;
                        // Clock In takes precedence; otherwise Clock Out must be the checked
                        // toggle, because the branch above requires one of them.
                        var us = await Selsanex.CloudPayroll.logic.createUpdateUserPayroll(usr.userId, dt, (BtnclockIn.IsChecked == true) ? "In" : "Out");
                        if (us.userpayrollid == 0) return false;

                        return true;
                    }
                    else
                    {
                        CMessage.Show("Choose Clock In or Clock Out");
                        return false;
                    }
                }
                else
                {
                    CMessage.Show("Ensure Username and Password or Swipe ID is correct");
                    return false;
                }
            }
            catch (Exception ex)
            {
                CMessage.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Enter submits the same way as the login button; Escape re-shows the window and returns
        /// focus to the password box.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    try
                    {
                        btnLogin_Click(null, null);
                    }
                    catch (Exception ex)
                    {
                        Logger log = Selsanex.CloudPayroll.logic.getLog();
                        log.Log(LogLevel.Info, "Method: Login(Window_KeyDown) Exception: " + ex.Message);
                    }
                }
                else if (e.Key == Key.Escape)
                {
                    // On the first press ShowDialog blocks this handler until the window closes, so
                    // the password box gets focus only after that.
                    if (!gReshown)
                    {
                        gReshown = true;
                        this.Hide();
                        // The window is hidden and reopened as modal.
                        this.ShowDialog();
                    }
                    txtPassword.Focus();
                }
            }
            catch (Exception ex)
            {
                Logger log = Selsanex.CloudPayroll.logic.getLog();
                log.Log(LogLevel.Info, "Method: Window_KeyDown Exception: " + ex.Message);
            }
        }

        private void BtnclockIn_Click(object sender, RoutedEventArgs e)
        {
            // Checking one toggle clears the other, though both can still be left unchecked.
            if (BtnclockIn.IsChecked == true) BtnclockOut.IsChecked = false;
            txtPassword.Focus();
        }

        private void BtnclockOut_Click(object sender, RoutedEventArgs e)
        {
            if (BtnclockOut.IsChecked == true) BtnclockIn.IsChecked = false;
            txtPassword.Focus();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool tr = await loginUser();
                if (tr)
                {
                    // The time shown is read again here, not taken from the timestamp saved by
                    // loginUser, so the two can differ by a second.
                    if (BtnclockIn.IsChecked == true) CMessage.Show("Clocked In at " + DateTime.Now.ToString("hh:mm:ss tt"));
                    else if (BtnclockOut.IsChecked == true) CMessage.Show("Clocked Out at " + DateTime.Now.ToString("hh:mm:ss tt"));

                    // The password is cleared on success and on failure; the username and toggle
                    // stay as they were.
                    btnClear_Click(null, null);
                }
                else
                {
                    btnClear_Click(null, null);
                    // This also appears after a failure that already showed its own message.
                    CMessage.Show("Try Again");
                }
            }
            catch (Exception ex)
            {
                Logger log = Selsanex.CloudPayroll.logic.getLog();
                log.Log(LogLevel.Info, "Method: btnLogin_Click Exception: " + ex.Message);
            }
        }

        private void txtPassword_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            gTextOnFocus = txtPassword;
        }

        private void btnCancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Assumes the sender is a Button; any other sender throws InvalidCastException.
            back = ((System.Windows.Controls.Button)sender).Background;
            ((System.Windows.Controls.Button)sender).Background = System.Windows.Media.Brushes.Orange;
        }

        private void btnCancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((System.Windows.Controls.Button)sender).Background = back;
        }

        #region printing

        /// <summary>
        /// One MemoryStream per rendered page, in render order, filled through CreateStream during
        /// report.Render.
        /// </summary>
        private List<Stream> m_streams;
        /// <summary>
        /// The next page to print; Print resets it to 0 and PrintPage advances it.
        /// </summary>
        private int m_currentPageIndex;

        /// <summary>
        /// Matches LocalReport's stream callback; the arguments are ignored, and each call adds a
        /// new stream, so list order equals page order.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            Stream stream = new MemoryStream();
            m_streams.Add(stream);
            return stream;
        }

        private void printReport(LocalReport report, System.Drawing.Printing.PrintDocument printDoc)
        {
            try
            {
                m_streams = new List<Stream>();
                Warning[] w;
                // The "Image" format with EMF output in the device info produces one metafile
                // stream per page.
                report.Render("Image", getDefaultPrint(), CreateStream, out w);

                // Rendering leaves each stream positioned at its end, so each one is rewound
                // before Metafile reads it.
                foreach (Stream s in m_streams) s.Position = 0;

                try
                {
                    Print(printDoc);
                }
                catch (Exception ex)
                {
                    Logger log = Selsanex.CloudPayroll.logic.getLog();
                    log.Log(LogLevel.Info, "Method: PrintReport(Thread) Exception: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                Logger log = Selsanex.CloudPayroll.logic.getLog();
                log.Log(LogLevel.Info, "Method: printReport Exception: " + ex.Message);
            }
        }

        private void PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            try
            {
                System.Drawing.Imaging.Metafile pageImage = new System.Drawing.Imaging.Metafile(m_streams[m_currentPageIndex]);
                // In the default print units of hundredths of an inch, a width of 320 is 3.2
                // inches, matching PageWidth in getDefaultPrint, and the origin sits a quarter
                // inch up and left of the page corner.
                System.Drawing.Rectangle adjustedRect = new System.Drawing.Rectangle(
                    -25,
                    -25,
                    320,
                    ev.PageBounds.Height);

                ev.Graphics.FillRectangle(System.Drawing.Brushes.White, adjustedRect);
                ev.Graphics.FillRectangle(System.Drawing.Brushes.White, adjustedRect);
                ev.Graphics.DrawImage(pageImage, adjustedRect);
                m_currentPageIndex++;
                // For example, with 3 streams the index reaches 3 after the third page, so
                // HasMorePages becomes false and printing stops.
                ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
            }
            catch (Exception ex)
            {
                Logger log = Selsanex.CloudPayroll.logic.getLog();
                log.Log(LogLevel.Info, "Method: PrintPage Exception: " + ex.Message);
            }
        }

        private void Print(System.Drawing.Printing.PrintDocument printDoc)
        {
            try
            {
                // These checks throw into this method's own catch, so a failure is only logged and
                // nothing is printed.
                if (m_streams == null || m_streams.Count == 0)
                    throw new Exception("Error: no stream to print.");
                if (!printDoc.PrinterSettings.IsValid)
                {
                    throw new Exception("Error: cannot find the default printer.");
                }
                printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintPage);
                // Reset just before Print, so every job starts from the first stream.
                m_currentPageIndex = 0;
                printDoc.Print();
            }
            catch (Exception ex)
            {
                Logger log = Selsanex.CloudPayroll.logic.getLog();
                log.Log(LogLevel.Info, "Method: Print Exception: " + ex.Message);
            }
        }
        public string getDefaultPrint()
        {
            // Device info for the renderer: EMF pages 3.2 in wide and 11 in tall, with 0.2 in top
            // and bottom margins and 0.1 in left and right margins.
            string printPage = "<DeviceInfo>\r\n                <OutputFormat>EMF</OutputFormat>\r\n                <PageWidth>3.2in</PageWidth>\r\n                <PageHeight>11in</PageHeight>\r\n                <MarginTop>0.2in</MarginTop>\r\n                <MarginLeft>0.1in</MarginLeft>\r\n                <MarginRight>0.1in</MarginRight>\r\n                <MarginBottom>0.2in</MarginBottom>\r\n            </DeviceInfo>";
            return printPage;
        }
        #endregion
    }
}
