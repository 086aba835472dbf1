using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportCapture.ReportServices {
    /// <summary>
    /// Holds the information related to an expected column in the results of an import query.
    /// </summary>
    internal class QueryColumnImpl : Meldanix.Core.ReportServices.QueryEngines.QueryColumn {

        private InputDefinition _inputDefinition;

        /// <summary>
        /// Instantiates a QueryColumn with the specified info.
        /// </summary>
        /// <param name="dataType">DataType of the column.</param>
        /// <param name="columnID">Name of the column in the resultset.</param>
        /// <param name="columnName">Optional Name of the column in the resultset. Default will be the name of the ColumnID.</param>
        /// <param name="definition">Optional InputDefinition that can be provided.</param>
        public QueryColumnImpl(ReportDataTypeCode dataType, string columnID, string columnName = null, InputDefinition definition = null) : base(dataType, columnID) {
            // A null definition is allowed; HelpText and GetInputDefinition then return null.
            _inputDefinition = definition;
            // When no name is given, the column id doubles as the display name, so "MRN" with no
            // name shows as "MRN".
            Name = columnName == null ? columnID : columnName;
        }

        /// <summary>
        /// Name of the column.
        /// </summary>
        public override string NameLocalized {
            // Returns the name as stored; no localization lookup happens here.
            get { return Name; }
        }

        public string Name { get; private set; }

        /// <summary>
        /// HelpText to display in the tooltip.
        /// </summary>
        public override string HelpText {
            get { return _inputDefinition?.HelpText; }
        }

        /// <summary>
        /// Gets the InputDefinition for this column.
        /// </summary>
        /// <returns>An InputDefinition or null if no InputDefinition exists for this column.</returns>
        public override InputDefinition GetInputDefinition() {
            return _inputDefinition;
        }
    }
}
