using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using EntLibLogEntry = Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry;

namespace Rendario.Applications.Perseus.ServiceLogger {
    /// <summary>
    /// Specialized CustomTraceListener that writes log entries to a rolling flat file whose folder can be changed while logging is active,
    /// purging older log files in that folder.
    /// </summary>
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class ServiceTraceListener : CustomTraceListener {
        // Keep the log file and trace object alive during the logging session so that they're alway available to write into. Declared 'static' so that the log flat
        // file can be modified while the logging session is alive.
        private static RollingFlatFileTraceListener trace;
        private static RollingFlatFilePurger purger;
        /// <summary>
        /// Counts writes since the last purge: the purge runs on the first write to a new file and
        /// on every 128th after it, so on writes 1, 129, 257.
        /// </summary>
        private static int traceCounter = 0;
        /// <summary>
        /// All instances share one file and this lock; the lock is reentrant on one thread, so
        /// CloseLog can run inside TraceData.
        /// </summary>
        private static object traceLock = new object(); 
        private static string logFilePath = null; // initial path
        private const string DefaultLogPath = @"Brimerel Scientific Maps\Log\"; // Windows Application Data folder will be added in front of it
        private static string logNameSpec = ""; // what specification will be included in the log file name "Logspec_20100803.log"
        public const string ProjectPathKey = "ProjectPathKey";
        public const string LogNameKey = "LogSpecKey";
        public const string EventCategory = "ProjectEvents";

        /// <summary>
        /// Implement abstract method.
        /// </summary>
        /// <param name="message"></param>
        public override void Write(string message) {
            // Plain text writes always end in the exception from WriteLine; entries must come
            // through TraceData.
            WriteLine(message);
        }


        /// <summary>
        /// Not supported; the embedded rolling listener only rolls when written to through TraceData.
        /// </summary>
        /// <param name="message"></param>
        public override void WriteLine(string message) {
            throw new InvalidOperationException("Don't use StitchingTraceListener.WriteLine. Embedded RollingFlatFileTraceListener.WriteLine doesn't do rolling.");
        }


        /// <summary>
        /// Intercept and capture the session start/stop events before passing further (or performing closing actions).
        /// Session log entries will pass in <paramref name="data"/> as Microsoft's LogEntry.
        /// </summary>
        /// <param name="eventCache"></param>
        /// <param name="source"></param>
        /// <param name="eventType"></param>
        /// <param name="id"></param>
        /// <param name="data"></param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data) {
            // Data that is not an Enterprise Library LogEntry is dropped.
            EntLibLogEntry logEntry = data as EntLibLogEntry;
            if (logEntry != null) {
                // string.Format gets two values: {0} is the log name spec and {1} is "", "_1",
                // "_2" and so on. When the attribute is unset it gives null, and a start throws
                // below.
                string logFileName = this.Attributes["LogFileName"]; // "MapsService.{0:SpecModule}_{2:yyyyMMdd}.log" or the standard "Maps_{2:yyyyMMdd}.log"

                // Check to see if the librarian wants to receive log entries for the newly minted log in the log folder of the project in the shared folder
                if (logEntry.Severity == TraceEventType.Start && 
                        logEntry.Categories.Contains(ServiceTraceListener.EventCategory) && 
                        logEntry.ExtendedProperties.ContainsKey(ProjectPathKey)) {

                    // A path that is not a string leaves the current file open, and the start
                    // entry goes into it.
                    string projectPath = logEntry.ExtendedProperties[ProjectPathKey] as string;
                    if (projectPath != null) {
                        if (logEntry.ExtendedProperties.ContainsKey(LogNameKey)) {
                            // A null spec, as ChangeLogLocation passes, keeps the spec of the
                            // previous start.
                            logNameSpec = logEntry.ExtendedProperties[LogNameKey] as string ?? logNameSpec;
                        }
                        lock (traceLock) {
                            // Close the log and dereference everything so that everything can be started up anew
                            CloseLog();

                            int rollSizeKB = 0;
                            if (this.Attributes.ContainsKey("rollSizeKB")) {
                                rollSizeKB = int.Parse(this.Attributes["rollSizeKB"]);
                            }

                            string timeStampPattern = null;
                            if (this.Attributes.ContainsKey("timeStampPattern")) {
                                timeStampPattern = this.Attributes["timeStampPattern"];
                            }

                            RollFileExistsBehavior rollFileExistsBehavior = RollFileExistsBehavior.Increment;
                            if (this.Attributes.ContainsKey("rollFileExistsBehavior")) {
                                // Names are matched ignoring case; an unknown name throws
                                // ArgumentException.
                                rollFileExistsBehavior = (RollFileExistsBehavior)Enum.Parse(typeof(RollFileExistsBehavior), this.Attributes["rollFileExistsBehavior"], true);
                            }

                            RollInterval rollInterval = RollInterval.None;
                            if (this.Attributes.ContainsKey("rollInterval")) {
                                rollInterval = (RollInterval)Enum.Parse(typeof(RollInterval), this.Attributes["rollInterval"], true);
                            }

                            string header = "";
                            if (this.Attributes.ContainsKey("header")) {
                                header = this.Attributes["header"];
                            }

                            string footer = "";
                            if (this.Attributes.ContainsKey("footer")) {
                                footer = this.Attributes["footer"];
                            }

                            int maxArchivedFiles = 1;
                            if (this.Attributes.ContainsKey("maxArchivedFiles")) {
                                maxArchivedFiles = int.Parse(this.Attributes["maxArchivedFiles"]);
                            }

                            // Find the newest file first, and add sequence number to it before creating a new log file
                            string newestPath = Path.Combine(projectPath, string.Format(logFileName, logNameSpec, ""));
                            string currentPath = newestPath;
                            int sequence = 0;
                            // With MapsService.Example.log and _1 on disk, newestPath ends on _1
                            // and sequence on 2, so the last existing file is appended to.
                            while (File.Exists(currentPath)) {
                                newestPath = currentPath;
                                currentPath = Path.Combine(projectPath, string.Format(logFileName, logNameSpec, "_" + ++sequence));
                            }

                            // If the newest file path has a 'locked' file at that path, just use the last unlocked file that exists on disk as the 'newestPath' file.
                            if (IsFileLocked(newestPath)) {
                                // In that case the first unused name is taken instead, _2 in that
                                // example; when only the base file exists and is locked, it is _1.
                                newestPath = Path.Combine(projectPath, string.Format(logFileName, logNameSpec, "_" + sequence));
                            }
                            var newestFile = new FileInfo(newestPath);

                            // Create the log object and the log file based on it
                            trace = new RollingFlatFileTraceListener(newestFile.FullName, header, footer, this.Formatter, rollSizeKB, timeStampPattern, rollFileExistsBehavior, rollInterval);

                            // Create log file purger to keep log file on the project share to a maximum count
                            traceCounter = 0;
                            // With traceCounter back at 0, the first write into the new file runs
                            // this purger.
                            purger = new RollingFlatFilePurger(newestFile.DirectoryName, newestFile.Name, maxArchivedFiles);
                        }
                    }
                    // Pass data through to trace to log everything...
                    TraceDataInternal(eventCache, source, eventType, id, data, false);
                } 
                // Or opportunity to close any external log file session
                else if (logEntry.Severity == TraceEventType.Stop && logEntry.Categories.Contains(ServiceTraceListener.EventCategory)) {
                    // The stop entry itself is not written; CloseLog writes its own closing entry
                    // instead.
                    CloseLog();
                }
                // Default: pass data through
                else {
                    TraceDataInternal(eventCache, source, eventType, id, data, false);
                }
            }
        }


