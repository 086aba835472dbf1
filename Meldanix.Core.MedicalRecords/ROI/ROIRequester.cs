/*
 * Represents one ROI requester record, exposing its contact, address and prepayment fields as
 * views over the underlying roirequestloc data object. Static and instance calls load, insert,
 * update or deactivate such records through ROIRequesterDataAccess. The three writing calls first
 * go through verifyPrivileges, which requires the config edit privilege, while the two read calls
 * skip that check.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIRequester : CoreDataObjectContainerSessionBased<Schema.roirequestloc>
    {
        #region Properties

        public long ID
        {
            get { return dataObject.roilocationnum; }
            set { dataObject.roilocationnum = value; }
        }

        public string Name
        {
            get { return dataObject.requestorname; }
            set { dataObject.requestorname = value; }
        }

        public string LocationName
        {
            get { return dataObject.roilocationname; }
            set { dataObject.roilocationname = value; }
        }

        public string CompanyName
        {
            get { return dataObject.roicompanyname; }
            set { dataObject.roicompanyname = value; }
        }

        public string Phone
        {
            get { return dataObject.phonenumber; }
            set { dataObject.phonenumber = value; }
        }

        public string Fax
        {
            get { return dataObject.faxnum; }
            set { dataObject.faxnum = value; }
        }

        public string Email
        {
            get { return dataObject.requestoremail; }
            set { dataObject.requestoremail = value; }
        }

        public string Relationship
        {
            get { return dataObject.requestorrelation; }
            set { dataObject.requestorrelation = value; }
        }

        /// <summary>
        /// Each get builds a fresh Address from the three columns, so changing the returned object
        /// alters nothing; it must be assigned back through the setter to be stored. A null value
        /// makes the setter throw when it reads Line1.
        /// </summary>
        public Address ShipToAddress
        {
            get { return new Address(dataObject.shiptoaddress1, dataObject.shiptoaddress2, dataObject.shiptoaddress3); }
            set {
                dataObject.shiptoaddress1 = value.Line1;
                dataObject.shiptoaddress2 = value.Line2;
                dataObject.shiptoaddress3 = value.Line3;
            }
        }

        public Address BillToAddress
        {
            get { return new Address(dataObject.billtoaddress1, dataObject.billtoaddress2, dataObject.billtoaddress3); }
            set {
                dataObject.billtoaddress1 = value.Line1;
                dataObject.billtoaddress2 = value.Line2;
                dataObject.billtoaddress3 = value.Line3;
            }
        }

        /// <summary>
        /// Stored as the RequirePrepayment bit of the flags column, read and written through
        /// FlagUtility.
        /// </summary>
        public bool RequirePrePayment
        {
            get {
                return FlagUtility.IsFlagSet(dataObject.flags, ROIRequesterFlags.RequirePrepayment);
            }
            set {
                dataObject.flags = FlagUtility.SetFlag(dataObject.flags, ROIRequesterFlags.RequirePrepayment, value);
            }
        }
        #endregion

        #region Constructors

        public ROIRequester()
        { }

        #endregion

        /// <summary>
        /// Config edit privilege is required; a session without it gets an
        /// insufficient privileges error.
        /// </summary>
        private static void verifyPrivileges(Session session)
        {
            // A null session fails here, before the privilege lookup would use it.
            Guard.VerifyArgumentNotNull(session, "Session");
            if (!ROIPrivilege.HasPrivilege(session, ROIPrivilegeType.ConfigEditMode))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            }
        }

        /// <summary>
        /// Uses the instance's own Session, which must be set and must hold the privilege. Returns
        /// true only when the data access returns exactly 1; 0 or any other value gives false.
        /// </summary>
        public bool Update()
        {
            verifyPrivileges(this.Session);
            var access = new ROIRequesterDataAccess(this.Session);
            return access.Update(this) == 1;
        }

        /// <summary>
        /// Checks the session passed in, not any session held by requester; the result is whatever
        /// the data access Insert returns.
        /// </summary>
        public static bool Insert(Session session, ROIRequester requester)
        {
            verifyPrivileges(session);
            var access = new ROIRequesterDataAccess(session);
            return access.Insert(requester);
        }

        /// <summary>
        /// A read path with no privilege check, as is GetRequesters below.
        /// </summary>
        public static ROIRequester GetRequester(Session session, long id)
        {
            var access = new ROIRequesterDataAccess(session);
            return access.GetRequester(id);
        }

        public static ROIRequesterList GetRequesters(Session session)
        {
            var access = new ROIRequesterDataAccess(session);
            return access.GetRequesters();
        }

        /// <summary>
        /// Requires the config edit privilege like the other writes; the boolean comes straight
        /// from the data access call.
        /// </summary>
        public static bool MarkRequesterInActive(Session session, long requesterID)
        {
            verifyPrivileges(session);
            var access = new ROIRequesterDataAccess(session);

            return access.MarkRequesterInActive(requesterID);
        }
    }
}
