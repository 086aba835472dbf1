/*
 * Report column whose display name falls back to its column ID and whose help text and input
 * definition come from an optional InputDefinition passed at construction.
 */
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.ReportServices
{
    /// <summary>
    /// A basic definition of a QueryColumn for Meldanix.Workflow.Core
    /// </summary>
    internal class QueryColumnImpl : QueryColumn
    {
        private InputDefinition _inputDefinition;

        public QueryColumnImpl(ReportDataTypeCode dataType, string columnID, string columnName = null, InputDefinition definition = null)
            : base(dataType, columnID)
        {
            Guard.DoNotVerify<string>(columnID);
            Guard.DoNotVerify<string>(columnName);
            Guard.DoNotVerify<InputDefinition>(definition);

            _inputDefinition = definition;
            // Only null falls back, so columnID "Status" with no name gives Name "Status", while
            // an empty name stays empty.
            Name = columnName == null ? columnID : columnName;
        }

        /// <summary>
        /// No localization lookup is done.
        /// </summary>
        public override string NameLocalized => Name;

        public string Name { get; private set; }

        /// <summary>
        /// Null when no definition was supplied.
        /// </summary>
        public override string HelpText => _inputDefinition?.HelpText;

        public override InputDefinition GetInputDefinition()
        {
            return _inputDefinition;
        }
    }
}
