/*
 * Declares a data holder nested inside CloudPayrollWindow that pairs a text description with an
 * optional decimal amount. It has no behavior, only two settable auto-properties.
 */
using Selsanex.Core.Extensions;

namespace Selsanex.CloudPayroll
{
    using Selsanex.Core;
    using System;
    using System.ComponentModel;
    using System.Net.Mail;
    using System.Windows;
    using System.Windows.Controls;
    using Selsanex.Database.Db;
    using Selsanex.Shared;
    using NLog;
    using AttendanceDeviceLog = Selsanex.Database.Db.AttendanceDeviceLog;
    using user = Selsanex.Database.Db.user;
    using Selsanex.Database.Properties;
    using Microsoft.Reporting.WinForms;
    using Exception = System.Exception;
    using MessageBox = System.Windows.MessageBox;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : INotifyPropertyChanged
    {
        public class DescriptionAmount
        {
            public string description { get; set; }
            /// <summary>
            /// Nullable, so null means no amount has been set, which stays distinct from an
            /// explicit zero.
            /// </summary>
            public decimal? amount { get; set; }
        }
    }

}
