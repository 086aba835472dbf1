using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Data.SqlClient;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords
{
    #region ChartAccessLog

    /// <summary>
    /// Data Object Container to log charts access in/from table: chartaccesslog
    /// </summary>
    public class ChartAccessLog : CoreDataObjectContainerSessionBased<chartaccesslog>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccessLog"/> class.
        /// </summary>
        public ChartAccessLog()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccessLog"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public ChartAccessLog(Session session)
        {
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
        /// Gets or sets the reason ID.
        /// </summary>
        /// <value>
        /// The reason ID.
        /// </value>
        public long ReasonID
        {
            get { return dataObject.chtaccreasonnum; }
            set { dataObject.chtaccreasonnum = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ChartAccessRequestType Type
        {
            // Same mapping as ChartAccess.Type: the raw long is cast to the enum without any range
            // check.
            get { return (ChartAccessRequestType)dataObject.emergencyaccess; }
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
        /// Inserts this instance.
        /// </summary>
        public void Insert()
        {
            // Unlike ChartAccess.Insert, only the session's data source name is passed, so Session
            // must be set before this is called.
            ChartAccessLogDataAccess ChartChtExtensionDataAccess =
                new ChartAccessLogDataAccess(Session.DataSourceName);
            ChartChtExtensionDataAccess.Insert(this);
        }
        #endregion
    }

    #endregion

    #region ChartAccessLog List

    /// <summary>
    /// List of Chart Access Log objects
    /// </summary>
    public class ChartAccessLogList : DataObjectList<ChartAccessLog>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAccessLogList"/> class.
        /// </summary>
        public ChartAccessLogList()
        {
        }
    }

    #endregion
}
