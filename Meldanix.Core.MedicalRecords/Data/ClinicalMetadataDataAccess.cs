/*
 * Reads, updates and deletes the clinical metadata row of one document, keyed by its ITEMNUM
 * column. Reads go through a static query, and the result is wrapped in a ClinicalMetadata bound
 * to the session given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ClinicalMetadataDataAccess : DataAccessBase
    {
        private Session _session;

        public ClinicalMetadataDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Gives each attached object this instance's session; nothing is set when the session is
        /// null.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        internal bool Delete(long documentID)
        {
            WhereClause cmdWhere = new WhereClause();
            cmdWhere.Add(clinicalmetadata.Columns.ITEMNUM, documentID);
            // Returns the delete operation's result; only rows whose ITEMNUM equals documentID are
            // targeted.
            return this.NewDataOperation().Delete<ClinicalMetadata>(cmdWhere);
        }

        internal void Update(ClinicalMetadata cmd)
        {
            WhereClause cmdWhere = new WhereClause();
            // The key comes from the object itself, so its DocumentID decides which row is
            // overwritten.
            cmdWhere.Add(clinicalmetadata.Columns.ITEMNUM, cmd.DocumentID);
            this.NewDataOperation().Update(cmd, cmdWhere);
        }

        internal ClinicalMetadata FromDocumentID(long documentID)
        {
            AggregateDataObject ado = _getClinicalMetaDataFromDocumentID.Execute(this.NewDataOperation(), documentID);
            // No matching row yields null rather than an empty metadata object.
            if (ado == null)
            {
                return null;
            }

            return new ClinicalMetadata(_session, ado.GetDataObject<clinicalmetadata>());
        }

        private static IQuery _getClinicalMetaDataFromDocumentID = Select.From<clinicalmetadata>().Where.Column(clinicalmetadata.Columns.ITEMNUM).Equals.Value.EndQuery;
    }
}
