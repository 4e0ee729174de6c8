// Stand-in for Microsoft Enterprise Library Logging (not served here).
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners {
    /// <summary>
    /// Base of trace listeners that a host adds by type, with the formatter for their entries.
    /// </summary>
    public abstract class CustomTraceListener : TraceListener {
        public ILogFormatter Formatter { get; set; }
    }
}
