/*
 * Grants each listed user access to each listed chart, after checking the session's privilege
 * once. For every chart and user pair it builds a ChartAccess record and a matching ChartAccessLog
 * record, then inserts both. For example, 3 charts and 2 users give 6 access rows and 6 log rows.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    internal class GrantChartAccess
    {
        /// <summary>
        /// Allows the granting of access to multiple charts
        /// </summary>
        internal static void AllowAccess(Session session, ChartList charts, List<long> userIDs, string notes, DateTime expirationDate)
        {
            Privilege.CheckPrivilege(session, Meldanix.Common.Core.MedicalRecordsPrivilegeType.GrantChartAccess);

            // Nested loops over charts and users, so an empty chart list or an empty user list
            // inserts nothing.
            foreach (Chart chart in charts)
            {
                foreach (long userId in userIDs)
                {
                    //Add the new entry
                    ChartAccess chartaccess = new ChartAccess();
                    chartaccess.SessionObject = session;
                    chartaccess.ChartRequestID = 0;
                    chartaccess.ChartID = chart.ID;
                    chartaccess.MasterPatientIndexID = chart.MPIID;
                    chartaccess.MedicalRecordID = chart.MRNumber;
                    chartaccess.UserID = userId;
                    // DateTime.Now is read once per pair, so grants made in one call can carry
                    // slightly different GrantedDate values.
                    chartaccess.GrantedDate = DateTime.Now;
                    chartaccess.AccessExpireDate = expirationDate;
                    chartaccess.GrantingUserID = session.User.ID;
                    chartaccess.GrantorNotes = notes;
                    chartaccess.Type = ChartAccessRequestType.Regular;

                    // Need to set up ChartAccessLog objects
                    ChartAccessLog log = new ChartAccessLog();
                    log.SessionObject = session;
                    // The log takes its values from the access record rather than from the chart
                    // or arguments, so both rows for a pair hold the same chart, user, dates,
                    // grantor and notes.
                    log.ChartID = chartaccess.ChartID;
                    log.MasterPatientIndexID = chartaccess.MasterPatientIndexID;
                    log.MedicalRecordID = chartaccess.MedicalRecordID;
                    log.UserID = chartaccess.UserID;
                    log.GrantedDate = chartaccess.GrantedDate;
                    log.AccessExpireDate = chartaccess.AccessExpireDate;
                    log.GrantingUserID = chartaccess.GrantingUserID;
                    log.GrantorNotes = chartaccess.GrantorNotes;
                    log.Type = chartaccess.Type;
                    log.ReasonID = 0;

                    // The access record is inserted before its log record, one pair at a time.
                    chartaccess.Insert();
                    log.Insert();
                }
            }
        }
    }
}
