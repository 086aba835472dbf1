using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// The changes a script makes to an <see cref="IndexKeywordPanel"/>: keywords, document type,
    /// document date and the keyset used for a reverse lookup.
    /// </summary>
    public class IndexKeywordPanelUpdates : KeywordUpdates
    {
        private long _documentDateEpoch;
        private bool _isModified;

        internal override bool IsModified
        {
            get { return _isModified || base.IsModified; }
        }

        internal DateTime DocumentDate
        {
            get { return Public.Utility.EpochToDateTime(_documentDateEpoch); }
        }

        internal string ReverseKeysetLookupName { get; private set; }

        internal IndexKeywordPanelUpdates(IndexKeywordPanel keywordPanel)
            : base(keywordPanel.DocumentType, keywordPanel.KeywordRecords)
        {
            _documentDateEpoch = Public.Utility.DateTimeToEpoch(keywordPanel.DocumentDate);
        }

        public void SetDocumentDate(DateTime documentDate)
        {
            _documentDateEpoch = Public.Utility.DateTimeToEpoch(documentDate);
            _isModified = true;
        }

        public void SetDocumentType(DocumentType documentType)
        {
            DocumentType = documentType;
        }

        /// <summary>
        /// Names the keyset whose values are looked up in reverse to fill the panel.
        /// </summary>
        public void SetReverseKeysetLookupName(string keysetName)
        {
            ReverseKeysetLookupName = keysetName;
            _isModified = true;
        }
    }
}
