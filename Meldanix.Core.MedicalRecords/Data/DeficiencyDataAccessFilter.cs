using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// This class deals with adding additional restrictions to query for Deficiencies
    /// </summary>
    public sealed class DeficiencyDataAccessFilter
    {
        /// <summary>
        /// Both location names are compared ignoring case, so "ONBASE" and "onbase" also match.
        /// </summary>
        private const string externalLocation = "external";
        private const string onBaseLocation = "OnBase";

        /// <summary>
        /// Stays null with the parameterless constructor, and the filter method then fails when it
        /// reads the data source name.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Deficiency Filter Constructor
        /// </summary>
        public DeficiencyDataAccessFilter() { }

        /// <summary>
        /// Deficiency Filter Constructor
        /// </summary>
        /// <param name="session">Medical Records Query Session</param>
        public DeficiencyDataAccessFilter(Session session)
        {
            this._session = session;
        }
        
        /// <summary>
        /// Filters against values stored in the chartdeficiency and docdeficiency column with respect to the users setting to
        /// show only external deficiencies or onbase deficiencies.
        /// </summary>
        /// <param name="joinWhereClause">Actual base query that we are filtering upon</param>
        /// <param name="joinTable">Join table from inner query, which will be used do identify which column we are filtering again, also to make sure we are not adding</param>
        /// <param name="column">Column in the inner table that we are filtering upon, this should be ChartDeficiency.ItemType or DocumentDeficiency.ItemType</param>
        /// <param name="deficiencyLocation">DeficiencyLocation setting from SiteOptionGroup -- Should only be "external" or "onBase"</param>
        public void FilterOnDeficiencyLocationAgainstColumn(JoinWhereClause joinWhereClause, JoinTable joinTable, DatabaseColumn column, string deficiencyLocation)
        {
            // Any other location value, including null, leaves the query unfiltered.
            if (string.Equals(deficiencyLocation, externalLocation, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(deficiencyLocation, onBaseLocation, StringComparison.OrdinalIgnoreCase))
            {
                JoinWhereClause filterDeficiencyLocation = new JoinWhereClause();

                // For OnBase, the default is "not equal to every external type", joined with And.
                Operator filterOperator = Operator.NotEqual;
                Connector filterConnector = Connector.And;

                if (string.Equals(deficiencyLocation, externalLocation, StringComparison.OrdinalIgnoreCase))
                {
                    // For external, the filter becomes "equal to any external type", joined with
                    // Or.
                    filterOperator = Operator.Equal;
                    filterConnector = Connector.Or;
                }

                // Filters chartDeficiency or docDeficiency based on IsExternalChartDeficiencyType
                foreach (ExternalChartDeficiencyType type in ExternalChartDeficiencyType.GetExternalChartDeficiencyTypes(_session.DataSourceName))
                {
                    // With no external types defined, the nested clause stays empty.
                    filterDeficiencyLocation.Add(joinTable[column], (int)type.Type, filterOperator, filterConnector);
                }

                // The location filter is added as one nested group so its Or terms stay apart from
                // the outer conditions.
                joinWhereClause.Add(filterDeficiencyLocation);
            }
        }
    }
}
