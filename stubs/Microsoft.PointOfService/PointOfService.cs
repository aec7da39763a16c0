// Stand-in for POS for .NET (Microsoft.PointOfService, not served): a device, so a plain cash drawer
// under any name; as in POS for .NET it must be open and claimed before it is enabled, and nothing
// physical moves (the drawer reads as opened until it is closed).
namespace Microsoft.PointOfService
{
    public static class DeviceType
    {
        public const string CashDrawer = "CashDrawer";
    }

    public enum ControlState
    {
        Closed,
        Idle
    }

    public class PosControlException : System.Exception
    {
        public PosControlException(string message) : base(message)
        {
        }
    }

    public sealed class DeviceInfo
    {
        internal DeviceInfo(string logicalName)
        {
            LogicalName = logicalName;
        }

        public string LogicalName { get; }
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
        public abstract bool Claimed { get; }
        public abstract bool DrawerOpened { get; }
    }

    internal class PlainCashDrawer : CashDrawer
    {
        private bool open, claimed, enabled, opened;

        public override ControlState State => open ? ControlState.Idle : ControlState.Closed;
        public override bool Claimed => claimed;
        public override bool DrawerOpened => opened;

        public override bool DeviceEnabled
        {
            get { return enabled; }
            set
            {
                if (!claimed) throw new PosControlException("The device is not claimed.");
                enabled = value;
            }
        }

        public override void Open() => open = true;

        public override void Close()
        {
            open = claimed = enabled = false;
        }

        public override void Claim(int timeout)
        {
            if (!open) throw new PosControlException("The device is not open.");
            claimed = true;
        }

        public override void Release()
        {
            if (!claimed) throw new PosControlException("The device is not claimed.");
            claimed = enabled = false;
        }

        public override void OpenDrawer()
        {
            if (!enabled) throw new PosControlException("The device is not enabled.");
            opened = true;
        }

        /// <summary>
        /// Returns at once and leaves DrawerOpened true; POS for .NET blocks here until the drawer
        /// is shut, beeping after the timeout.
        /// </summary>
        public override void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay)
        {
        }
    }

    public class PosExplorer
    {
        public DeviceInfo GetDevice(string type, string logicalName)
        {
            return type == DeviceType.CashDrawer ? new DeviceInfo(logicalName) : null;
        }

        public PosCommon CreateInstance(DeviceInfo device)
        {
            return new PlainCashDrawer();
        }
    }
}