        /// <summary>
        /// Send to the embedded rolling trace listener and flush it. Purges old log files periodically.
        /// </summary>
        /// <param name="eventCache">Reporting TraceListener</param>
        /// <param name="source"></param>
        /// <param name="eventType"></param>
        /// <param name="id"></param>
        /// <param name="data"></param>
        /// <param name="forcePurge">Delete log files that are older than the max set, even if they are probably locked by the file reading log viewer</param>
        private void TraceDataInternal(
            TraceEventCache eventCache,
            string source,
            TraceEventType eventType,
            int id,
            object data,
            bool forcePurge) {

            lock (traceLock) {
                // With no open file, as before any start or after a stop, the entry is dropped.
                if (trace != null) {
                    trace.TraceData(eventCache, source, eventType, id, data);
                    // Flushed on every entry so readers of the file see it at once.
                    trace.Flush();

                    // Purges when the counter is back at 0 or a purge is forced; a forced purge
                    // also restarts the count of 128.
                    if (traceCounter == 0 | forcePurge) {
                        traceCounter = 0;
                        if (purger != null) {
                            purger.Purge();
                        }
                    }
                    traceCounter++;
                    if (traceCounter >= 128) {
                        traceCounter = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Allow the log file to be closed to do something with the file (like read it).
        /// </summary>
        private void CloseLog() {
            lock (traceLock) {
                if (trace != null) {
                    // Written straight to the embedded listener, not through Logger.Write, so it
                    // does not come back into TraceData as a stop.
                    var logEntry = new EntLibLogEntry() { Message = "Closing Service Log.", Severity = TraceEventType.Stop };
                    logEntry.Categories.Add(EventCategory);
                    TraceDataInternal(null, null, logEntry.Severity, 0, logEntry, forcePurge: true);
                    trace.Flush();
                    trace.Close();
                    trace.Dispose();
                    trace = null;
                }
                if (purger != null) {
                    purger = null;
                }
            }
        }

        /// <summary>
        /// Check to see if the log file is still open. Assume that without being able to open the file in write mode, the file must be open
        /// by someone else (the log viewer dismissing the log file).
        /// </summary>
        /// <param name="path">Path to the log file to check.</param>
        /// <returns><code>true</code> if the file can't be opened in write mode.</returns>
        private bool IsFileLocked(string path) {
            try {
                // Opens for read and write, sharing read only; this fails if another handle writes
                // to the file or does not share write access.
                using (var fs = new FileStream(path, FileMode.Open)) { }
            }
            catch (Exception ex) {
                // Low 16 bits of the HRESULT: Win32 codes 32 (sharing violation) and 33 (lock
                // violation) count as locked, and anything else, such as a missing file, does not.
                int hr = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                return hr == 32 || hr == 33;
            }
            return false;
        }


        /// <summary>
        /// Done while logging is active, let 'Stitching Module' specify the project to log into.
        /// </summary>
        /// <param name="logPath"></param>
        public static void ChangeLogLocation(string logPath) {
            if (string.IsNullOrEmpty(logPath)) {
                throw new ArgumentException("Path must be valid", "logPath");
            }
            // Trailing separators are trimmed and case is ignored, so C:\Logs\ and c:\logs name
            // the same folder and the current file keeps being appended to.
            string logFilePathFixed = logPath.TrimEnd(new char[] { '\\', '/' });
            if (string.Compare(logFilePath, logFilePathFixed, StringComparison.OrdinalIgnoreCase) != 0) {
                // If the paths match, don't reset the log to a new file, keep the old one and just append
                ReportServiceStart(logFilePathFixed, null);
            }
        }


        /// <summary>
        /// Start logging into the given folder, or into the default folder when none is given.
        /// </summary>
        public static void ReportServiceStart(string logPath, string logNameSpec) {
            if (string.IsNullOrEmpty(logPath)) {
                logFilePath = GetDefaultLogPath();
            } else {
                logFilePath = logPath.TrimEnd(new char[] { '\\', '/' });
            }
            var props = new Dictionary<string, object>(2) { { ProjectPathKey, logFilePath }, { LogNameKey, logNameSpec } };
            var logEntry = new EntLibLogEntry() { Severity = TraceEventType.Start, ExtendedProperties = props };
            logEntry.Categories.Add(EventCategory);
            // The folder is recorded even when no ServiceTraceListener is in Logger.Listeners to
            // open the file.
            Logger.Write(logEntry);
        }

        private static string GetDefaultLogPath() {
            return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData), DefaultLogPath);
        }

        public static void ReportServiceStop() {
            var logEntry = new EntLibLogEntry() { Severity = TraceEventType.Stop };
            logEntry.Categories.Add(EventCategory);
            Logger.Write(logEntry);
        }
    }
}
