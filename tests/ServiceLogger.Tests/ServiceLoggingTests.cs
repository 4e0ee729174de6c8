/*
 * Tests the static facade with RecordingLoggers only, and no files. Dispose resets the facade
 * after each test, so attached listeners do not leak into the next one.
 */
using System;
using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class ServiceLoggingTests : IDisposable {
        public void Dispose() {
            ServiceLogging.Reset();
        }

        [Fact]
        public void AttachRefusesNullTheSameLoggerAndTheSameNameAndDetachAndResetRemove() {
            var first = new RecordingLogger("first");
            ServiceLogging.Attach(first);
            ServiceLogging.Attach(new RecordingLogger("second"));

            Assert.Throws<ArgumentNullException>(() => ServiceLogging.Attach(null));
            // Attaching the same instance again and attaching a different instance under an
            // existing name are both refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => ServiceLogging.Attach(first));
            Assert.Throws<ArgumentException>(() => ServiceLogging.Attach(new RecordingLogger("first")));
            Assert.Same(first, ServiceLogging.FindLoggerByName("first"));

            ServiceLogging.Detach("first");
            Assert.Null(ServiceLogging.FindLoggerByName("first"));
            // After "first" is detached, only "second" remains. Reset then empties the list
            // entirely.
            Assert.Single(ServiceLogging.Listeners);

            ServiceLogging.Reset();
            Assert.Empty(ServiceLogging.Listeners);
        }

        [Fact]
        public void OnlyEnabledListenersInASessionAreCalledAndAFailingOneDoesNotStopTheNext() {
            var failing = new RecordingLogger("failing") { Throws = true };
            var working = new RecordingLogger("working");
            var disabled = new RecordingLogger("disabled") { Enabled = false };
            ServiceLogging.Attach(failing);
            ServiceLogging.Attach(working);
            ServiceLogging.Attach(disabled);

            // This call comes before StartSession and the one at the end comes after StopSession,
            // and neither appears in any Calls list, so logging counts only inside a session.
            ServiceLogging.LogInfo(this, "Test", "before the session");
            ServiceLogging.StartSession();
            ServiceLogging.LogInfo(this, "Test", "info");
            ServiceLogging.LogWarning(this, "Test", "warning");
            ServiceLogging.LogMethod(this, "Test");
            ServiceLogging.LogException(this, "Test", new Exception("broken"), null);
            ServiceLogging.StopSession(true);
            ServiceLogging.LogInfo(this, "Test", "after the session");

            var expected = new[] { "StartSession", "LogInfo", "LogWarning", "LogMethod", "LogException", "StopSession", "Close" };
            // The failing logger has the same calls as the working one, so each exception is
            // contained and the next listener is still called.
            Assert.Equal(expected, failing.Calls);
            Assert.Equal(expected, working.Calls);
            // The disabled logger receives only Close, from StopSession(true), and none of the
            // session or logging calls.
            Assert.Equal(new[] { "Close" }, disabled.Calls);
        }
    }
}
