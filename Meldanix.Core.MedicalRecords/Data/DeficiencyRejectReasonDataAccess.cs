/*
 * Loads the rejection reasons set up for one facility. A static query joins mrrejectionreason to
 * facilityxrejectreason, keeps the rows for the given facility number and sorts them by sequence
 * number. GetRejectReasons runs that query on a new data operation and turns each row into a
 * DeficiencyRejectReason in a DeficiencyRejectReasonList. The session passed to the constructor is
 * used only for its data source name.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using System.Linq;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// Deficiency Reject Reason Data Access
    /// </summary>
    internal class DeficiencyRejectReasonDataAccess : DataAccessBase
    {
        /// <summary>
        /// DeficiencyRejectReasonDataAccess Constructor
        /// </summary>
        /// <param name="session">Session</param>
        public DeficiencyRejectReasonDataAccess(Session session)
            : base(session.DataSourceName)
        {
        }

        /// <summary>
        /// Gets a list of RejectReasons
        /// </summary>
        /// <param name="facilityID">facilityNumber</param>
        /// <returns>List of Rejection Reasons</returns>
        internal DeficiencyRejectReasonList GetRejectReasons(long facilityID)
        {
            // The facility ID fills the query's single Value placeholder. If no rows match, the
            // result is an empty list.
            var reasons = _getRejectReasonsByFacilityID.ExecuteList(NewDataOperation(), facilityID);
            var jobList = new DeficiencyRejectReasonList (); 
            // As maps each row's mrrejectionreason data to a DeficiencyRejectReason. The facility
            // cross-reference columns are selected but are not mapped here.
            jobList.AddRange(reasons.As<mrrejectionreason, DeficiencyRejectReason>());
            return jobList;
        }

        /// <summary>
        /// The WHERE test is on a column of the left-outer-joined table. Reasons with no
        /// cross-reference row for the facility compare NULL to the value, so they are left out.
        /// </summary>
        private static readonly IQuery _getRejectReasonsByFacilityID =
            Select
                .Columns(facilityxrejectreason.Columns.All, mrrejectionreason.Columns.All)
                .From<mrrejectionreason>()
                .LeftOuterJoin<facilityxrejectreason>().On.Column(mrrejectionreason.Columns.MRREJECTREASONNUM).Equals
                .Column(facilityxrejectreason.Columns.MRREJECTREASONNUM).Where
                .Column(facilityxrejectreason.Columns.FACILITYNUM)
                .Equals
                .Value
                .OrderAscendingBy
                .Column(facilityxrejectreason.Columns.SEQNUM)
                .EndQuery;
    }
}
