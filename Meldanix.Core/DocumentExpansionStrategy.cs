/*
 * Copies onto a document every keyword record that the base keyset expansion created for its
 * document type, then optionally clears blank and duplicate records.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// This is an internal class to the framework and should not be considered part
    /// of the public API.
    /// </summary>
    internal class DocumentExpansionStrategy : DocumentTypeExpansionStrategy
    {
        private Document _document;

        internal DocumentExpansionStrategy(Session session, KeysetValueListStateStoreAccess stateStoreAccess, Document document)
            : base(session, stateStoreAccess, document.DocumentType, document.KeywordRecords)
        {
            _document = document;

            // Set in the constructor body, after the base constructor has already run with the
            // field's earlier value.
            _fillKeywordRecordWithBlanks = true;
        }

        protected override void postExpansion()
        {
            foreach (KeywordRecord kr in KeywordRecordsCreatedAcrossAllKeysetExpansions)
            {
                // Keyword set records are added as whole records; any other storage type is
                // flattened, adding each of its keywords singly.
                if (kr.Type == KeywordStorageType.KeywordSetRecord)
                {
                    _document.AddKeywordRecord(kr);
                }
                else
                {
                    foreach (Keyword kw in kr.Keywords)
                    {
                        _document.AddKeyword(kw);
                    }
                }
            }

            // These cleanups run after all expanded records are added, so they cover both existing
            // and newly added records.
            if (RemoveBlanks)
            {
                _document.KeywordRecords.RemoveBlanks();
            }

            if (RemoveDuplicates)
            {
                _document.KeywordRecords.RemoveDuplicates();
            }
        }
    }
}
