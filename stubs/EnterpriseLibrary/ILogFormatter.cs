// Stand-in for Microsoft Enterprise Library Logging (not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters {
    /// <summary>
    /// Turns a log entry into the text a listener writes.
    /// </summary>
    public interface ILogFormatter {
        string Format(LogEntry log);
    }
}
