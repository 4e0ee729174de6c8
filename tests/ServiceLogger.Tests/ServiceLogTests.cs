using System;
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
    }
}
