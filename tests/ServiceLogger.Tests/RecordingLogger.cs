/*
 * Implements every IServiceLogger member by appending the member's name to Calls, and throws
 * afterwards when Throws is set. The facade tests compare these call lists to see which listeners
 * were reached and in what order.
 */
using System;
using System.Collections.Generic;

namespace Rendario.Applications.Perseus.ServiceLogger.Tests {
    /// <summary>
    /// Test listener that records which of its members the facade called, and can throw from each.
    /// </summary>
    public class RecordingLogger : IServiceLogger {
        public RecordingLogger(string name) {
            Name = name;
            // Listeners start out enabled, so a test has to set Enabled to false explicitly to
            // check the skipping of disabled listeners.
            Enabled = true;
            Calls = new List<string>();
        }

        public bool Enabled { get; set; }
        public string Name { get; set; }
        public bool Throws { get; set; }
        public List<string> Calls { get; private set; }

        public void StartSession(SessionLogEntry sessionInfo) { Record("StartSession"); }
        public void StopSession(SessionLogEntry sessionInfo) { Record("StopSession"); }
        public void Close() { Record("Close"); }
        public void LogInfo(InfoLogEntry information) { Record("LogInfo"); }
        public void LogWarning(InfoLogEntry information) { Record("LogWarning"); }
        public void LogMethod(MethodLogEntry methodInformation) { Record("LogMethod"); }
        public void LogException(ExceptionLogEntry exceptionInformation) { Record("LogException"); }

        private void Record(string call) {
            // The call is recorded before the throw, so a failing logger's list still shows every
            // call the facade attempted on it.
            Calls.Add(call);
            if (Throws) {
                throw new InvalidOperationException(call + " failed");
            }
        }
    }
}
