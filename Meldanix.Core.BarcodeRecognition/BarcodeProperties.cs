/*
 * Carries the context a barcode processing run needs: the processor settings, the current and
 * original document type IDs, keyword state, and callbacks supplied by the caller. Keyword list
 * values are not stored here. Each read goes through a one-entry cache keyed by CurrentDocTypeID,
 * which calls the keyword delegate again whenever CurrentDocTypeID has changed since the last
 * fetch. Auto-fill lookups and message writing are forwarded to delegates given to the
 * constructor.
 */
using Meldanix.Common.Core.Scanning;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Meldanix.BarCodes.Recognition;

namespace Meldanix.Core.BarcodeRecognition
{
    public class BarcodeProperties : IBarcodeProperties
    {
        public delegate ElementList GetAutoFillSet(long keySetID, string primaryValue);

        public delegate BarcodeKeywordListProperties GetCurrentKeywordTypeList(long dtID);

        private GetCurrentKeywordTypeList _getKeywordProperties;
        private GetAutoFillSet _getAutoFillSet;
        /// <summary>
        /// Holds one cached pair of document type ID and keyword properties; it starts as key 0
        /// with a null value.
        /// </summary>
        private KeyValuePair<long, BarcodeKeywordListProperties> _cachedKeywordProperties;
        
        public IScanBarCodeProcess BarcodeProcess
        {
            // Reads through to Settings on each access, so it follows whatever process the
            // settings currently hold.
            get { return Settings.BarcodeProcess; }
        }

        public IBarcodeProcessorSettings Settings { get; private set; }
        public List<long> AvailableDocTypeIDs { get; set; }
        public IReadOnlyCollection<IBarCodeField> BarcodeFields { get; private set; }

        public ElementList OriginalKeywordList { get; set; }

        public ElementList DocumentKeywordList
        {
            get { return CurrentKeywordProperties.DocumentKeywordList; }
        }

        public long KeySetID
        {
            get { return CurrentKeywordProperties.KeySetID; }
        }

        public long KeySetKeyTypeID
        {
            get { return CurrentKeywordProperties.KeySetKeyTypeID; }
        }

        public bool CheckAllRequiredKwInMIKG
        {
            get { return CurrentKeywordProperties.CheckAllRequiredInMIKG; }
        }

        public ElementList CurrentKeywordSet { get; set; }
        public DateTime? CurrentDocumentDate { get; set; }
        public ElementList CurrentDefaultKeywordSet { get; set; }
        public bool Duplex { get; set; }
        public bool Indexed { get; set; }
        public int PageLimit { get; set; }
        public long PivotYear { get; set; }
        public bool IsFullIndex { get; set; }
        public float XResolution { get; set; }
        public float YResolution { get; set; }
        public long CurrentDocTypeID { get; set; }
        public long OriginalDocTypeID { get; set; }
        public Action<string> WriteMessage { get; }
        public Func<BarcodeScriptProperties, BarcodeScriptResults> ExecuteBarcodeScriptMethod { get; }

        public BarcodeProperties(IBarcodeProcessorSettings settings, long initialDocumentTypeID,
            List<long> availableDocTypeIDs, GetCurrentKeywordTypeList getKeywordProperties, GetAutoFillSet getAutoFillInformation,
            Action<string> writeMessage, Func<BarcodeScriptProperties, BarcodeScriptResults> executeBarcodeScriptMethod,
            IReadOnlyCollection<IBarCodeField> barcodeFields)
        {
            Settings = settings;

            OriginalDocTypeID = initialDocumentTypeID;
            CurrentDocTypeID = initialDocumentTypeID;
            AvailableDocTypeIDs = availableDocTypeIDs;

            _getKeywordProperties = getKeywordProperties;
            _getAutoFillSet = getAutoFillInformation ;
            
            // A null writer becomes a no-op, so WriteMessage can always be invoked without a null
            // check.
            WriteMessage = writeMessage ?? ((string message) => { });

            ExecuteBarcodeScriptMethod = executeBarcodeScriptMethod;
            BarcodeFields = barcodeFields;
        }

        private BarcodeKeywordListProperties CurrentKeywordProperties
        {
            get
            {
                long cacheKey = CurrentDocTypeID;
                // The cache starts at key 0, so a CurrentDocTypeID of 0 returns defaults without
                // calling the delegate until another ID has been cached. For example, reading with
                // IDs 5 then 5 calls the delegate once, while 5, 7, 5 calls it three times.
                if (_cachedKeywordProperties.Key != cacheKey)
                {
                    _cachedKeywordProperties = new KeyValuePair<long, BarcodeKeywordListProperties>(
                        cacheKey, _getKeywordProperties(cacheKey));
                }

                // A null result from the delegate stays null in the cache, so each read builds a
                // new default object. Changes made to that object's DocumentKeywordList are not
                // kept.
                return _cachedKeywordProperties.Value ?? new BarcodeKeywordListProperties();
            }
        }

        public ElementList GetAutoFillInformation(long keySetID, string value)
        {
            return _getAutoFillSet(keySetID, value);
        }
    }

    /// <summary>
    /// These are the defaults used when no keyword properties are found: an empty ElementList named
    /// "keyword", key set IDs of -1 and no all-required check.
    /// </summary>
    public sealed class BarcodeKeywordListProperties
    {
        public ElementList DocumentKeywordList { get; set; } = new ElementList("keyword");
        public long KeySetID { get; set; } = -1;
        public long KeySetKeyTypeID { get; set; } = -1;
        public bool CheckAllRequiredInMIKG { get; set; }
    }
}
