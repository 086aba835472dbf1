/*
 * Wraps one hl7destination row, exposing hl7destnum as Id and hl7destdesc as Name, both read-only.
 * A static method loads all rows for a session through HL7ExportDestinationDataAccess, and each
 * object holds its session through SessionObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    public class HL7ExportDestination :
    DataObjectContainer<hl7destination>, ISessionState
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public HL7ExportDestination()
        {
        }
        #endregion
        #region public methods
        /// <summary>
        /// Creates a data access bound to the session's data source and returns its hl7destination
        /// rows whose hl7destnum is above zero.
        /// </summary>
        public static HL7ExportDestinationList GetAllDestinations(Session sessionObject)
        {
            HL7ExportDestinationDataAccess access = new HL7ExportDestinationDataAccess(sessionObject);
            return access.GetMessageTemplates();
        }
        #endregion
        #region properties

        [DataObjectField(DataObjectFieldAttribute.FieldType.PrimaryKey)]
        public long Id
        {
            get { return this.dataObject.hl7destnum; }
        }

        public string Name
        {
            get { return this.dataObject.hl7destdesc; }
        }

  

        #endregion

        #region ISessionState Members

        /// <summary>
        /// Gets or sets the session object.
        /// </summary>
        /// <value>The session object.</value>
        public object SessionObject
        {
            get { return _session; }
            // A non-Session value throws InvalidCastException before the assignment, so the field
            // keeps its earlier session.
            set { _session = (Session)value; }
        }
        #endregion
    }
}
