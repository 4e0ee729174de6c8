// Stand-in for Microsoft Enterprise Library Logging (not served here): a flat file listener that rolls by size and by interval.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners {
    /// <summary>
    /// Appends entries, between the header and footer lines, to a file. Before a write the file moves to an archive
    /// named "name.timestamp.ext" when it reached its roll size or its roll interval passed, and a new file starts.
    /// </summary>
    public class RollingFlatFileTraceListener : TraceListener {
        private readonly string fileName;
        private readonly string header;
        private readonly string footer;
        private readonly ILogFormatter formatter;
        private readonly int rollSizeKB;
        private readonly string timeStampPattern;
        private readonly RollFileExistsBehavior rollFileExistsBehavior;
        private readonly RollInterval rollInterval;
        private StreamWriter writer;
        private DateTime fileStarted;

        public RollingFlatFileTraceListener(string fileName, string header, string footer, ILogFormatter formatter, int rollSizeKB,
                string timeStampPattern, RollFileExistsBehavior rollFileExistsBehavior, RollInterval rollInterval) {
            this.fileName = Path.GetFullPath(fileName);
            this.header = header;
            this.footer = footer;
            this.formatter = formatter;
            this.rollSizeKB = rollSizeKB;
            this.timeStampPattern = string.IsNullOrEmpty(timeStampPattern) ? "yyyy-MM-dd" : timeStampPattern;
            this.rollFileExistsBehavior = rollFileExistsBehavior;
            this.rollInterval = rollInterval;
        }

        /// <summary>
        /// The Enterprise Library listener checks its Filter property before it writes. This stub
        /// never consults Filter, so it writes every entry it is given.
        /// </summary>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data) {
            LogEntry entry = data as LogEntry;
            Open();
            if (RollIsDue()) {
                Roll();
            }
            WriteLineUnlessEmpty(header);
            WriteLineUnlessEmpty(entry != null && formatter != null ? formatter.Format(entry) : Convert.ToString(data));
            WriteLineUnlessEmpty(footer);
        }

        public override void Write(string message) {
            Open().Write(message);
        }

        public override void WriteLine(string message) {
            Open().WriteLine(message);
        }

        public override void Flush() {
            if (writer != null) {
                writer.Flush();
            }
        }

        public override void Close() {
            if (writer != null) {
                writer.Dispose();
                writer = null;
            }
        }

        protected override void Dispose(bool disposing) {
            Close();
            base.Dispose(disposing);
        }

        private void WriteLineUnlessEmpty(string text) {
            if (!string.IsNullOrEmpty(text)) {
                WriteLine(text);
            }
        }

        private StreamWriter Open() {
            if (writer == null) {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                fileStarted = File.Exists(fileName) ? File.GetCreationTime(fileName) : DateTime.Now;
                writer = new StreamWriter(new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
            }
            return writer;
        }

        private bool RollIsDue() {
            if (rollSizeKB > 0 && writer.BaseStream.Length >= rollSizeKB * 1024L) {
                return true;
            }
            switch (rollInterval) {
                case RollInterval.Minute:
                    return DateTime.Now >= fileStarted.AddMinutes(1);
                case RollInterval.Hour:
                    return DateTime.Now >= fileStarted.AddHours(1);
                case RollInterval.Day:
                    return DateTime.Now >= fileStarted.AddDays(1);
                default:
                    return false;
            }
        }

        private void Roll() {
            Close();
            string stem = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName)) + "." + DateTime.Now.ToString(timeStampPattern);
            string extension = Path.GetExtension(fileName);
            string archive = stem + extension;
            if (rollFileExistsBehavior == RollFileExistsBehavior.Overwrite) {
                File.Delete(archive);
            }
            for (int sequence = 1; File.Exists(archive); sequence++) {
                archive = stem + "." + sequence + extension;
            }
            File.Move(fileName, archive);
        }
    }
}
