// Stand-in for Microsoft Enterprise Library Logging (not served here).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging {
    /// <summary>
    /// One entry handed to the trace listeners by Logger.Write.
    /// </summary>
    public class LogEntry {
        public LogEntry() {
            Message = string.Empty;
            Title = string.Empty;
            Severity = TraceEventType.Information;
            TimeStamp = DateTime.Now;
            Categories = new List<string>();
            ExtendedProperties = new Dictionary<string, object>();
        }

        public string Message { get; set; }
        public string Title { get; set; }
        public TraceEventType Severity { get; set; }
        public DateTime TimeStamp { get; set; }
        public ICollection<string> Categories { get; set; }
        public IDictionary<string, object> ExtendedProperties { get; set; }

        /// <summary>
        /// One line: time stamp, severity, categories, title and message.
        /// </summary>
        public override string ToString() {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}: {4}", TimeStamp, Severity, string.Join(", ", Categories), Title, Message);
        }
    }
}
