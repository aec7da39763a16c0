using System;
using NLog;

namespace Selsanex.Core
{
    /// <summary>
    /// The program's error log: each call writes one entry, with the method or place that failed,
    /// the exception and any extra detail, to the NLog logger of the day (as logic.getLog names it).
    /// </summary>
    public static class logging
    {
        public static void writeLog(string where, Exception ex = null, string detail = null)
        {
            Logger log = LogManager.GetLogger("logFile." + DateTime.Now.ToString("yyyyMMdd"));
            string message = "Method: " + where;
            if (ex != null)
                message += " Exception: " + ex.Message + Environment.NewLine + ex;
            if (!string.IsNullOrEmpty(detail))
                message += Environment.NewLine + detail;
            log.Log(ex == null ? LogLevel.Info : LogLevel.Error, message);
        }
    }
}
