/*
 * Reads external deficiency document types, either one by its EXTDOCTYPENUM key or all of them
 * unfiltered. The Session constructor keeps its session so that OnSessionAttach can hand it to the
 * data layer's session state. Instances built from a data source name attach nothing.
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
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ExternalDeficiencyDocumentTypeDataAccess : DataAccessBase
    {
        #region Private Members

        /// <summary>
        /// Null when the data-source-name constructor was used.
        /// </summary>
        private Session _session;

        #endregion

        #region Constructors

        public ExternalDeficiencyDocumentTypeDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public ExternalDeficiencyDocumentTypeDataAccess(Session session)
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

        #region External Chart Deficiency Doc Types Methods

        internal ExternalDeficiencyDocumentType GetDocumentType(long documentTypeID)
        {
			WhereClause insertWhere = new WhereClause();
			// Matches on EXTDOCTYPENUM, so documentTypeID must be that key; Select yields a single
			// object, not a list.
			insertWhere.Add(extdfcydoctype.Columns.EXTDOCTYPENUM,  documentTypeID);

            return NewDataOperation().Select<ExternalDeficiencyDocumentType>(insertWhere);
        }

        internal ExternalDeficiencyDocumentTypeList GetExternalDeficiencyDocumentTypes()
        {
            // No WhereClause is passed, so every document type row is listed.
            return NewDataOperation().SelectList<ExternalDeficiencyDocumentTypeList>();
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // Skips the assignment when no session was stored.
            if (_session != null) obj.SessionObject = _session;
        }


        #endregion
    }
}
