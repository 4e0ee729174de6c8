// Stand-in for Microsoft Enterprise Library Logging (not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners {
    /// <summary>
    /// How long a log file is written before it rolls.
    /// </summary>
    public enum RollInterval {
        None,
        Minute,
        Hour,
        /// <summary>
        /// Lacks the library's Week, Month and Year.
        /// </summary>
        Day
    }
}
