using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     Provides a common interface for the byte oriented document attachment, as well as the off-byte oriented
    ///     orphan document attachment.
    /// </summary>
    internal interface IDocumentKeywordUpdate
    {
        /// <summary>
        ///     Preloads the homogenous keywords so we don't hit the DB every time we try to update a keyword in a keyset
        /// </summary>
        /// <param name="keysets"></param>
        void PreloadKeywordsForKeysets(IEnumerable<IKeysetData> keysets);

        /// <summary>
        ///     A helper method to update the document keywords (indirectly) with the appropriate keywords from the medical
        ///     identifiers given
        /// </summary>
        /// <param name="chart"></param>
        void UpdateKeywords(IChart chart);

        /// <summary>
        ///     A helper method to update the document keywords (indirectly) with the appropriate keywords from the medical
        ///     identifiers given
        /// </summary>
        /// <param name="mpi"></param>
        void UpdateKeywords(IMedicalRecord mpi);

        /// <summary>
        ///     A helper method to update the document keywords (indirectly) with the appropriate keywords from the medical
        ///     identifiers given
        /// </summary>
        /// <param name="mpi"></param>
        void UpdateKeywords(IMasterPatientIndex mpi);

        /// <summary>
        ///     A helper method to apply the appropriate keyset to the document, regardless of whether or not it's stored in the
        ///     document keyset(s) or a given document keyset.
        /// </summary>
        /// <param name="keywordSet"></param>
        void ApplyKeysetToDocument(IKeysetData keywordSet);

        /// <summary>
        ///     Saves the file data from the document
        /// </summary>
        void Save();

        /// <summary>
        /// The keyset applied at the document level rather than at a medical identifier level.
        /// </summary>
        IWrappedKeyset DocumentLevelKeyset { get; }
        /// <summary>
        /// The document ID whose keywords are being updated.
        /// </summary>
        long ID { get; }
    }
}
