/*
 * Wraps one hl7tablemap row as a read-write object that holds a table number, an old value and a
 * new value. Each setter writes straight into the wrapped data object. GetTranslationTable uses
 * HL7TableMapDataAccess to load every row whose hl7tablenum equals a given table id, so one table
 * id returns a list of old-to-new value pairs.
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
#region Using directives

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk
{
        public class HL7TableMap :
        DataObjectContainer<hl7tablemap>, ISessionState
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public HL7TableMap()
        {
        }
        #endregion

        #region public methods
        /// <summary>
        /// The data access uses an equality filter on hl7tablenum, so tableID 4 returns every row
        /// stored under table number 4, not a single row.
        /// </summary>
        public static HL7TableMapList GetTranslationTable(
                                                                                Session _sessionObject , 
                                                                                long tableID)
        {
            HL7TableMapDataAccess access = new HL7TableMapDataAccess(_sessionObject);
            return access.GetTranslationTable(tableID);
        }
        #endregion
        #region properties

        [DataObjectField(DataObjectFieldAttribute.FieldType.PrimaryKey)]
        public long hl7tablenum
        {
            get { return this.dataObject.hl7tablenum; }
            set { this.dataObject.hl7tablenum = value; }
        }

        public string hl7oldvalue
        {
            get { return this.dataObject.hl7oldvalue; }
            set { this.dataObject.hl7oldvalue = value; }
        }

        public string hl7newvalue
        {
            get { return this.dataObject.hl7newvalue; }
            set { this.dataObject.hl7newvalue = value; }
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
            // A non-Session value makes the cast throw InvalidCastException, and the earlier
            // session stays in place.
            set { _session = (Session)value; }
        }
        #endregion
    }
}
