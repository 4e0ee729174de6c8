using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class AppCommonServiceLoggerTests : ServiceLogFixture {
        [Fact]
        public void MethodEntryShowsTheMethodWithItsArguments() {
            ServiceLogging.ReportServiceStart(Folder, "Method");
            ServiceLogging.StartSession();
            ServiceLogging.LogMethod(this, "Resize", 640, 480);
            ServiceLogging.LogMethod(this, "Move", null, 2);
            ServiceLogging.ReportServiceStop();

            string log = ReadLog(Folder, "Method");
            Assert.Contains("Information [Tests] " + GetType().FullName + ": Resize(640, 480)", log);
            Assert.Contains(": Move(, 2)", log);
        }
    }
}
