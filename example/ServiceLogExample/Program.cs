/*
 * Runs one logging session the way a host would and then prints what it wrote. A
 * ServiceTraceListener is added to Logger.Listeners and an enabled logger is attached before
 * ReportServiceStart, so that the session's entries have somewhere to go. Between StartSession and
 * StopSession the program logs info, a warning, a method call and a chained exception, and moves
 * the log to a subfolder partway through. After ReportServiceStop it lists every .log file under
 * the folder and echoes each one's lines.
 */
using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Rendario.Applications.Perseus.ServiceLogger.Example {
    /// <summary>
    /// Does a host's part: adds the trace listener, attaches a logger, logs a session into the given folder,
    /// moves the log while logging and prints each log file written.
    /// </summary>
    public class Program {
        public static int Main(string[] args) {
            // With no folder argument, the program prints usage and exits with code 1 before it
            // touches any static logging state.
            if (args.Length == 0) {
                Console.WriteLine("Usage: ServiceLogExample <folder>");
                return 1;
            }
            string folder = Path.GetFullPath(args[0]);

            var listener = new ServiceTraceListener();
            // The tests read files written with this pattern as MapsService.<name>.log, and as
            // MapsService.<name>_1.log for a continued numbered file.
            listener.Attributes["LogFileName"] = "MapsService.{0}{1}.log";
            listener.Attributes["maxArchivedFiles"] = "5";
            Logger.Listeners.Add(listener);
            ServiceLogging.Attach(new AppCommonServiceLogger("Example") { Enabled = true });

            var program = new Program();
            ServiceLogging.ReportServiceStart(folder, "Example");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(program, "Main", "Service started");
            ServiceLogging.LogWarning(program, "Main", "Disk space is low");
            ServiceLogging.LogMethod(program, "Resize", 640, 480);
            try {
                try {
                    // The inner FileNotFoundException is wrapped by the outer exception, so
                    // LogException receives a chain with two levels to report.
                    throw new FileNotFoundException("settings.xml was not found");
                }
                catch (FileNotFoundException ex) {
                    throw new InvalidOperationException("Could not load the settings", ex);
                }
            }
            catch (InvalidOperationException ex) {
                ServiceLogging.LogException(program, "Main", ex, "loading settings");
            }

            // Entries after this call go to a file in the "moved" subfolder, which is why the
            // listing below searches all directories.
            ServiceLogging.ChangeLogLocation(Path.Combine(folder, "moved"));
            ServiceLogging.LogInfo(program, "Main", "Logging in the moved folder");
            // The facade tests expect true to also call Close on each listener.
            ServiceLogging.StopSession(true);
            ServiceLogging.ReportServiceStop();

            string[] files = Directory.GetFiles(folder, "*.log", SearchOption.AllDirectories);
            // Directory.GetFiles gives no ordering guarantee, so the files are sorted ordinally to
            // make the printed output stable.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files) {
                Console.WriteLine(file);
                foreach (string line in File.ReadAllLines(file)) {
                    Console.WriteLine("    " + line);
                }
            }
            return 0;
        }
    }
}
