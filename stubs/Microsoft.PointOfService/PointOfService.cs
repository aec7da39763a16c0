// Stand-in for POS for .NET (Microsoft.PointOfService, not served): no device is registered on
// this machine, so GetDevice finds none and CreateInstance gives no cash drawer.
namespace Microsoft.PointOfService
{
    public static class DeviceType
    {
        public const string CashDrawer = "CashDrawer";
    }

    public enum ControlState
    {
        Closed
    }

    public sealed class DeviceInfo
    {
        private DeviceInfo()
        {
        }
    }

    public abstract class PosCommon
    {
    }

    public abstract class CashDrawer : PosCommon
    {
        public abstract ControlState State { get; }
        public abstract bool DeviceEnabled { get; set; }
        public abstract void Open();
        public abstract void Close();
        public abstract void Claim(int timeout);
        public abstract void Release();
        public abstract void OpenDrawer();
        public abstract void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay);
    }

    public class PosExplorer
    {
        public DeviceInfo GetDevice(string type, string logicalName)
        {
            return null;
        }

        public PosCommon CreateInstance(DeviceInfo device)
        {
            return null;
        }
    }
}
