/*
 * Loads all document-type/system-task rows as a DocumentTypeXSystemTaskList through a plain
 * SelectList with no filter. An instance built from a Session keeps that session and hands it to
 * each session state through OnSessionAttach. An instance built from a data source name leaves
 * _session null, and the hook then leaves the state untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class DocumentTypeXSystemTaskDataAccess : DataAccessBase
    {
        #region Private Members

        /// <summary>
        /// Set only by the Session constructor; null otherwise.
        /// </summary>
        private Session _session;

        #endregion

        #region Constructors

        public DocumentTypeXSystemTaskDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public DocumentTypeXSystemTaskDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Properties

        protected Session Session
        {
            get { return _session; }
        }

        #endregion

        #region MR Document Type Resource Methods

        public DocumentTypeXSystemTaskList GetSystemTasks()
        {
            return NewDataOperation().SelectList<DocumentTypeXSystemTaskList>();
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // The guard keeps an instance built from a name from overwriting SessionObject with
            // null.
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }
}
