/*
 * Wraps a reject reason row, exposing its number as ID and its text as Reason, and loads the
 * reasons for one facility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This class represents a Medical Records Deficiency Note Reject Reason.
    /// </summary>
    public class DeficiencyRejectReason : DataObjectContainer<mrrejectionreason>,
        Meldanix.Data.Legacy.IDataIndexedById,
        Meldanix.ICoreObjectIndexedById
    {
        #region Properties

        public long ID
        {
            get { return this.dataObject.mrrejectreasonnum; }
            set { this.dataObject.mrrejectreasonnum = value; }
        }

        public string Reason
        {
            get { return this.dataObject.rejectreason; }
            set { this.dataObject.rejectreason = value; }
        }

        #endregion

        /// <summary>
        /// Returns the reject reasons for the given facility through a new data access object bound
        /// to the session.
        /// </summary>
        public static DeficiencyRejectReasonList GetRejectReasons(Session session, long facilityID)
        {
            DeficiencyRejectReasonDataAccess dataLayer = new DeficiencyRejectReasonDataAccess(session);
            return dataLayer.GetRejectReasons(facilityID);
        }
    }
}
