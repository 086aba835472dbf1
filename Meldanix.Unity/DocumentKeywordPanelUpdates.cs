using System;

using Meldanix.Public;

namespace Meldanix.Unity
{
    /// <summary>
    /// The updates to be made the keyword records, and document name and date,
    /// in the <see cref="DocumentAddModifyKeywordsEventArgs"/>
    /// </summary>
    /// <remarks>
    /// <seealso cref="DocumentAddModifyKeywordsEventArgs"/>
    /// </remarks>
    public class DocumentKeywordPanelUpdates : KeywordUpdates
    {
        private long _documentDateEpoch;
        private bool _isModified = false;

        /// <summary>
        /// The date change is tracked here because the base class knows only about keyword changes.
        /// </summary>
        internal override bool IsModified
        {
            get
            {
                return _isModified || base.IsModified;
            }
        }

        internal DateTime DocumentDate
        {
            get
            {
                return Public.Utility.EpochToDateTime(_documentDateEpoch);
            }
        }

        /// <summary>
        /// The contructor for <see cref="DocumentKeywordPanelUpdates"/>.
        /// </summary>
        /// <param name="keywordPanel">The keyword panel containing the updates.</param>
        internal DocumentKeywordPanelUpdates(DocumentKeywordPanel keywordPanel)
            : this(keywordPanel.DocumentType, keywordPanel.DocumentDate, keywordPanel.KeywordRecords)
        {
        }

        internal DocumentKeywordPanelUpdates(DocumentType docType, DateTime documentDate, KeywordRecordList keywordRecords)
            : base(docType, keywordRecords)
        {
            // Stored as epoch and converted back on read, so precision finer than DateTimeToEpoch
            // keeps is lost.
            this._documentDateEpoch = Public.Utility.DateTimeToEpoch(documentDate);
        }

        /// <summary>
        /// Sets the new document date that will be stored once the event has returned control to Unity.
        /// </summary>
        /// <param name="documentDate">The new document date.</param>
        public void SetDocumentDate(DateTime documentDate)
        {
            _documentDateEpoch = Public.Utility.DateTimeToEpoch(documentDate);
            // Marks the updates modified even when the date is the same as before.
            _isModified = true;
        }
    }
}
