using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    /// <summary>
    /// Joins the logger as a host does: a ServiceTraceListener in Logger.Listeners and an enabled AppCommonServiceLogger attached,
    /// logging into a new folder. Stops the service and clears the static state afterwards.
    /// </summary>
    public abstract class ServiceLogFixture : IDisposable {
        protected const string Category = "Tests";

        protected ServiceLogFixture() {
            // Each test gets its own new folder, so files left by one test never meet another
            // test's assertions.
            Folder = Path.Combine(Path.GetTempPath(), "ServiceLoggerTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Listener = new ServiceTraceListener();
            // ReadLog expects names of the form "MapsService." + spec + ".log", e.g.
            // "MapsService.Job.log" for the spec "Job".
            Listener.Attributes["LogFileName"] = "MapsService.{0}{1}.log";
            Logger.Listeners.Add(Listener);
            AppLogger = new AppCommonServiceLogger(Category) { Enabled = true };
            ServiceLogging.Attach(AppLogger);
        }

        protected string Folder { get; private set; }
        protected ServiceTraceListener Listener { get; private set; }
        protected AppCommonServiceLogger AppLogger { get; private set; }

        protected string ReadLog(string folder, string spec) {
            return File.ReadAllText(Path.Combine(folder, "MapsService." + spec + ".log"));
        }

        /// <summary>
        /// ServiceLogging and Logger.Listeners are static and outlive this instance, so each test
        /// must leave them empty for the next. This is also why test parallelization is disabled
        /// for the assembly.
        /// </summary>
        public void Dispose() {
            ServiceLogging.ReportServiceStop();
            ServiceLogging.Reset();
            Logger.Listeners.Clear();
            // The delete is recursive because some tests create subfolders, such as "moved".
            Directory.Delete(Folder, true);
        }
    }
}
