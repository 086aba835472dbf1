/*
 * Wraps a chartchangehist data row: each property reads and writes the matching field of
 * dataObject directly, and the change type is stored as a long. The static Insert builds an
 * instance tied to the given session. It fills in the chart, the previous and new user, the acting
 * user and the time, then passes the record to ChartChangeHistoryDataAccess through the instance
 * Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// One record of a change of assigned user on a chart, with who made it and when.
    /// </summary>
    public class ChartChangeHistory : Meldanix.Core.CoreDataObjectContainerSessionBased<chartchangehist>
    {
        public ChartChangeHistory() { }

        public virtual System.DateTime ChangeDate
        {
            get { return dataObject.changedate; }
            set { dataObject.changedate = value; }
        }

        public virtual ChartChangeHistoryType ChangeType
        {
            // The stored number is cast without a range check, so a value with no named member
            // still comes back as that raw enum value.
            get { return (ChartChangeHistoryType)dataObject.changetype; }
            // Convert.ToInt64 stores the enum's underlying numeric value.
            set { dataObject.changetype = System.Convert.ToInt64(value); }
        }

        public virtual long ChangeUserID
        {
            get { return dataObject.changeusernum; }
            set { dataObject.changeusernum = value; }
        }

        public virtual long ChartID
        {
            get { return dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        public virtual long NewUserID
        {
            get { return dataObject.newusernum; }
            set { dataObject.newusernum = value; }
        }

        public virtual long PreviousUserID
        {
            get { return dataObject.prevusernum; }
            set { dataObject.prevusernum = value; }
        }

        /// <summary>
        /// Stamps the session user as the one making the change and the local current time as its
        /// date; a previous user ID of zero records a first assignment.
        /// </summary>
        public static void Insert(Session session, ChartChangeHistoryType type, long chartID, long previousUserID, long newUserID)
        {
            ChartChangeHistory chartHistory = new ChartChangeHistory()
            {
                SessionObject = session,
                ChartID = chartID,
                NewUserID = newUserID,
                PreviousUserID = previousUserID,
                ChangeType = type,
                ChangeUserID = session.User.ID,
                ChangeDate = System.DateTime.Now
            };
            chartHistory.Insert();
        }

        internal void Insert()
        {
            // The data access object is built from the Session property. The static Insert sets
            // SessionObject on the record before it calls this method.
            Data.ChartChangeHistoryDataAccess chartHistoryDA = new Data.ChartChangeHistoryDataAccess(Session);
            chartHistoryDA.Insert(this);
        }
    }

    public class ChartChangeHistoryList : Meldanix.Data.Legacy.DataObjectList<ChartChangeHistory> { }
}
