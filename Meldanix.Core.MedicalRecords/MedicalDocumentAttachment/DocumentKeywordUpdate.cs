using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    /// DocumentKeywordUpdate
    /// </summary>
    internal sealed class DocumentKeywordUpdate : IDocumentKeywordUpdate
    {
        private readonly Document _document;
        private IWrappedKeyset _keyset;

        /// <summary>
        /// Gets the autofill keyset of the underlying <see cref="Document"/>'s document type
        /// </summary>
        public IWrappedKeyset DocumentLevelKeyset
        {
            get
            {
                // The keyset is cached after the first successful lookup; a missing keyset leaves
                // the field null, so the lookup runs again on the next read.
                if (_keyset is not null)
                {
                    return _keyset;
                }

                // The document type's autofill keyset ID is looked up among all keysets of the
                // session's data source; a null result means the type has no usable autofill
                // keyset.
                var keysetID = _document.DocumentType.AutofillKeysetID;
                var keysets = Keyset.GetKeysets(_document.Session.DataSourceName);
                var keyset = keysets.Find(keysetID);
                if (keyset is not null)
                {
                    _keyset = new WrappedKeyset(keyset);
                }
                return _keyset;
            }
        }

        /// <summary>
        /// Gets the ID of the underlying <see cref="Document"/>
        /// </summary>
        public long ID => _document.ID;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentKeywordUpdate"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        internal DocumentKeywordUpdate(Document document)
        {
            Guard.VerifyArgumentNotNull(document);
            _document = document;
        }

        /// <summary>
        /// <see cref="IDocumentKeywordUpdate.UpdateKeywords(IChart)"/>
        /// </summary>
        public void UpdateKeywords(IChart chart)
        {
            Guard.VerifyArgumentNotNull(chart);

            // Grab the chart ID for this chart for attaching to documents
            var chartExternalIdentifier = (chart as Chart).GetExternalMedicalIdentifer(_document.Session) as Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier.ExternalMedicalIdentifier;
            // The cast to Chart throws if a different IChart implementation is passed, and the
            // cast to ExternalMedicalIdentifier yields null for another identifier type, which
            // then fails inside pushExternalIdentiferToDocument.
            pushExternalIdentiferToDocument(_document, chartExternalIdentifier);
        }

        /// <summary>
        /// <see cref="IDocumentKeywordUpdate.UpdateKeywords(IMedicalRecord)"/>
        /// </summary>
        public void UpdateKeywords(IMedicalRecord medicalRecord)
        {
            Guard.VerifyArgumentNotNull(medicalRecord);

            var medicalRecordExternalIdentifier = (medicalRecord as MedicalRecord).GetExternalMedicalIdentifer(_document.Session) as Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier.ExternalMedicalIdentifier;
            pushExternalIdentiferToDocument(_document, medicalRecordExternalIdentifier);
        }

        /// <summary>
        /// <see cref="IDocumentKeywordUpdate.UpdateKeywords(IMasterPatientIndex)"/>
        /// </summary>
        public void UpdateKeywords(IMasterPatientIndex masterPatientIndex)
        {
            Guard.VerifyArgumentNotNull(masterPatientIndex);

            var mpiExternalIdentifier = (masterPatientIndex as MasterPatientIndex).GetExternalMedicalIdentifer(_document.Session) as Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier.ExternalMedicalIdentifier;
            pushExternalIdentiferToDocument(_document, mpiExternalIdentifier);
        }

        /// <summary>
        /// <see cref="IDocumentKeywordUpdate.Save"/>
        /// </summary>
        public void Save()
        {
            // Keyword changes made through this object stay on the document in memory until this
            // is called.
            _document.StoreKeywords();
        }

        /// <summary>
        /// Updates the specified doc.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="value">The value.</param>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        private void addKeywordToDocument(Document doc, string value, long keywordTypeID)
        {
            var type = KeywordType.GetKeywordTypes(_document.Session.DataSourceName).Find(keywordTypeID);

            // Only a document with at most one keyword of this type is changed; with several the
            // value is silently left as it was.
            var existingKeywords = doc.GetKeywordsOfType(type).ToList();
            if (existingKeywords.Count <= 1)   //add or update single
            {
                // The old keyword is removed before the new one is added so the document still has
                // exactly one keyword of this type afterwards.
                if (existingKeywords.Count == 1)
                {
                    doc.TryRemoveKeyword(existingKeywords.First());
                }

                var value1 = type.CreateKeywordValue(_document.Session);
                // A value that cannot be set for this keyword type throws rather than writing a
                // blank keyword.
                value1.TrySetLocalizedValue(value, FailureOptions.ThrowError);                
                var keyword = type.CreateKeyword(_document.Session, value1);

                doc.AddKeyword(keyword);
            }
        }

        /// <summary>
        /// Pushes the external identifer to document.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="id">The id.</param>
        private void pushExternalIdentiferToDocument(Document doc, Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier.ExternalMedicalIdentifier id)
        {
            addKeywordToDocument(doc, id.PrimaryID, id.ChartMetaData.KeywordTypeID);
            // The assigning authority is written only for identifiers that use one, into its own
            // keyword type.
            if (id.UsesAssigningAuthority)
            {
                addKeywordToDocument(doc, id.AssigningAuthority, id.ChartMetaData.AssigningAuthorityKeywordTypeID);
            }
        }

        /// <summary>
        /// Applies the keyset to document.
        /// </summary>
        /// <param name="keywordSet">The keyword set.</param>
        public void ApplyKeysetToDocument(IKeysetData keywordSet)
        {
            foreach (var kv in keywordSet.KeysetValues)
            {
                var keyword = ((KeysetValue)kv).CreateKeyword();
                // Blank keyset values are skipped, so an empty source field never clears a keyword
                // already on the document.
                if (!keyword.IsBlank)
                {
                    var keywords = _document.GetKeywordsOfType(keyword.KeywordType).ToList();
                    // When the document already holds exactly this one keyword nothing changes;
                    // otherwise every keyword of the type is replaced by the keyset value.
                    if (keywords.Count != 1 || !keywords.First().Equals(keyword))
                    {
                        foreach (var kw in keywords)
                        {
                            _document.TryRemoveKeyword(kw);
                        }
                        _document.TryAddKeyword(keyword);
                    }
                }
            }
        }

        /// <summary>
        /// Collects each distinct keyword type used by non-blank keyset values and fetches the
        /// document's keywords for all of them in one call before the keysets are applied one by
        /// one.
        /// </summary>
        public void PreloadKeywordsForKeysets(IEnumerable<IKeysetData> keysets)
        {
            KeywordTypeList type = new KeywordTypeList();
            foreach (IKeysetData keyset in keysets)
            {
                foreach (IKeysetValue kv in keyset.KeysetValues)
                {
                    if (!kv.IsBlank && type.Find(kv.KeywordType.ID) == null)
                    {
                        type.Add((KeywordType)kv.KeywordType);
                    }
                }
            }

            _document.GetKeywordsOfType(type);
        }
    }
}
