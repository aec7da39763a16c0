using System;
using System.Linq;
using System.Windows.Forms;
using Selsanex.CloudPayroll;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class DialogTests
    {
        private readonly DatabaseFixture fixture;

        public DialogTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Shows a dialog and, once its form is up, fills its text boxes in order and presses the named button.</summary>
        private static T Press<T>(Func<T> show, string button, out Form form, params string[] fields)
        {
            // Text boxes are filled in the order Controls lists them. Passing more fields than
            // there are boxes throws.
            return Answer(show, shown =>
            {
                var boxes = shown.Controls.OfType<TextBox>().ToArray();
                for (int i = 0; i < fields.Length; i++) boxes[i].Text = fields[i];
                shown.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            }, out form);
        }

        /// <summary>Runs show and, once a form of it is up, answers that form.</summary>
        internal static T Answer<T>(Func<T> show, Action<Form> answer, out Form form)
        {
            Form shown = null;
            // A Windows Forms timer ticks on the UI thread. ShowDialog keeps pumping messages, so
            // the tick can answer a modal dialog while show() is still blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Takes the first visible open form, so no other visible form may be open while a
                // dialog is answered.
                shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (shown == null) return;
                // Stopped before answering, so the same form is never answered twice.
                timer.Stop();
                answer(shown);
            };
            timer.Start();
            // The timer is disposed even if show throws. form is the answered form, or null if
            // none appeared.
            try { return show(); }
            finally { timer.Dispose(); form = shown; }
        }

        [Fact]
        public void SerialDialogReturnsTheTypedSerialOrNoSerial()
        {
            Assert.Equal("SN-7781", Press(() => Dialogging.ShowSerialDialog("Enter the serial", "Serial"), "Ok", out _, "SN-7781"));
            // Both an empty entry and Cancel yield "no serial".
            Assert.Equal("no serial", Press(() => Dialogging.ShowSerialDialog("Enter the serial", "Serial"), "Ok", out _, ""));
            Assert.Equal("no serial", Press(() => Dialogging.ShowSerialDialog("Enter the serial", "Serial"), "Cancel", out _, "SN-7781"));
        }

        [Fact]
        public void AuthoriseDialogChecksTheUserAndRolesInTheDatabase()
        {
            // Points the cloud connection at the test database so the dialog finds the users made
            // below.
            Settings.Default.SelsanexCloudDb = Settings.Default.SelsanexDb;
            foreach (var u in new[] { Tuple.Create("dlg.super", "Supervisor"), Tuple.Create("dlg.clerk", "Clerk") })
            {
                var staff = new user { username = u.Item1, password = logic.hashPassword("pass-" + u.Item1), Deleted = "No" };
                staff.UserRoles.Add(new UserRole { role = u.Item2, Deleted = "No" });
                Assert.Equal("success", logic.createUpdateUser(staff));
            }
            // "cashier" is the value AuthorizedBy falls back to after a blank attempt.
            Settings.Default.username = "cashier";
            Form form;

            Assert.True(Press(() => Dialogging.ShowAuthorizeDialog("Authorise the refund", "Authorise"), "Ok", out form, "dlg.super", "pass-dlg.super"));
            Assert.Equal("dlg.super", Settings.Default.AuthorizedBy);
            // With the third argument true, the same supervisor is refused.
            Assert.False(Press(() => Dialogging.ShowAuthorizeDialog("Admin only", "Authorise", true), "Ok", out form, "dlg.super", "pass-dlg.super"));
            Assert.False(Press(() => Dialogging.ShowAuthorizeDialog("Authorise the refund", "Authorise"), "Ok", out form, "dlg.clerk", "pass-dlg.clerk"));
            // A clerk is refused yet still recorded as AuthorizedBy.
            Assert.Equal("dlg.clerk", Settings.Default.AuthorizedBy);
            Assert.False(Press(() => Dialogging.ShowAuthorizeDialog("Authorise the refund", "Authorise"), "Ok", out form, "dlg.super", "wrong"));

            Assert.False(Press(() => Dialogging.ShowAuthorizeDialog("Authorise the refund", "Authorise"), "Ok", out form, "", ""));
            // The dialog form is kept through out so its error label can be read after closing.
            Assert.Equal("Invalid Credentials", form.Controls.OfType<Label>().First().Text);
            Assert.Equal("cashier", Settings.Default.AuthorizedBy);
            Assert.False(Press(() => Dialogging.ShowAuthorizeDialog("Authorise the refund", "Authorise"), "Cancel", out form, "dlg.super", "pass-dlg.super"));
        }
    }
}
