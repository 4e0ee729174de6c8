/*
 * Holds an info or warning message with its source; ServiceLogging routes it to listeners' LogInfo
 * or LogWarning.
 */
namespace Rendario.Applications.Perseus.ServiceLogger {
    /// <summary>
    /// Informatory or warning log entry
    /// </summary>
    public class InfoLogEntry : LogEntry {
        public InfoLogEntry(object sourceObject, string sourceMethod, string info)
            : base(sourceObject, sourceMethod, info) {
        }

        /// <summary>
        /// Copies the source from an earlier entry.
        /// </summary>
        public InfoLogEntry(LogEntry methodPrototype, string info)
            : this(methodPrototype.Originator, methodPrototype.MethodName, info) {
        }
    }
}
