/*
 * Returns the whole table of links between UI tabs and document types as one
 * UITabXDocumentTypeList, using the parameterless SelectList. The session constructor stores a
 * session that OnSessionAttach copies onto each object passed to it. The data source constructor
 * stores none, so that hook then does nothing.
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

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Reads the links between UI tabs and document types.
    /// </summary>
    internal class UITabXDocumentTypeDataAccess : DataAccessBase
    {
        public UITabXDocumentTypeDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public UITabXDocumentTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this.__Session = session;
        }

        /// <summary>
        /// Unfiltered and unordered, so the whole table comes back in database order.
        /// </summary>
        internal UITabXDocumentTypeList GetUITabXDocumentTypes()
        {
            DataOperation result = NewDataOperation();
            return result.SelectList<UITabXDocumentTypeList>();
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // The test is on the stored session, not on obj. A null stored session leaves obj's
            // existing SessionObject as it was.
            if (this.__Session != null)
            {
                obj.SessionObject = this.__Session;
            }
        }

        #region Fields
        private Session __Session;
        #endregion
    }
}
