// Stand-in for Microsoft Enterprise Library Logging (not served here).
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging {
    /// <summary>
    /// Hands each entry written to the trace listeners.
    /// </summary>
    public static class Logger {
        /// <summary>
        /// The trace listeners of the host, in place of the loggingConfiguration section of app.config.
        /// </summary>
        public static IList<TraceListener> Listeners { get; } = new List<TraceListener>();

        public static void Write(LogEntry log) {
            foreach (TraceListener listener in Listeners) {
                // Unlike the library, there is no filtering or category routing.
                listener.TraceData(new TraceEventCache(), string.Empty, log.Severity, 0, log);
            }
        }
    }
}
