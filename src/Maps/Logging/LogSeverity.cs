namespace Maps.Logging {
    /// <summary>
    /// Severity of an entry in the application log.
    /// </summary>
    public enum LogSeverity {
        /// <summary>
        /// Log.Write writes any value other than Warning as Information.
        /// </summary>
        Info,
        Warning
    }
}
