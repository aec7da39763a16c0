// Stand-in for the BioMetrixCore attendance-device SDK (ZKTeco zkemkeeper wrapper, not served): a plain
// device in memory. It connects to any valid IPv4 address and port, keeps the users set on it, and
// gives back one at a time the punches it holds. It holds no punch until a test's own call puts one on it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using Punch = (string EnrollNumber, int VerifyMode, int InOutMode, System.DateTime Time, int WorkCode);

[assembly: InternalsVisibleTo("Selsanex.Tests")]

namespace BioMetrixCore
{
    public class ZkemClient
    {
        private bool connected;
        private readonly List<Punch> punches = new List<Punch>();
        private Queue<Punch> read = new Queue<Punch>();

        /// <summary>
        /// The users set on the device, by enroll number.
        /// </summary>
        internal readonly Dictionary<string, (string Name, string Password, int Privilege, bool Enabled)> Users = new Dictionary<string, (string, string, int, bool)>();

        public ZkemClient(Action<object, string> raiseDeviceEvent)
        {
        }

        /// <summary>
        /// Test hook: puts a punch on the device; the program never calls it.
        /// </summary>
        internal void PunchForTests(string enrollNumber, DateTime time, int inOutMode = 0, int verifyMode = 1, int workCode = 0)
        {
            punches.Add((enrollNumber, verifyMode, inOutMode, time, workCode));
        }

        public bool Connect_Net(string ipAddress, int port)
        {
            connected = UniversalStatic.ValidateIP(ipAddress) && port > 0 && port <= IPEndPoint.MaxPort;
            return connected;
        }

        public bool EnableDevice(int machineNumber, bool enable)
        {
            return connected;
        }

        /// <summary>
        /// Reads every punch the device holds, for SSR_GetGeneralLogData to give back; the device keeps them.
        /// </summary>
        public bool ReadAllGLogData(int machineNumber)
        {
            if (connected)
                read = new Queue<Punch>(punches);
            return connected;
        }

        public bool SSR_GetGeneralLogData(int machineNumber, out string enrollNumber, out int verifyMode, out int inOutMode,
            out int year, out int month, out int day, out int hour, out int minute, out int second, ref int workCode)
        {
            enrollNumber = "";
            verifyMode = inOutMode = year = month = day = hour = minute = second = 0;
            if (!connected || read.Count == 0)
                return false;
            var punch = read.Dequeue();
            enrollNumber = punch.EnrollNumber;
            verifyMode = punch.VerifyMode;
            inOutMode = punch.InOutMode;
            year = punch.Time.Year;
            month = punch.Time.Month;
            day = punch.Time.Day;
            hour = punch.Time.Hour;
            minute = punch.Time.Minute;
            second = punch.Time.Second;
            workCode = punch.WorkCode;
            return true;
        }

        public bool SSR_SetUserInfo(int machineNumber, string enrollNumber, string name, string password, int privilege, bool enabled)
        {
            if (connected)
                Users[enrollNumber] = (name, password, privilege, enabled);
            return connected;
        }

        public bool RefreshData(int machineNumber)
        {
            return connected;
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
