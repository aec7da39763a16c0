using System.Windows;

namespace Selsanex
{
    /// <summary>
    /// The program's start: opens CloudParentWindow (StartupUri), which sets the culture and runs the
    /// licence, EULA and subscription checks before the login.
    /// </summary>
    public partial class App : Application
    {
    }
}
