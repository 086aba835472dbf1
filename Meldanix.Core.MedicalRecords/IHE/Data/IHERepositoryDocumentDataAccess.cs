/*
 * Reads and deletes rows of the iherepositorydocument table and wraps each row it returns in an
 * IHERepositoryDocument. Lookups and deletes go either by the row's own IHEREGISTRYOBJNUM key or
 * by ITEMNUM, the document ID. Each call runs one static prebuilt query on the injected
 * DatabaseContext, and no state is kept between calls.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <summary>
    /// Address all interactions with the IHE_RepositoryDocument table and related Document rows.
    /// </summary>
    
    class IHERepositoryDocumentDataAccess : IRepositoryDocumentDataAccess
    {
        public IHERepositoryDocumentDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        #region private fields
        private static readonly IModifierQuery _deleteByID = Delete<iherepositorydocument>.Where
                .Column(iherepositorydocument.Columns.IHEREGISTRYOBJNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// Removes every repository row for the document, however many there are, not just one.
        /// </summary>
        private static readonly IModifierQuery _deleteByDocumentID = Delete<iherepositorydocument>.Where
            .Column(iherepositorydocument.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        private static readonly IQuery _fromID = Select.From<iherepositorydocument>()
                                    .Where.Column(iherepositorydocument.Columns.IHEREGISTRYOBJNUM).Equals.Value
                                              .EndQuery;
        private static readonly IQuery _fromDocumentID = Select.From<iherepositorydocument>()
                          .Where.Column(iherepositorydocument.Columns.ITEMNUM).Equals.Value
                                    .EndQuery;
        /// <summary>
        /// Uses the same filter as _fromDocumentID; DocumentExists needs only to know whether any
        /// row comes back.
        /// </summary>
        private static readonly IQuery _documentExists = Select.From<iherepositorydocument>()
                          .Where.Column(iherepositorydocument.Columns.ITEMNUM).Equals.Value
                                    .EndQuery;
        private readonly DatabaseContext _databaseContext;
        #endregion

        #region public methods

        #region Delete
        public void Delete(long ID)
        {
            // Uses the registry object key, whereas DeleteByDocumentID uses the document ID.
            _databaseContext.Execute(_deleteByID, ID);
        }

        public void DeleteByDocumentID(long documentID)
        {
            _databaseContext.Execute(_deleteByDocumentID, documentID);
        }
        #endregion
        #region FromID
        public IRepositoryDocument FromID(long ID)
        {

            {
                // Returns null when no row has that key; if more than one row matched, only the
                // first is used.
                AggregateDataObject ado = _databaseContext.Execute(_fromID, ID).FirstOrDefault();
                if (ado != null)
                {
                    return new IHERepositoryDocument(ado.GetDataObject<iherepositorydocument>());
                }
                return null;
            }
        }
        #endregion

        public bool DocumentExists(long documentID)
        {
            // True when at least one repository row refers to the document.
            return _databaseContext.Execute(_documentExists, documentID).Any();
        }

        #region FromDocumentID
        public IEnumerable<IRepositoryDocument> FromDocumentID(long documentID)
        {
            // Not copied into a list: the documents are built as the caller enumerates the result,
            // and an unmatched ID yields an empty sequence.
            return _databaseContext.Execute(_fromDocumentID, documentID)
                                        .Select(ado => new IHERepositoryDocument(ado.GetDataObject<iherepositorydocument>()));
        }

        #endregion

        #endregion
    }
}
