/*
 * Checks the formatting of method entries and the logger's exceptions-only filter. Both tests work
 * through the fixture's listener and its "Tests" category, and they read back the file named after
 * the service.
 */
using System;
using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class AppCommonServiceLoggerTests : ServiceLogFixture {
        [Fact]
        public void MethodEntryShowsTheMethodWithItsArguments() {
            ServiceLogging.ReportServiceStart(Folder, "Method");
            ServiceLogging.StartSession();
            ServiceLogging.LogMethod(this, "Resize", 640, 480);
            // A null argument prints as nothing, so the test expects "Move(, 2)".
            ServiceLogging.LogMethod(this, "Move", null, 2);
            ServiceLogging.ReportServiceStop();

            string log = ReadLog(Folder, "Method");
            // The line has the shape "severity [categories] title: message". Here the title is the
            // caller's full type name and the message is the method name followed by its
            // comma-separated arguments.
            Assert.Contains("Information [Tests] " + GetType().FullName + ": Resize(640, 480)", log);
            Assert.Contains(": Move(, 2)", log);
        }

        [Fact]
        public void ExceptionsOnlyFilterWritesOnlyTheException() {
            // With the filter on, info, warning and method entries are all expected to be dropped,
            // and only the exception line is kept.
            AppLogger.EnableExceptionsOnlyFilter = true;
            ServiceLogging.ReportServiceStart(Folder, "Filter");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(this, "Run", "some info");
            ServiceLogging.LogWarning(this, "Run", "a warning");
            ServiceLogging.LogMethod(this, "Resize", 640, 480);
            ServiceLogging.LogException(this, "Run", new Exception("it broke"), null);
            ServiceLogging.ReportServiceStop();

            string log = ReadLog(Folder, "Filter");
            Assert.DoesNotContain("some info", log);
            Assert.DoesNotContain("a warning", log);
            Assert.DoesNotContain("Resize", log);
            Assert.Contains("Exception caught in Run;", log);
        }
    }
}
