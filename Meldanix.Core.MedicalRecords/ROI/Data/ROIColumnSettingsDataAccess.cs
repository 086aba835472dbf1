/*
 * Loads the release-of-information column settings for one UI context, building the filter and
 * sort in code and running them through a data operation from the base class; no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIColumnSettingsDataAccess : DataAccessBase
    {
        public ROIColumnSettingsDataAccess(string datasource) : base(datasource)
        {
        }

        /// <summary>
        /// Only enabled fields for the given UI context are returned, in sequence number order. Any
        /// nonzero enabled value counts as enabled.
        /// </summary>
        internal ROIColumnSettingsList GetROIColumnSettingsList(ROIUIContextType context)
        {
            var conditions = new WhereClause();
            conditions.Add(roidatafieldconfig.Columns.UICONTEXT, context);
            // The And connector joins this test to the context test, so a row must pass both to be
            // returned.
            conditions.Add(roidatafieldconfig.Columns.ROIDATAFIELDENABLED, 0, Operator.NotEquals, Connector.And);

            var order = new OrderClause();
            // Sequence number is the only sort key, so rows with equal numbers come back in no
            // fixed order.
            order.Add(roidatafieldconfig.Columns.SEQNUM);

            // A new data operation is opened for each call, and it applies both the conditions and
            // the order.
            return NewDataOperation().SelectList<ROIColumnSettingsList>(conditions, order);
        }
    }
}
