namespace Meldanix.Core.Unity.ImportedAssemblies
{
    /// <summary>
    /// Data change logging items for imported Unity Scripting assemblies.
    /// </summary>
    internal static class LogConfigItem
    {
        /// <summary>
        /// Abstract shared logic for assembly logging.
        /// </summary>
        public abstract class LogItem : Meldanix.Core.Audit.ConfigLogItem
        {
            /// <summary>
            /// Gets the data ID.
            /// </summary>
            public long Id
            {
                get { return this.DataObject.configlognum; }
            }

            /// <summary>
            /// Gets or sets the ID of the assembly.
            /// </summary>
            public long AssemblyID
            {
                // The assembly ID is kept in ExtraInfo1 and not in a field of its own.
                get { return this.ExtraInfo1; }
                set { this.ExtraInfo1 = value; }
            }

            /// <summary>
            /// Gets or sets the name of the assembly from the log.
            /// </summary>
            public string AssemblyName { get; set; }
        }

        /// <summary>
        /// Logs the addition of an assembly.
        /// </summary>
        public class Created : LogItem
        {
            /// <summary>
            /// Gets or sets the assembly full name.
            /// </summary>
            public string FullName { get; set; }

            protected internal override Meldanix.Core.Audit.ConfigLogEvent LogAction
            {
                // Adding an assembly is logged as Imported, not Added.
                get { return Meldanix.Core.Audit.ConfigLogEvent.UnityBase | Meldanix.Core.Audit.ConfigLogEvent.Imported; }
            }

            protected sealed override string FormatMessage()
            {
                string assemblyName = (!string.IsNullOrEmpty(this.AssemblyName)) ? this.AssemblyName : "<unknown>";
                // The full name is logged next to the short name, so entries for assemblies with
                // the same short name can still be told apart.
                string fullName = (!string.IsNullOrEmpty(this.FullName)) ? this.FullName : "<unknown>";
                return Localization.Strings.GetString(
                    "STR_RC_UNITY_SCRIPT_IMPORTED_ASSEMBLY_ADDED_LOG",
                    assemblyName,
                    fullName);
            }
        }
    }
}
