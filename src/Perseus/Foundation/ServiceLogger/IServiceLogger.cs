namespace Rendario.Applications.Perseus.ServiceLogger {
    /// <summary>
    /// Log object to send info to log file on disk
    /// </summary>
    public interface IServiceLogger {
        bool Enabled { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Start and stop take the same entry type; the session label travels in the entry's Info.
        /// </summary>
        void StartSession(SessionLogEntry sessionInfo);
        void StopSession(SessionLogEntry sessionInfo);
        void Close();
        void LogInfo(InfoLogEntry information);
        void LogWarning(InfoLogEntry information);
        void LogMethod(MethodLogEntry methodInformation);
        void LogException(ExceptionLogEntry exceptionInformation);
    }
}
