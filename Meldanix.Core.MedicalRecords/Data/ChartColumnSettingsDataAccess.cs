using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// The ChartColumnSettingsDataAccess class provides methods for querying and persisting data for custom chart list columns
    /// </summary>
    internal class ChartColumnSettingsDataAccess : DataAccessBase
    {
        #region Public Constructors

        /// <summary>
        /// Initializes the ChartColumnSettingsDataAccess with the database source name
        /// </summary>
        /// <param name="datasource">The data source name</param>
        public ChartColumnSettingsDataAccess(string datasource) : base(datasource) { }

        #endregion Public Constructors

        #region Internal Methods

        /// <summary>
        /// Returns the enabled column settings for one screen context, ordered by sequence number.
        /// </summary>
        internal ChartColumnSettingsList GetChartColumnSettingsList(UIContextType context)
        {
            WhereClause where = new WhereClause();
            where.Add(chtlistcolconfig.Columns.UICONTEXT, context);
            where.Add(chtlistcolconfig.Columns.CHTLISTCOLENABLED, 0, Operator.GreaterThan, Connector.And);
            OrderClause order = new OrderClause();
            // No direction given, so the order clause default applies to the sequence number.
            order.Add(chtlistcolconfig.Columns.SEQNUM);
            ChartColumnSettingsList list = NewDataOperation()
                .SelectList<ChartColumnSettingsList>(where, order);

            return list;
        }

        #endregion Internal Methods

    }
}
