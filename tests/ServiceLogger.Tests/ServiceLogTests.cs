/*
 * Runs full sessions through the fixture's listener and checks the files that come out. The cases
 * cover entry lines, the closing line, resuming after a restart, moving the log location, and
 * rolling with a cap on archives.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class ServiceLogTests : ServiceLogFixture {
        [Fact]
        public void ServiceLogIntoFolderHoldsEachEntryAndTheClosingLine() {
            ServiceLogging.ReportServiceStart(Folder, "Job");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(this, "Run", "first info");
            ServiceLogging.LogWarning(this, "Run", "a warning");
            ServiceLogging.LogException(this, "Run", new InvalidOperationException("it broke"), "while running");
            // With StopSession(false) followed by ReportServiceStop, the test expects the
            // session-end line and then "Closing Service Log." as the very last line of the file.
            ServiceLogging.StopSession(false);
            ServiceLogging.ReportServiceStop();

            string log = ReadLog(Folder, "Job");
            Assert.Contains("Information [Tests] " + GetType().FullName + ": Run: first info", log);
            Assert.Contains("Warning [Tests] " + GetType().FullName + ": Run: a warning", log);
            Assert.Contains("Error [Tests] " + GetType().FullName + ": Exception caught in Run;while running", log);
            Assert.Contains("it broke", log);
            Assert.Contains("End logging in Tests category", log);
            Assert.EndsWith("Closing Service Log." + Environment.NewLine, log);
        }

        [Fact]
        public void RestartContinuesTheNewestNumberedFile() {
            // Two earlier files already exist, and the test expects the restart to append to the
            // newest numbered one, "_1". It should neither touch the base file nor create a "_2".
            File.WriteAllText(Path.Combine(Folder, "MapsService.Restart.log"), "first file" + Environment.NewLine);
            File.WriteAllText(Path.Combine(Folder, "MapsService.Restart_1.log"), "second file" + Environment.NewLine);

            ServiceLogging.ReportServiceStart(Folder, "Restart");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(this, "Run", "after the restart");
            ServiceLogging.ReportServiceStop();

            Assert.Equal("first file" + Environment.NewLine, ReadLog(Folder, "Restart"));
            string continued = ReadLog(Folder, "Restart_1");
            Assert.StartsWith("second file", continued);
            Assert.Contains("after the restart", continued);
            // Exactly two files proves that the restart created no new file.
            Assert.Equal(2, Directory.GetFiles(Folder).Length);
        }

        [Fact]
        public void ChangeLogLocationMovesLaterEntriesKeepsTheSameFolderAndRefusesAnEmptyPath() {
            string moved = Path.Combine(Folder, "moved");
            ServiceLogging.ReportServiceStart(Folder, "Change");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(this, "Run", "before the change");
            // A trailing separator still names the same folder, so the entry logged next is
            // expected to stay in the first file.
            ServiceLogging.ChangeLogLocation(Folder + "/");
            ServiceLogging.LogInfo(this, "Run", "same folder");
            ServiceLogging.ChangeLogLocation(moved);
            ServiceLogging.LogInfo(this, "Run", "after the change");
            // The empty path is expected to throw while the current location stays in use.
            Assert.Throws<ArgumentException>(() => ServiceLogging.ChangeLogLocation(""));
            ServiceLogging.ReportServiceStop();

            string first = ReadLog(Folder, "Change");
            Assert.Contains("same folder", first);
            Assert.DoesNotContain("after the change", first);
            // Splitting on the closing text yields one more part than it has occurrences. Skipping
            // the first part leaves exactly one only if the same-folder change wrote no extra
            // closing line.
            Assert.Single(first.Split(new[] { "Closing Service Log." }, StringSplitOptions.None).Skip(1));
            Assert.Contains("after the change", ReadLog(moved, "Change"));
        }

        [Fact]
        public void RollingKeepsTheCapOfArchivesAndWritesHeaderAndFooterAroundEntries() {
            // With a 1 KB roll size, sixty entries roll the file several times. A cap of 2 should
            // leave the live file plus two archives, three files in all.
            Listener.Attributes["rollSizeKB"] = "1";
            Listener.Attributes["maxArchivedFiles"] = "2";
            Listener.Attributes["header"] = "----";
            Listener.Attributes["footer"] = "====";
            ServiceLogging.ReportServiceStart(Folder, "Roll");
            ServiceLogging.StartSession();
            for (int i = 0; i < 60; i++) {
                ServiceLogging.LogInfo(this, "Run", "entry " + i);
            }
            ServiceLogging.ReportServiceStop();

            string[] files = Directory.GetFiles(Folder);
            Assert.Equal(3, files.Length);
            Assert.Contains(Path.Combine(Folder, "MapsService.Roll.log"), files);
            string[] lines = File.ReadAllLines(Path.Combine(Folder, "MapsService.Roll.log"));
            // Each write puts a header, the entry and a footer on separate lines, so the line
            // count is a multiple of 3 and every third line starts a group.
            Assert.Equal(0, lines.Length % 3);
            for (int i = 0; i < lines.Length; i += 3) {
                Assert.Equal("----", lines[i]);
                Assert.Equal("====", lines[i + 2]);
            }
            // The footer follows the closing entry, which puts the closing line second to last.
            Assert.EndsWith("Closing Service Log.", lines[lines.Length - 2]);
        }
    }
}
