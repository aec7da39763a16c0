using System;
using System.Linq;
using System.Windows.Forms;

using Selsanex.Database.Db;
using Button = System.Windows.Forms.Button;
using Keys = System.Windows.Forms.Keys;
using Form = System.Windows.Forms.Form;
using Control = System.Windows.Forms.Control;
using TextBox = System.Windows.Forms.TextBox;
using Selsanex.CloudPayroll;
using System.Windows.Input;
using Selsanex.Database.Properties;
using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Media;

/// <summary>
/// Modal prompts built in code. Each blocks its caller and returns the value its handlers store in
/// a captured local.
/// </summary>
public static class Dialogging
{
    /// <summary>
    /// Returns the typed serial, or the string "no serial" when the user cancels, closes the window
    /// or leaves the box empty. Callers must test for that string instead of null.
    /// </summary>
    public static String ShowSerialDialog(String text, String caption)
    {
        String choice = "no serial";
        Form prompt = new Form()
        {
            Width = 275,
            Height = 180,
            StartPosition = FormStartPosition.CenterScreen,
            Text = caption,
            TopMost = true
        };

        Label textLabel = new Label() { Left = 5, Top = 20, Text = text, Width = 200 };
        Label serialLabel = new Label() { Left = 5, Top = 50, Text = "Serial" };
        TextBox txtSerial = new TextBox() { Left = 65, Top = 50, Width = 172, Height = 27 };
        Button confirmation = new Button() { Text = "Ok", Left = 110, Width = 50, Top = 80 };
        Button cancellation = new Button() { Text = "Cancel", Left = 166, Width = 70, Top = 80 };

        confirmation.Click += (sender, e) =>
        {
            if(!String.IsNullOrEmpty(txtSerial.Text) || !String.IsNullOrEmpty(txtSerial.Text))
            {
                choice = txtSerial.Text;

            }
            else
            {
                choice = "no serial";
            }

            prompt.Close();
        };
        cancellation.Click += (sender, e) =>
        {
            choice = "no serial";
            prompt.Close();
        };

        prompt.Controls.Add(confirmation);
        prompt.Controls.Add(cancellation);
        prompt.Controls.Add(textLabel);
        prompt.Controls.Add(txtSerial);
        prompt.Controls.Add(serialLabel);
        // ShowDialog blocks until a handler calls Close, so choice holds the handler's value when
        // it is returned.
        prompt.ShowDialog();

        return choice;

    }
    /// <summary>
    /// Asks for a second user's credentials and returns true only when that user clears the role
    /// check, with isAdmin narrowing approval to the Admin role. Closing the window any other way
    /// returns false.
    /// </summary>
    public static Boolean ShowAuthorizeDialog(string text, string caption, bool isAdmin = false)
    {
        bool choice = false;
        Form prompt = new Form()
        {
            Width = 300,
            Height = 180,
            StartPosition = FormStartPosition.CenterScreen,
            Text = caption,
            TopMost = true,
        };


        Label textLabel = new Label() { Left = 5, Top = 20, Width = 280, Text = text };
        Label usernameLabel = new Label() { Left = 5, Top = 50, Text = "Username" };
        Label passwordLabel = new Label() { Left = 5, Top = 80, Text = "Password" };


        TextBox txtUsername = new TextBox() { Left = 65, Top = 50, Width = 172, Height = 27 };
        TextBox txtPassword = new TextBox() { Left = 65, Top = 80, Width = 172, Height = 27, PasswordChar = '*' };
        Button confirmation = new Button() { Text = "Ok", Left = 110, Width = 50, Top = 104 };
        Button cancellation = new Button() { Text = "Cancel", Left = 166, Width = 70, Top = 104 };

        prompt.Load += (sender, e) =>
        {
            txtUsername.Focus();
            txtUsername.Clear();
        };


        confirmation.Click += (sender, e) =>
        {
            // A login is attempted when either field has text.
            if (!String.IsNullOrEmpty(txtUsername.Text) || !String.IsNullOrEmpty(txtPassword.Text))
            {
                // A null login result becomes a blank user, so the role lookup still runs with its
                // default userId and any refusal comes from the role check.
                var user = logic.login(txtUsername.Text, txtPassword.Text) ?? new user();

                var userRoles = logic.getUserRoles(user.userId);
                // This passes when the user holds SysAd, Admin or Supervisor, or when isAuthorized
                // is "Yes" and the user has at least one role of any kind. An empty role list
                // always fails.
                if (userRoles.Where(r => r.role == "SysAd" || r.role == "Admin" || r.role == "Supervisor" || user.isAuthorized == "Yes").ToList().Count > 0)
                {
                    // The first else binds to the inner if and the second to the outer one. With
                    // isAdmin set, only an Admin role grants approval; without it, passing the
                    // check above is enough.
                    if (isAdmin) if (userRoles.Where(r => r.role == "Admin").ToList().Count > 0) choice = true; else choice = false;
                    else
                        if (!isAdmin) choice = true;

                    // AuthorizedBy is written on both outcomes, so after a refusal it still names
                    // the entered user. Callers must read the return value, not this setting, to
                    // know whether approval was given.
                    Settings.Default.AuthorizedBy = user.username;
                }
                else
                {
                    Settings.Default.AuthorizedBy = user.username;
                    choice = false;

                }
            }
            else
            {
                textLabel.Text = "Invalid Credentials";
                choice = false;
                // Empty input resets AuthorizedBy to the username setting.
                Settings.Default.AuthorizedBy = Settings.Default.username;
            }

            prompt.Close();
        };
        cancellation.Click += (sender, e) =>
        {
            choice = false;
            prompt.Close();
        };


        // Enter repeats the OK logic so the user need not click.
        txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler((sender, e) =>
        {

            if (e.KeyCode == Keys.Return)
            {
                if (!String.IsNullOrEmpty(txtUsername.Text) || !String.IsNullOrEmpty(txtPassword.Text))
                {
                    var user = logic.login(txtUsername.Text, txtPassword.Text) ?? new user();

                    var userRoles = logic.getUserRoles(user.userId);


                    if (userRoles.Where(r => r.role == "SysAd" || r.role == "Admin" || r.role == "Supervisor" || user.isAuthorized == "Yes").ToList().Count > 0)
                    {
                        if (isAdmin) if (userRoles.Where(r => r.role == "Admin").ToList().Count > 0) choice = true; else choice = false;
                        else
                            if (!isAdmin) choice = true;


                        Settings.Default.AuthorizedBy = user.username;
                    }
                    else
                    {
                        Settings.Default.AuthorizedBy = user.username;
                        choice = false;
                    }
                }
                else
                {
                    textLabel.Text = "Invalid Credentials";
                    choice = false;
                }

                prompt.Close();
            }

        });

        // Enter in the username field submits at once rather than moving to the password field.
        txtUsername.KeyDown += new System.Windows.Forms.KeyEventHandler((sender, e) =>
        {

            if (e.KeyCode == Keys.Return)
            {
                if (!String.IsNullOrEmpty(txtUsername.Text) || !String.IsNullOrEmpty(txtPassword.Text))
                {
                    var user = logic.login(txtUsername.Text, txtPassword.Text) ?? new user();

                    var userRoles = logic.getUserRoles(user.userId);


                    if (userRoles.Where(r => r.role == "SysAd" || r.role == "Admin" || r.role == "Supervisor" || user.isAuthorized == "Yes").ToList().Count > 0)
                    {
                        if (isAdmin) if (userRoles.Where(r => r.role == "Admin").ToList().Count > 0) choice = true; else choice = false;
                        else
                            if (!isAdmin) choice = true;


                        Settings.Default.AuthorizedBy = user.username;
                    }

                    else
                    {
                        Settings.Default.AuthorizedBy = user.username;
                        choice = false;
                    }
                }
                else
                {
                    textLabel.Text = "Invalid Credentials";
                    choice = false;
                    Settings.Default.AuthorizedBy = Settings.Default.username;
                }

                prompt.Close();
            }

        });

        prompt.Controls.Add(confirmation);
        prompt.Controls.Add(cancellation);
        prompt.Controls.Add(textLabel);
        prompt.Controls.Add(txtUsername);
        prompt.Controls.Add(txtPassword);
        prompt.Controls.Add(usernameLabel);
        prompt.Controls.Add(passwordLabel);
        prompt.ShowDialog();
        return choice;
    }



