// Stand-in for AutoUpdater.NET (not served): there is no update host, so Start does nothing.
namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCast)
        {
        }
    }
}
