/*
 * Holds one user's attendance for a date, with optional clock-in and clock-out times.
 */
namespace Selsanex.Database.Extensions
{
    public class BiometricAttendance
    {
        public System.DateTime Date { get; set; }
        public int userId { get; set; }
        public System.DateTime? TimeIn { get; set; }
        public System.DateTime? TimeOut { get; set; }
    }
}
