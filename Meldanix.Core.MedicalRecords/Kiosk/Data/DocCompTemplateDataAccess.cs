/*
 * Runs the dctemplate query for DocCompTemplate against the data source named by a session. It
 * keeps that session so that objects handed to OnSessionAttach receive it.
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

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    public class DocCompTemplateDataAccess : DataAccessBase
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// session.DataSourceName is read while calling the base constructor, so a null session
        /// throws NullReferenceException before the field is set.
        /// </summary>
        public DocCompTemplateDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }


        #endregion

        #region Internal Data Methods


        /// <summary>
        /// Retrieves the list of DocComp Templates objects
        /// <returns>DocCompTemplateList</returns>
        /// </summary>
        internal DocCompTemplateList GetDocCompTemplates()
        {
            // Filters on dctemplatenum > 0: with stored keys 0, 3 and 7, the list holds only the
            // rows for 3 and 7.
            WhereClause clause = new WhereClause();
            clause.Add(dctemplate.Columns.DCTEMPLATENUM, 0, Meldanix.Data.Operator.GreaterThan);
            return NewDataOperation().SelectList<DocCompTemplateList>(clause);
        }

        #endregion


        #region Protected methods

        /// <summary>
        /// When implemented by a derivee, performs the operation to attach this object 
        /// to the given session.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Stamps the stored session onto the given object through its SessionObject setter,
            // which in DocCompTemplate casts it back to Session.
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }
        #endregion
    }
}
