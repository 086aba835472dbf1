/*
 * Wraps one dctemplate row as a read-only object, taking Id and Name from the wrapped data object.
 * A static method loads all such rows for a session. The load goes through
 * DocCompTemplateDataAccess, which returns a DocCompTemplateList, and each object keeps its
 * session through SessionObject.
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
    public class DocCompTemplate :
    DataObjectContainer<dctemplate>, ISessionState
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DocCompTemplate()
        {
        }
        #endregion
        #region public methods
        /// <summary>
        /// Builds a data access for the session's data source and returns every dctemplate row
        /// whose dctemplatenum is above zero.
        /// </summary>
        public static DocCompTemplateList GetAllDestinations(Session sessionObject)
        {
            DocCompTemplateDataAccess access = new DocCompTemplateDataAccess(sessionObject);
            return access.GetDocCompTemplates();
        }
        #endregion
        #region properties

        [DataObjectField(DataObjectFieldAttribute.FieldType.PrimaryKey)]
        public long Id
        {
            get { return this.dataObject.dctemplatenum; }
        }

        public string Name
        {
            get { return this.dataObject.dctemplatename; }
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
            // Any value that is not a Session makes the cast throw InvalidCastException, and the
            // field then keeps its earlier value.
            set { _session = (Session)value; }
        }
        #endregion
    }
}
