using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Data.SqlClient;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    #region ChartAccess

    /// <summary>
    /// Data Object Container class for Chart access granting and revoking
    /// </summary>
    public class ChartAccess : CoreDataObjectContainerSessionBased<chartaccess>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccess"/> class.
        /// </summary>
        public ChartAccess()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccess"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public ChartAccess(Session session)
        {
            // The session is needed by Insert, and reading the Session property without it would
            // fail there.
            Session = session;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the access expire date.
        /// </summary>
        /// <value>
        /// The access expire date.
        /// </value>
        public DateTime AccessExpireDate
        {
            get { return dataObject.accessexpiredate; }
            set { dataObject.accessexpiredate = value; }
        }

        /// <summary>
        /// Gets or sets the chart ID.
        /// </summary>
        /// <value>
        /// The chart ID.
        /// </value>
        public long ChartID
        {
            get { return dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Gets or sets the chart request ID.
        /// </summary>
        /// <value>
        /// The chart request ID.
        /// </value>
        public long ChartRequestID
        {
            get { return dataObject.chtrequestnum; }
            set { dataObject.chtrequestnum = value; }
        }

        /// <summary>
        /// Gets or sets the granted date.
        /// </summary>
        /// <value>
        /// The granted date.
        /// </value>
        public DateTime GrantedDate
        {
            get { return dataObject.granteddate; }
            set { dataObject.granteddate = value; }
        }

        /// <summary>
        /// Gets or sets the granting user ID.
        /// </summary>
        /// <value>
        /// The granting user ID.
        /// </value>
        public long GrantingUserID
        {
            get { return dataObject.grantingusernum; }
            set { dataObject.grantingusernum = value; }
        }

        /// <summary>
        /// Gets or sets the grantor notes.
        /// </summary>
        /// <value>
        /// The grantor notes.
        /// </value>
        public string GrantorNotes
        {
            get { return dataObject.grantoraccnote; }
            set { dataObject.grantoraccnote = value; }
        }

        /// <summary>
        /// Gets or sets the master patient index ID.
        /// </summary>
        /// <value>
        /// The master patient index ID.
        /// </value>
        public long MasterPatientIndexID
        {
            get { return dataObject.mpinum; }
            set { dataObject.mpinum = value; }
        }

        /// <summary>
        /// Gets or sets the medical record ID.
        /// </summary>
        /// <value>
        /// The medical record ID.
        /// </value>
        public long MedicalRecordID
        {
            get { return dataObject.mrnum; }
            set { dataObject.mrnum = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ChartAccessRequestType Type
        {
            // The stored long is cast straight to the enum. A value with no matching member gives
            // an unnamed enum value rather than an error.
            get { return (ChartAccessRequestType)dataObject.emergencyaccess; }
            // Convert.ToInt64 stores the enum's underlying numeric value.
            set { dataObject.emergencyaccess = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>
        /// The user ID.
        /// </value>
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets all revoked and non revoked faculty level access for the specified user.
        /// <remarks>
        /// Chart level access is not returned with this method.
        /// </remarks>
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns> <see cref="ChartAccessList"/>
        /// </returns>
        public static ChartAccessList GetChartAccessForUser(Session session)
        {
            ChartAccessDataAccess chartAccessLayer = new ChartAccessDataAccess(session);
            // The list is keyed by the session user's ID, so access can only be fetched for the
            // logged-in user.
            return chartAccessLayer.GetChartAccessForUser(session.User.ID);
        }

        /// <summary>
        /// Inserts this instance.
        /// </summary>
        public void Insert()
        {
            // This needs Session to be set, for example through the ChartAccess(Session)
            // constructor.
            ChartAccessDataAccess chartAccessLayer = new ChartAccessDataAccess(Session);
            chartAccessLayer.Insert(this);
        }
        #endregion
    }

    #endregion

    #region ChartAccess List

    /// <summary>
    /// List of chart access objects
    /// </summary>
    public class ChartAccessList : DataObjectList<ChartAccess>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccessList"/> class.
        /// </summary>
        public ChartAccessList()
        {
        }
    }

    #endregion
}
