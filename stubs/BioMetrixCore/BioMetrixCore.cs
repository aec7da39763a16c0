// Stand-in for the BioMetrixCore attendance-device SDK (ZKTeco zkemkeeper wrapper, not served):
// the device is never connected, so every device call fails and no log record is read.
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace BioMetrixCore
{
    public class ZkemClient
    {
        public ZkemClient(Action<object, string> raiseDeviceEvent)
        {
        }

        public bool Connect_Net(string ipAddress, int port)
        {
            return false;
        }

        public bool EnableDevice(int machineNumber, bool enable)
        {
            return false;
        }

        public bool ReadAllGLogData(int machineNumber)
        {
            return false;
        }

        public bool SSR_GetGeneralLogData(int machineNumber, out string enrollNumber, out int verifyMode, out int inOutMode,
            out int year, out int month, out int day, out int hour, out int minute, out int second, ref int workCode)
        {
            enrollNumber = "";
            verifyMode = inOutMode = year = month = day = hour = minute = second = 0;
            return false;
        }

        public bool SSR_SetUserInfo(int machineNumber, string enrollNumber, string name, string password, int privilege, bool enabled)
        {
            return false;
        }

        public bool RefreshData(int machineNumber)
        {
            return false;
        }
    }

    public static class UniversalStatic
    {
        /// <summary>
        /// True for a dotted IPv4 address such as 192.168.1.201.
        /// </summary>
        public static bool ValidateIP(string ipAddress)
        {
            return ipAddress != null && ipAddress.Split('.').Length == 4 && IPAddress.TryParse(ipAddress, out IPAddress address);
        }

        public static bool PingTheDevice(string ipAddress)
        {
            try
            {
                using (Ping ping = new Ping())
                    return ping.Send(ipAddress, 1000).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
