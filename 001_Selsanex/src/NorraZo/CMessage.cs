using System.Windows;

namespace NorraZo
{
    /// <summary>
    /// Static front for the program's dialogs: message boxes through a new CMessageBox each call,
    /// the licence agreement and the add-company wizard through CloudLicenseWin.
    /// </summary>
    public static class CMessage
    {
        public static MessageBoxResult Show(string message) => new CMessageBox().Show(message);

        public static MessageBoxResult Show(string message, string title) => new CMessageBox().Show(message, title);

        public static MessageBoxResult Show(string message, string title, MessageBoxButton button) => new CMessageBox().Show(message, title, button);

        public static licResult eula() => new CloudLicenseWin().Show();

        public static licResult NewCompany() => new CloudLicenseWin(true).Show();
    }
}
