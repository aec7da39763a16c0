// Stand-in for ReportViewer for WinForms (Microsoft.Reporting.WinForms, not served): a renderer, so
// this only holds the report path or embedded resource and the data sources it is given and
// renders nothing real (Render gives no bytes and no pages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : System.Windows.Forms.UserControl
    {
        public LocalReport LocalReport { get; private set; } = new LocalReport();

        public void RefreshReport()
        {
        }

        public void Reset()
        {
            LocalReport = new LocalReport();
        }

        public void Clear()
        {
        }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public string ReportEmbeddedResource { get; set; }
        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        // Never raised: no report is processed.
        public event EventHandler<SubreportProcessingEventArgs> SubreportProcessing
        {
            add { }
            remove { }
        }

        public byte[] Render(string format)
        {
            return new byte[0];
        }

        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            warnings = new Warning[0];
        }
    }

    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name)
        {
            Name = name;
        }

        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class Warning
    {
    }

    public class SubreportProcessingEventArgs : EventArgs
    {
        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
        public IList<ReportParameterInfo> Parameters { get; } = new List<ReportParameterInfo>();
    }

    public class ReportParameterInfo
    {
        public IList<string> Values { get; } = new List<string>();
    }
}
