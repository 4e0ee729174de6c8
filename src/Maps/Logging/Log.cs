/*
 * Writes application log entries through Enterprise Library's Logger, which hands each one to the
 * listeners. A LogSeverity of Warning maps to TraceEventType.Warning and any other value maps to
 * Information. Exceptions are written as Error entries. Each entry takes the originator as its
 * title and carries exactly one category.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Maps.Logging {
    /// <summary>
    /// The application log: each call writes one Enterprise Library log entry.
    /// </summary>
    public static class Log {
        public static void Write(string message, LogSeverity severity, string category, string originator) {
            WriteEntry(message, severity == LogSeverity.Warning ? TraceEventType.Warning : TraceEventType.Information, category, originator);
        }

        public static void WriteException(string message, string category, string originator, Exception exception) {
            // The exception's ToString follows the message on a new line, so its type, message and
            // stack trace all land in the entry.
            WriteEntry(message + Environment.NewLine + exception, TraceEventType.Error, category, originator);
        }

        private static void WriteEntry(string message, TraceEventType severity, string category, string originator) {
            var entry = new LogEntry() { Message = message, Title = originator, Severity = severity };
            entry.Categories.Add(category);
            Logger.Write(entry);
        }
    }
}
