// Stand-in for Microsoft Enterprise Library (not served here): the attribute that names a listener's configuration type.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration {
    /// <summary>
    /// Names the configuration element type of a class; kept only as a marker, as nothing here reads configuration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationElementTypeAttribute : Attribute {
        /// <summary>
        /// The argument is dropped here; the library keeps it as ConfigurationType.
        /// </summary>
        public ConfigurationElementTypeAttribute(Type configurationType) {
        }
    }
}
