/*
 * Loads the transcription types stored in hl7transcription. Each type's name is replaced with the
 * name of the matching document type. The document types are fetched once per call and searched in
 * memory for every converted row. A session given to the constructor is copied onto each resulting
 * object, and also onto other objects the instance attaches.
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
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class TranscriptionTypeDataAccess : DataAccessBase
    {
        public TranscriptionTypeDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public TranscriptionTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        public TranscriptionTypeList GetTranscriptionTypes()
        {
            // All document types are loaded once before the conversion, so the per-item name
            // lookup below searches memory instead of querying for each row.
            DocumentTypeList allDTs = DocumentType.GetDocumentTypes(this.DataSourceName);
            TranscriptionTypeList list = new TranscriptionTypeList();
            // The literal 0 fills the GreaterThan placeholder, so only rows whose TRANSITEMTYPENUM
            // is above zero are read.
            DataObjectList<hl7transcription> dbList = _getTranscriptionTypesQuery.ExecuteList<hl7transcription>(
                this.NewDataOperation(), 0);
            // The delegate runs for each hl7transcription row after it is converted to a
            // TranscriptionType. It attaches the session and sets the display name before the
            // items are added to the list.
            list.AddRange(dbList.As<hl7transcription, TranscriptionType>(
                delegate(TranscriptionType t)
                {
                    if (this._session != null)
                    {
                        t.SessionObject = this._session;
                    }

                    // Finds the document type by the transcription type's ID. When there is no
                    // match, Name keeps whatever value the conversion gave it.
                    DocumentType docType = allDTs.Find(t.ID);
                    if (docType != null)
                    {
                        t.Name = docType.Name;
                    }
                }));
            return list;
        }

        private static IQuery _getTranscriptionTypesQuery = Select
                                                            .From<hl7transcription>()
                                                            .Where.Column(hl7transcription.Columns.TRANSITEMTYPENUM)
                                                            .GreaterThan.Value
                                                            .EndQuery;

        private Session _session;
    }
}
