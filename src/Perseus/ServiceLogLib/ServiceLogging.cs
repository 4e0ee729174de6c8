using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendario.Applications.Perseus.ServiceLogger {

	/// <summary>
	/// Singleton that logs events to attached listeners
	/// </summary>
	public class ServiceLogging {
		// so that I have a token to use the logger in calls 
		// i.e. how it always knows what class it's sent from
		private static readonly ServiceLogging objectIdentifier = new ServiceLogging();
		/// <summary>
		/// Listener order is attach order, and every call reaches the listeners in that order.
		/// </summary>
		private static readonly List<IServiceLogger> listeners = new List<IServiceLogger>();

		/// <summary>
		/// A common path tag stub that has to be incorportated in service logs into location specific log paths.
		/// </summary>
		public const string LogFilePathTag = "logpath";
		public const string LogNameSpecTag = "logspec";

		/// <summary>
		/// Prevent external instantiation
		/// </summary>
		private ServiceLogging() {
		}

		/// <summary>
		/// Controls whether log messages are processed or not
		/// </summary>
		public static bool Enabled { get; set; }

		/// <summary>
		/// Listeners that have been attached to service logging
		/// </summary>
		public static IServiceLogger[] Listeners {
			get {
				// This is a copy, so the loops over it keep going when a listener attaches or
				// detaches during a call.
				return listeners.ToArray();
			}
		}

		#region Registering

		/// <summary>
		/// Add another listener
		/// </summary>
		/// <param name="logger"></param>
		public static void Attach(IServiceLogger logger) {
			if (logger == null) {
				throw new ArgumentNullException();
			}

			// Instances are matched by Equals and names by exact, case-sensitive comparison; two
			// loggers whose Name is null also clash.
			if (listeners.Contains(logger)) {
				throw new ArgumentException("A logger can only be registered once");
			}

			if (FindLoggerByName(logger.Name) != null) {
				throw new ArgumentException("A logger with same name is already attached");
			}

			listeners.Add(logger);
		}

		/// <summary>
		/// A logger that is not attached is ignored, as is an unknown name below.
		/// </summary>
		public static void Detach(IServiceLogger logger) {
			listeners.Remove(logger);
		}

		public static void Detach(string loggerName) {
			IServiceLogger logger = FindLoggerByName(loggerName);
			if (logger != null) {
				listeners.Remove(logger);
			}
		}

		#endregion

		public static IServiceLogger FindLoggerByName(string loggerName) {
			// Attach keeps names unique, so at most one logger matches.
			return listeners.FirstOrDefault(logger => logger.Name == loggerName);
		}

		#region Sessions

		/// <summary>
		/// Start the logger
		/// </summary>
		public static void StartSession() {
			// The ServiceLogging instance stands as the source of session entries.
			StartSession(new SessionLogEntry(objectIdentifier, "StartSession", null));
		}

		/// <summary>
		/// Start the logger with a starting log entry
		/// </summary>
		/// <param name="sessionInfo"></param>
		public static void StartSession(SessionLogEntry sessionInfo) {
			// Session starts go out before Enabled turns on and are not gated by it; log calls
			// made before this are dropped.
			StartSessionOnListeners(sessionInfo);

			Enabled = true;
		}

		/// <summary>
		/// End the logger
		/// </summary>
		public static void StopSession(bool closeListeners) {
			StopSession(new SessionLogEntry(objectIdentifier, "StopSession", null), closeListeners);
		}

		/// <summary>
		/// End the logger with an ending log entry
		/// </summary>
		/// <param name="sessionInfo"></param>
		public static void StopSession(SessionLogEntry sessionInfo, bool closeListeners) {
			// Listeners get the stop entry before logging turns off and before they are closed.
			StopSessionOnListeners(sessionInfo);
			Enabled = false;
			if (closeListeners) {
				CloseAllListeners();
			}
		}

		/// <summary>
		/// Leaves Enabled and the attached listeners as they are.
		/// </summary>
		public static void Close() {
			CloseAllListeners();
		}

		/// <summary>
		/// Remove all loggers and disable service logging
		/// </summary>
		public static void Reset() {
			// Listeners are dropped without Close being called on them.
			listeners.Clear();
			Enabled = false;
		}

		private static void CloseAllListeners() {
			foreach (IServiceLogger logger in Listeners) {
				try {
					// A failing listener is reported to Debug and the rest still get the call; the
					// same holds for every loop below.
					logger.Close();
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not close listener", ex);
				}
			}
		}

		#region Private session helpers

		private static void StartSessionOnListeners(SessionLogEntry sessionInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					// A listener whose own Enabled is false misses session starts and stops as
					// well as log entries.
					if (logger.Enabled) {
						logger.StartSession(sessionInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not start session on listener", ex);
				}
			}
		}

		private static void StopSessionOnListeners(SessionLogEntry sessionInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					if (logger.Enabled) {
						logger.StopSession(sessionInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not stop session on listener", ex);
				}
			}
		}

		#endregion

		#endregion

		#region Logging

		public static void LogWarning(object sourceObject, string sourceMethod, string warning) {
			// Checked here so that no entry is built while logging is off.
			if (Enabled) {
				LogWarning(new InfoLogEntry(sourceObject, sourceMethod, warning));
			}
		}

		/// <summary>
		/// Log warning information
		/// </summary>
		/// <param name="infoLogEntry"></param>
		private static void LogWarning(InfoLogEntry infoLogEntry) {
			if (Enabled) {
				LogWarningOnListeners(infoLogEntry);
			}
		}

		/// <summary>
		/// Log info
		/// </summary>
		/// <param name="info"></param>
		/// <param name="sourceObject"></param>
		/// <param name="sourceMethod"></param>
		public static void LogInfo(object sourceObject, string sourceMethod, string info) {
			if (Enabled) {
				LogInfo(new InfoLogEntry(sourceObject, sourceMethod, info));
			}
		}

		/// <summary>
		/// Log Infomation
		/// </summary>
		/// <param name="info"></param>
		public static void LogInfo(InfoLogEntry info) {
			if (Enabled) {
				LogInfoOnListeners(info);
			}
		}

		/// <summary>
		/// Log error
		/// </summary>
		/// <param name="objectThatCaughtException"></param>
		/// <param name="methodThatCaughtException"></param>
		/// <param name="exception"></param>
		/// <param name="additionalInfo"></param>
		public static void LogException(object objectThatCaughtException, string methodThatCaughtException, Exception exception, string additionalInfo) {
			if (Enabled) {
				LogException(new ExceptionLogEntry(objectThatCaughtException, methodThatCaughtException, exception, additionalInfo));
			}
		}

		/// <summary>
		/// Log error
		/// </summary>
		/// <param name="exceptionInfo"></param>
		public static void LogException(ExceptionLogEntry exceptionInfo) {
			if (Enabled) {
				LogExceptionOnListeners(exceptionInfo);
			}
		}

		/// <summary>
		/// Log the call of a method
		/// </summary>
		/// <param name="objectOfMethod">object that owns the method</param>
		/// <param name="methodName">the name of the method</param>
		/// <param name="arguments">The values to the called method</param>
		public static void LogMethod(object objectOfMethod, string methodName, params object[] arguments) {
			// Resize with 640 and 480 gives arguments {640, 480}; a lone null argument arrives as
			// a null array.
			if (Enabled) {
				LogMethod(new MethodLogEntry(objectOfMethod, methodName, arguments));
			}
		}

		/// <summary>
		/// Log the call of a method
		/// </summary>
		/// <param name="methodInformation"></param>
		public static void LogMethod(MethodLogEntry methodInformation) {
			if (Enabled) {
				LogMethodOnListeners(methodInformation);
			}
		}
		#endregion

		#region Private helpers
		private static void LogWarningOnListeners(InfoLogEntry logInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					if (logger.Enabled) {
						logger.LogWarning(logInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not log warning to listener", ex);
				}
			}
		}

		private static void LogInfoOnListeners(InfoLogEntry logInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					if (logger.Enabled) {
						logger.LogInfo(logInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not log info to listener", ex);
				}
			}
		}

		private static void LogExceptionOnListeners(ExceptionLogEntry exceptionInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					if (logger.Enabled) {
						logger.LogException(exceptionInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not log excpetion to listener", ex);
				}
			}
		}

		private static void LogMethodOnListeners(MethodLogEntry methodInfo) {
			foreach (IServiceLogger logger in Listeners) {
				try {
					if (logger.Enabled) {
						logger.LogMethod(methodInfo);
					}
				}
				catch (Exception ex) {
					WriteLogFailureToDebug(logger, "Could not log method info to listener", ex);
				}
			}
		}

		/// <summary>
		/// When logging breaks, logging fails etc this is used as a logging facility.
		/// </summary>
		/// <param name="logger"></param>
		/// <param name="message"></param>
		/// <param name="ex"></param>
		private static void WriteLogFailureToDebug(IServiceLogger logger, string message, Exception ex) {
			// Debug.WriteLine is compiled only into DEBUG builds, so in other builds listener
			// failures leave no trace.
			System.Diagnostics.Debug.WriteLine(String.Format("{0}: {1}: {2}", logger.Name, message, ex));
		}
		#endregion

		#region External interface routines

		/// <summary>
		/// Change the location of the log file, while logging is active. It will automatically stop using the existing file (but includes all
		/// existing contents) and start to log in the newly specified path.
		/// </summary>
		/// <param name="logPath">The log path/folder to use to write the log file.</param>
		public static void ChangeLogLocation(string logPath) {
			// Goes straight to the trace listener, whether or not ServiceLogging is enabled or any
			// logger is attached.
			ServiceTraceListener.ChangeLogLocation(logPath);
		}

		/// <summary>
		/// Instead of the start/stop session workflow, the following two routines can be used to entirely skip the session handling except to start it with the log path and log name specification. They
		/// can only be used together.
		/// </summary>
		/// <param name="projectPath">The path to the project folder where log files will be stored.</param>
		/// <param name="logNameSpec">If specified, included in the name of the log file like this "MapsService.MapsSecurity_20100803.log". If not specified the log name is standard Log_20100803.log.</param>
		public static void ReportServiceStart(string projectPath, string logNameSpec) {
			// A null or empty path means the default log folder under the common application data
			// folder.
			ServiceTraceListener.ReportServiceStart(projectPath, logNameSpec);
		}
		public static void ReportServiceStop() {
			// Makes the trace listener close its log file.
			ServiceTraceListener.ReportServiceStop();
		}
		#endregion
	}
}
