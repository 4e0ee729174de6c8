/*
 * Records a method call and its argument values, with Info left null.
 */
namespace Rendario.Applications.Perseus.ServiceLogger {
	public class MethodLogEntry : LogEntry {
		public MethodLogEntry(object objectBeingCalled, string methodBeingCalled, params object[] arguments)
			: base(objectBeingCalled, methodBeingCalled, info: null) {
			Arguments = arguments;
			// Arguments is never null: an explicit null becomes one null element, which
			// AppCommonServiceLogger prints as "M()".
			if (arguments == null) {
				Arguments = new object[1];
			}
		}

		public MethodLogEntry(LogEntry methodPrototype, params object[] arguments)
			: this(methodPrototype.Originator, methodPrototype.MethodName, arguments) {
		}

		public object[] Arguments { get; private set; }
	}
}
