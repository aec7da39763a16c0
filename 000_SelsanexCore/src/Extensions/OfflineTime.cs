using System;

namespace Selsanex.Core.Extensions
{
    /// <summary>
    /// The time as this machine keeps it, which is what counts while offline.
    /// </summary>
    public static class OfflineTime
    {
        public static DateTime getDate()
        {
            return DateTime.Now;
        }
    }
}
