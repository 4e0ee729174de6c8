// Stand-in for Microsoft Enterprise Library Logging (not served here).
namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners {
    /// <summary>
    /// What a roll does when the archive name it wants already exists.
    /// </summary>
    public enum RollFileExistsBehavior {
        Overwrite,
        Increment
    }
}
