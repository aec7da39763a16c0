using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Selsanex.Core.Core
{
    /// <summary>
    /// The version of the running program and the time its assembly was built.
    /// </summary>
    public class SelsanexSystemInfo
    {
        public Version Version { get; set; }
        public DateTime BuildDate { get; set; }
    }

    public static class SelsanexParentBase
    {
        /// <summary>
        /// The culture the program runs in (Jamaica).
        /// </summary>
        public static CultureInfo GetCultureInfo()
        {
            return new CultureInfo("en-JM");
        }

        /// <summary>
        /// Version and build time of the program's entry assembly, or of this one when there is
        /// no entry assembly (e.g. under a test host). The build time is the file's write time.
        /// </summary>
        public static SelsanexSystemInfo GetVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return new SelsanexSystemInfo
            {
                Version = assembly.GetName().Version,
                BuildDate = File.GetLastWriteTime(assembly.Location)
            };
        }
    }
}
