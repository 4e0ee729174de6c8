using System;

namespace Rendario.Applications.Perseus.ServiceLogger {
	/// <summary>
	/// Base entry of a log.
	/// </summary>
	public abstract class LogEntry {
		protected LogEntry(object originator, string methodName, string info) {
			// Local time at construction, not the time a logger writes the entry.
			TimeStamp = DateTime.Now;
			Originator = originator;
			MethodName = methodName;
			Info = info;
		}

		/// <summary>
		/// Takes an argument and a list of arguments and makes it into an array.
		/// 
		/// Use it like this:
		///   
		///   public void Method(object argument, params object[] arguments) {
		///       object[] allArgs = CombineArguments(argument, arguments);
		///       // now allArgs contains argument followed by arguments
		///   }
		/// </summary>
		/// <returns>An array containing argument followed by arguments.</returns>
		public static object[] CombineArguments(object argument, params object[] arguments) {
			// A null or empty list still gives a one-element array: (x) gives [x], while (x, a, b)
			// gives [x, a, b].
			if (arguments == null || arguments.Length == 0) {
				return new object[] { argument };
			}
			object[] result = new object[arguments.Length + 1];
			result[0] = argument;
			for (int i = 0; i < arguments.Length; i++) {
				result[i+1] = arguments[i];
			}
			return result;
		}

		public DateTime TimeStamp { get; private set; }
		public object Originator { get; private set; }
		public string MethodName { get; private set; }
		public string Info { get; private set; }
	}
}
