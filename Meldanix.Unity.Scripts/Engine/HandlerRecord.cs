/*
 * Holds the immutable description of one handler execution: operation id, the handler's assembly
 * and class, a diagnostic level, and scoped configuration items and connection strings. A record
 * is made either with the parameterless constructor, which gives empty defaults, or by filling a
 * Builder and calling Build, which copies the builder's values into a new record.
 * ScriptExecutionContext reads these values when it binds an event execution context and when it
 * registers the execution.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using static Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    using ConfigurationItem = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConfigurationItem;
    using ConnectionString = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString;

    /// <summary>
    /// Describes the execution of a handler
    /// </summary>
    internal class HandlerRecord
    {
        private readonly LongID _operationID;

        private readonly AssemblyName _assemblyName;

        private readonly string _className;

        private readonly DiagnosticLevels _diagnosticLevel;

        public LongID OperationID => _operationID;

        public AssemblyName AssemblyName => _assemblyName;

        public string ClassName => _className;

        public DiagnosticLevels DiagnosticLevel => _diagnosticLevel;

        public IReadOnlyCollection<ConfigurationItem> ConfigurationItems { get; }

        public IReadOnlyCollection<ConnectionString> ConnectionStrings { get; }

        /// <summary>
        /// Empty record: default operation id, empty class name, empty AssemblyName, Unknown level
        /// and empty collections, so no property is null.
        /// </summary>
        public HandlerRecord()
        {
            _operationID = default;
            _className = string.Empty;
            _assemblyName = new AssemblyName();
            _diagnosticLevel = DiagnosticLevels.Unknown;
            ConfigurationItems = new List<ConfigurationItem>().AsReadOnly();
            ConnectionStrings = new List<ConnectionString>().AsReadOnly();
        }

        private HandlerRecord(Builder builder)
        {
            _operationID = builder.OperationID;
            _className = builder.ClassName;
            // Unlike AssemblyName, ClassName is copied as is and stays null if the builder left it
            // unset.
            _assemblyName = builder.AssemblyName ?? new AssemblyName();
            _diagnosticLevel = builder.DiagnosticLevel;
            // ToList copies the builder's sequence, so later changes to the source do not show in
            // the record. A null sequence becomes an empty collection.
            ConfigurationItems = (builder.ConfigurationItems?.ToList() ?? new List<ConfigurationItem>()).AsReadOnly();
            ConnectionStrings = (builder.ConnectionStrings?.ToList() ?? new List<ConnectionString>()).AsReadOnly();
        }

        public class Builder : Builder<HandlerRecord>
        {
            public LongID OperationID { get; set; }

            public AssemblyName AssemblyName { get; set; }

            public string ClassName { get; set; }

            public DiagnosticLevels DiagnosticLevel { get; set; }

            public IEnumerable<ConfigurationItem> ConfigurationItems { get; set; }

            public IEnumerable<Runtime.ApplicationConfigurationAccess.ConnectionString> ConnectionStrings { get; set; }

            public override HandlerRecord Build()
            {
                var record = new HandlerRecord(this);

                // The hook from the Builder base class runs on the finished record before it is
                // returned.
                PostBuildConfiguration(record);

                return record;
            }
        }

        /// <summary>
        /// Unknown comes first, so default(DiagnosticLevels) is Unknown. ScriptExecutionContext
        /// maps each named level to its counterpart and everything else to Unknown.
        /// </summary>
        public enum DiagnosticLevels
        {
            Unknown,

            Error,

            Warning,

            Info,

            Verbose
        }
    }
}
