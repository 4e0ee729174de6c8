/*
 * Checks three entry helpers directly, without a log file: how arguments are combined, how a null
 * exception is refused, and how nested exception messages are built.
 */
using System;
using Xunit;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    public class LogEntryTests {
        [Fact]
        public void CombineArgumentsPutsTheArgumentBeforeTheArguments() {
            Assert.Equal(new object[] { null, "a", "b" }, LogEntry.CombineArguments(null, "a", "b"));
            // A lone null passed to the params array arrives as a null array rather than as one
            // null element, so the result holds only "x".
            Assert.Equal(new object[] { "x" }, LogEntry.CombineArguments("x", null));
        }

        [Fact]
        public void ExceptionEntryRefusesNullException() {
            Assert.Throws<ArgumentNullException>(() => new ExceptionLogEntry(this, "Test", null, "info"));
        }

        [Fact]
        public void RecursiveMessageNestsInnerMessagesUpToTheDepth() {
            var chain = new Exception("outer", new Exception("middle", new Exception("inner")));
            // Depth 1 keeps just one inner level: "outer(middle)" drops "inner", while depth 5 is
            // more than the chain's two inner levels and keeps all of them.
            Assert.Equal("outer(middle)", RecursiveExceptionMessage.BuildMessage(chain, 1));
            Assert.Equal("outer(middle(inner))", RecursiveExceptionMessage.BuildMessage(chain, 5));
        }
    }
}
