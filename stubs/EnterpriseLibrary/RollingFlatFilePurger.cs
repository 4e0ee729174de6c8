// Stand-in for Microsoft Enterprise Library Logging (not served here).
using System;
using System.IO;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners {
    /// <summary>
    /// Keeps the newest archives ("name.*.ext") of a rolling log file up to a cap and deletes the older ones.
    /// </summary>
    public class RollingFlatFilePurger {
        private readonly string directory;
        private readonly string baseFileName;
        private readonly int cap;

        public RollingFlatFilePurger(string directory, string baseFileName, int cap) {
            this.directory = directory;
            this.baseFileName = baseFileName;
            this.cap = cap;
        }

        public void Purge() {
            string pattern = Path.GetFileNameWithoutExtension(baseFileName) + ".*" + Path.GetExtension(baseFileName);
            var olderArchives = new DirectoryInfo(directory).GetFiles(pattern).OrderByDescending(file => file.LastWriteTimeUtc).Skip(cap);
            foreach (FileInfo archive in olderArchives) {
                try {
                    archive.Delete();
                }
                catch (IOException) {
                }
                catch (UnauthorizedAccessException) {
                }
            }
        }
    }
}
