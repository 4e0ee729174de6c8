using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class LogEntryTests {
        [Fact]
        public void CombineArgumentsPutsTheArgumentBeforeTheArguments() {
            Assert.Equal(new object[] { null, "a", "b" }, LogEntry.CombineArguments(null, "a", "b"));
            Assert.Equal(new object[] { "x" }, LogEntry.CombineArguments("x", null));
        }
    }
}
