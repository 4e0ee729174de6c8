/*
 * Forwards ServiceLogging entries to the Maps.Logging Log facility under one category, turning
 * each entry into a message string plus the originator's ToString text. Session start, info and
 * method entries go out at Info severity, warnings at Warning, and exceptions through
 * WriteException. EnableExceptionsOnlyFilter drops info, warning and method entries, while session
 * and exception entries still pass. Enabled starts false, and ServiceLogging skips disabled
 * listeners.
 */
using Maps.Logging;
using System;

namespace Rendario.Applications.Perseus.ServiceLogger {
    public class AppCommonServiceLogger : IServiceLogger {
        /// <summary>
        /// Every instance gets the same fixed Name, so ServiceLogging.Attach rejects a second one
        /// unless Name is changed first.
        /// </summary>
        public AppCommonServiceLogger(string category) {
            Name = "App common logging logger";
            LoggingCategory = category;
            EnableExceptionsOnlyFilter = false;
        }

        public void StartSession(SessionLogEntry sessionInfo) {
            string message = string.Format("{0} StartSession {1}", LoggingCategory, sessionInfo.Info);
            string originator = GetOriginator(sessionInfo);
            Maps.Logging.Log.Write(message, LogSeverity.Info, LoggingCategory, originator);
        }

        /// <summary>
        /// sessionInfo.Info is not used here; the message only names the category.
        /// </summary>
        public void StopSession(SessionLogEntry sessionInfo) {
            string message = String.Format("End logging in {0} category", LoggingCategory);
            string originator = GetOriginator(sessionInfo);
            Maps.Logging.Log.Write(message, LogSeverity.Info, LoggingCategory, originator);
        }

        /// <summary>
        /// A null Originator makes ToString throw; ServiceLogging catches that and writes it to
        /// Debug output.
        /// </summary>
        private static string GetOriginator(LogEntry information) {
            return information.Originator.ToString();
        }

        public void Close() {
        }

        public void LogWarning(InfoLogEntry warning) {
            if (EnableExceptionsOnlyFilter == false) {
                string message = warning.MethodName + ": " + warning.Info;
                string originator = GetOriginator(warning);
                Maps.Logging.Log.Write(message, LogSeverity.Warning, LoggingCategory, originator);
            }
        }

        public void LogInfo(InfoLogEntry information) {
            if (EnableExceptionsOnlyFilter == false) {
                string message = information.MethodName + ": " + information.Info;
                string originator = GetOriginator(information);
                Maps.Logging.Log.Write(message, LogSeverity.Info, LoggingCategory, originator);
            }
        }

        public void LogMethod(MethodLogEntry methodInformation) {
            if (EnableExceptionsOnlyFilter == false) {
                string message = GetMessage(methodInformation);
                string originator = GetOriginator(methodInformation);
                Maps.Logging.Log.Write(message, LogSeverity.Info, LoggingCategory, originator);
            }
        }

        public void LogException(ExceptionLogEntry exceptionInformation) {
            // Sent whatever EnableExceptionsOnlyFilter says; a null Info leaves nothing after the
            // semicolon.
            string message = String.Format("Exception caught in {0};{1}", exceptionInformation.MethodName, exceptionInformation.Info);
            string originator = GetOriginator(exceptionInformation);
            Maps.Logging.Log.WriteException(message, LoggingCategory, originator, exceptionInformation.Exception);
        }

        /// <summary>
        /// Example: MethodName "Save" with arguments "a" and 3 gives "Save(a, 3)"; null arguments
        /// print as empty text.
        /// </summary>
        protected virtual string GetMessage(MethodLogEntry methodInformation) {
            return String.Format("{0}({1})", methodInformation.MethodName, String.Join<object>(", ", methodInformation.Arguments));
        }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public string LoggingCategory { get; set; }

        public bool EnableExceptionsOnlyFilter { get; set; }
    }
}