    /// <summary>
    /// WPF counterpart of ShowAuthorizeDialog in which the PasswordBox content alone identifies the
    /// user through the single-argument login. The same role and isAdmin rules apply.
    /// </summary>
    public static bool ShowSwipeDialog(string text, string caption, bool isAdmin = false)
    {

        bool choice = false;


        // The title-bar buttons are hidden, leaving OK, CANCEL and Enter as the intended ways to
        // end the dialog.
        MetroWindow prompt = new MetroWindow()
        {
            Width = 350,
            Height = 160,
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            ShowMinButton = false,
            ShowCloseButton = false,
            ShowMaxRestoreButton = false,
            Title = caption,
            Topmost = true,


            BorderBrush = Brushes.Gray,
            BorderThickness = new System.Windows.Thickness(1),
            ShowInTaskbar = false,

            ResizeMode = ResizeMode.NoResize,


        };

        // All controls share the grid's single cell and are placed only by margins and alignment,
        // so moving one means adjusting its margin.
        System.Windows.Controls.Grid mygrid = new System.Windows.Controls.Grid();


        System.Windows.Controls.Label textLabel = new System.Windows.Controls.Label()
        {
            Margin = new System.Windows.Thickness(10, 10, 0, 0),
            Width = 280,
            Content = "Authorize",
            Height = 28,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            VerticalAlignment = System.Windows.VerticalAlignment.Top
        };
        System.Windows.Controls.Label passwordLabel = new System.Windows.Controls.Label()
        {
            Margin = new System.Windows.Thickness(10, 50, 0, 0),
            Width = 50,
            Content = "Swipe",
            Height = 28,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            VerticalAlignment = System.Windows.VerticalAlignment.Top
        };


        System.Windows.Controls.PasswordBox txtPassword = new System.Windows.Controls.PasswordBox()
        {
            Margin = new System.Windows.Thickness(60, 50, 0, 0),
            Width = 275,
            Height = 28,

            FontSize = 18,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            VerticalAlignment = System.Windows.VerticalAlignment.Top
        };




        System.Windows.Controls.Button confirmation = new System.Windows.Controls.Button()
        {

            Content = "OK",
            Margin = new System.Windows.Thickness(0, 0, 10, 10),

            Width = 60,
            Height = 30,

            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,

            VerticalAlignment = System.Windows.VerticalAlignment.Bottom,

            Style = System.Windows.Application.Current.Resources["MetroButton"] as System.Windows.Style

        };


        System.Windows.Controls.Button cancellation = new System.Windows.Controls.Button()
        {

            Content = "CANCEL",
            Margin = new System.Windows.Thickness(10, 0, 0, 10),
            Width = 60,
            Height = 30,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            VerticalAlignment = System.Windows.VerticalAlignment.Bottom,

            Style = System.Windows.Application.Current.Resources["MetroButton"] as System.Windows.Style

        };



        // Focus goes to the box on load so input lands there without a click.
        prompt.Loaded += (sender, e) =>
        {
            txtPassword.Focus();
            txtPassword.Clear();
        };


        confirmation.Click += (sender, e) =>
        {
            var user = new user();
            if (!String.IsNullOrEmpty(txtPassword.Password))
            {
                user = logic.login(txtPassword.Password);

                var userRoles = logic.getUserRoles(user.userId);
                if (userRoles.Where(r => r.role == "SysAd" || r.role == "Admin" || r.role == "Supervisor" || user.isAuthorized == "Yes").ToList().Count > 0)
                {
                    if (isAdmin) if (userRoles.Where(r => r.role == "Admin").ToList().Count > 0) choice = true; else choice = false;
                    else
                        if (!isAdmin) choice = true;

                    Settings.Default.AuthorizedBy = user.username;
                }
                else
                {
                    Settings.Default.AuthorizedBy = user.username;
                    choice = false;
                }
            }
            else
            {
                textLabel.Content = "Invalid Credentials";
                choice = false;
                Settings.Default.AuthorizedBy = Settings.Default.username;
            }

            prompt.Close();
        };
        cancellation.Click += (sender, e) =>
        {
            choice = false;
            prompt.Close();
        };


        txtPassword.KeyDown += new System.Windows.Input.KeyEventHandler((sender, e) =>
        {

            if (e.Key == Key.Return)
            {
                if (!String.IsNullOrEmpty(txtPassword.Password))
                {
                    var user = logic.login(txtPassword.Password);

                    var userRoles = logic.getUserRoles(user.userId);


                    if (userRoles.Where(r => r.role == "SysAd" || r.role == "Admin" || r.role == "Supervisor" || user.isAuthorized == "Yes").ToList().Count > 0)
                    {
                        if (isAdmin) if (userRoles.Where(r => r.role == "Admin").ToList().Count > 0) choice = true; else choice = false;
                        else
                            if (!isAdmin) choice = true;

                        Settings.Default.AuthorizedBy = user.username;
                    }

                    else
                    {
                        Settings.Default.AuthorizedBy = user.username;
                        choice = false;
                    }
                }
                else
                {
                    textLabel.Content = "Invalid Credentials";
                    choice = false;
                    Settings.Default.AuthorizedBy = Settings.Default.username;
                }

                prompt.Close();
            }

        });


        mygrid.Children.Add(confirmation);
        mygrid.Children.Add(cancellation);
        mygrid.Children.Add(textLabel);
        mygrid.Children.Add(txtPassword);
        mygrid.Children.Add(passwordLabel);
        prompt.Content = mygrid;
        prompt.ShowDialog();
        return choice;
    }
}
