/*
 * Wraps a caught exception with its catching object, method and note, for listeners' LogException.
 */
using System;

namespace Rendario.Applications.Perseus.ServiceLogger {
    /// <summary>
    /// Error log entry
    /// </summary>
    public class ExceptionLogEntry : LogEntry {
        public ExceptionLogEntry(object objectCatchingException, string methodCatchingException, Exception ex, string additionalInfo)
            : base(objectCatchingException, methodCatchingException, additionalInfo) {
            // Rejected so that listeners may read Exception without a null check.
            if (ex == null) {
                throw new ArgumentNullException("ex");
            }

            Exception = ex;
        }

        /// <summary>
        /// Reuses an earlier entry's originator and method name; the timestamp is taken anew.
        /// </summary>
        public ExceptionLogEntry(LogEntry methodPrototype, Exception ex, string additionalInfo)
            : this(methodPrototype.Originator, methodPrototype.MethodName, ex, additionalInfo) {
        }

        /// <summary>
        /// The exception caught
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
