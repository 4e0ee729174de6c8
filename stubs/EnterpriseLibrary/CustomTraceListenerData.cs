// Stand-in for Microsoft Enterprise Library Logging (not served here): the configuration type of custom trace listeners.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration {
    /// <summary>
    /// Configuration data of a custom trace listener; a host adds listeners through Logger.Listeners instead.
    /// </summary>
    public class CustomTraceListenerData {
    }
}
