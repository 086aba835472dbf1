/*
 * Wraps one hl7message row, reading Id from hl7messagenum and Name from hl7messagename, with no
 * setters. GetAllTemplates loads every row with a positive key for a session through
 * HL7MsgTemplateDataAccess. Each object holds its session through SessionObject.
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
    public class HL7MsgTemplate :
    DataObjectContainer<hl7message>, ISessionState
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public HL7MsgTemplate()
        {
        }
        #endregion
        #region public methods
        /// <summary>
        /// A new data access is made on each call and bound to the session's DataSourceName, so
        /// nothing is cached between calls.
        /// </summary>
        public static HL7MsgTemplateList GetAllTemplates(Session sessionObject)
        {
            HL7MsgTemplateDataAccess access = new HL7MsgTemplateDataAccess(sessionObject);
            return access.GetMessageTemplates();
        }
        #endregion
        #region properties

        [DataObjectField(DataObjectFieldAttribute.FieldType.PrimaryKey)]
        public long Id
        {
            get { return this.dataObject.hl7messagenum; }
        }

        public string Name
        {
            get { return this.dataObject.hl7messagename; }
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
            // The cast throws InvalidCastException for any value that is not a Session, and the
            // field is left as it was.
            set { _session = (Session)value; }
        }
        #endregion
    }
}
