namespace Rendario.Applications.Perseus.ServiceLogger {
    /// <summary>
    /// A log entry either at the start or at the end of a session.
    /// </summary>
    public class SessionLogEntry : LogEntry {
        /// <summary>
        /// The label is stored as Info. AppCommonServiceLogger prints it only when the session
        /// starts.
        /// </summary>
        public SessionLogEntry(object sourceObject, string sourceMethod, string label)
            : base(sourceObject, sourceMethod, label) {
        }
    }
}
