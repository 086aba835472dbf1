using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture.Interface;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the properties of a single AI data field.
    /// </summary>
    public sealed class AIDataField : CoreDataObjectContainerDataSourceBased<Schema.zoneocrdatafield>, IAIDataField
    {
        /// <summary>
        /// Always returns a new list, so callers may change it without touching the cached batch
        /// list. An unknown document ID gives an empty list.
        /// </summary>
        public static AIDataFieldList GetDataFieldsByDocumentID(Session session, long documentId)
        {
            AIDataFieldList dataFields = new AIDataFieldList();

            Document document = Document.FromID(session, documentId);

            if (document != null)
            {
                // Fields are loaded and cached per batch, and a document's fields are then picked
                // out of its batch. Later documents in the same batch reuse the cached list.
                AIDataFieldList dataFieldsForBatch = GetDataFieldsByBatchID(session, document.BatchID);
                dataFields.AddRange(dataFieldsForBatch.FindAll(x => x.DocumentID == documentId));
            }

            return dataFields;
        }

        private static AIDataFieldList GetDataFieldsByBatchID(Session session, long batchId)
        {
            // Set only when this call loaded from the database, so a list that came from the cache
            // is never added a second time.
            bool isNewCacheItem = false;
			// Starts empty so that a missing cache entry and a missing batch key lead to the same
			// reload path.
			AIDataFieldList dataFields = new AIDataFieldList();
            // The cache entry maps batch ID to that batch's fields. Any other type stored under
            // this key reads as null and starts a new dictionary.
            Dictionary<long, AIDataFieldList> cacheItem = session.Cache.GetItem(CacheKey.AIDataFields) as Dictionary<long, AIDataFieldList>;

            if (cacheItem != null)
            {
                dataFields = cacheItem.ContainsKey(batchId) ? cacheItem[batchId] : dataFields;
            }

            // A cached empty list also triggers a reload. Because empty results are never stored
            // below, a batch with no fields queries the database on every call.
            if (dataFields.Count == 0)
            {
                Data.DataCaptureDataAccess captureDataAccess = new Data.DataCaptureDataAccess(session.DataSourceName);
                dataFields = captureDataAccess.GetAIDataFieldsByBatchID(batchId);
                isNewCacheItem = true;
            }

            // Only non-empty results are cached, so a batch whose fields appear later is still
            // picked up.
            if (isNewCacheItem && dataFields.Count > 0)
            {
                // Instantiate the new cacheItem to use if it was null
                if (cacheItem == null)
                {
                    cacheItem = new Dictionary<long, AIDataFieldList>();
                }

                // The load happens only when the key is missing or holds an empty list, and an
                // empty list is never stored, so this key is new here unless another caller added
                // it after the lookup above.
                cacheItem.Add(batchId, dataFields);
                // The whole dictionary is stored again, so the cache holds the batch just added.
                session.Cache.AddItem(CacheKey.AIDataFields, cacheItem, true);
            }

            return dataFields;
        }

        /// <summary>
        /// The document ID of the document to which the data field applies.
        /// </summary>
        public long DocumentID
        {
            get { return this.dataObject.itemnum; }
            set { this.dataObject.itemnum = value; }
        }

        /// <summary>
        /// The page number on which the data field was found.
        /// </summary>
        public long FieldPageID
        {
            get { return this.dataObject.itempagenum; }
            set { this.dataObject.itempagenum = value; }
        }
        
        /// <summary>
        /// The keyword type ID of the data field.
        /// </summary>
        public long KeywordTypeID
        {
            get { return this.dataObject.keytypenum; }
            set { this.dataObject.keytypenum = value; }
        }
        
        /// <summary>
        /// The form field ID of the data field.
        /// </summary>
        public long FormFieldID
        {
            get { return this.dataObject.zoneformfieldnum; }
            set { this.dataObject.zoneformfieldnum = value; }
        }
        
        /// <summary>
        /// The text that was read for the field.
        /// </summary>
        public string OCRReadValue
        {
            get { return this.dataObject.ocrreadvalue; }
            set { this.dataObject.ocrreadvalue = value; }
        }
        
        /// <summary>
        /// The confidence of the OCR read value.
        /// </summary>
        // [DB Constraint] smallint
        public long Confidence
        {
            // The column is a smallint, so values outside its range fail when saved even though
            // the property is a long.
            get { return this.dataObject.confidence1; }
            set { this.dataObject.confidence1 = value; }
        }
        
        /// <summary>
        /// The sequence number of the data field.
        /// </summary>
        // [DB Constraint] smallint
        public long SequenceID
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }
        
        /// <summary>
        /// The user ID of the user to review the data field.
        /// </summary>
        // [DB Constraint] smallint
        public long UserID
        {
            get { return this.dataObject.usernum; }
            set { this.dataObject.usernum = value; }
        }
        
        /// <summary>
        /// The time at which the user reviewed the data field.
        /// </summary>
        public DateTime ReviewTime
        {
            get { return this.dataObject.reviewtime; }
            set { this.dataObject.reviewtime = value; }
        }
        
        /// <summary>
        /// The group ID of the data field.
        /// </summary>
        public long GroupID
        {
            get { return this.dataObject.groupid; }
            set { this.dataObject.groupid = value; }
        }
        
        /// <summary>
        /// The globally unique identifier (GUID) for the data field.
        /// </summary>
        public string GUID
        {
            get { return this.dataObject.aggregateguid; }
            set { this.dataObject.aggregateguid = value; }
        }
        
        /// <summary>
        /// The batch ID for the batch to which the data field belongs.
        /// </summary>
        public long BatchID
        {
            get { return this.dataObject.batchnum; }
            set { this.dataObject.batchnum = value; }
        }
        
        /// <summary>
        /// A boolean value that is true if the user modified the OCR value.
        /// </summary>
        public bool UserModified
        {
            // A stored 0 reads as false and any other value as true. Writing stores 1 or 0.
            get { return Convert.ToBoolean(this.dataObject.usermodified); }
            set { this.dataObject.usermodified = Convert.ToInt64(value); }
        }
        
        /// <summary>
        /// The value that was modified by the user.
        /// </summary>
        public string UpdatedValue
        {
            get { return this.dataObject.updatedvalue; }
            set { this.dataObject.updatedvalue = value; }
        }
        
        /// <summary>
        /// The left coordinate of the field value on the page as measured from the left side of the page.
        /// </summary>
        public long FieldValueLeft
        {
            get { return this.dataObject.zoneleft; }
            set { this.dataObject.zoneleft = value; }
        }
        
        /// <summary>
        /// The top coordinate of the field value on the page as measured from the top of the page.
        /// </summary>
        public long FieldValueTop
        {
            get { return this.dataObject.zonetop; }
            set { this.dataObject.zonetop = value; }
        }
        
        /// <summary>
        /// The right coordinate of the field value on the page.
        /// </summary>
        public long FieldValueRight
        {
            get { return this.dataObject.zoneright; }
            set { this.dataObject.zoneright = value; }
        }

        /// <summary>
        /// Same page coordinates as the left, top and right values above.
        /// </summary>
        public long FieldValueBottom
        {
            get { return this.dataObject.zonebottom; }
            set { this.dataObject.zonebottom = value; }
        }

        public long SubFieldSequenceID
        {
            get { return this.dataObject.zonesubfieldseq; }
            set { this.dataObject.zonesubfieldseq = value; }
        }

        /// <summary>
        /// Raw keyword link values. They are passed through unchanged.
        /// </summary>
        public long KeywordValueLink1
        {
            get { return this.dataObject.keywordlink1; }
            set { this.dataObject.keywordlink1 = value; }
        }

        public long KeywordValueLink2
        {
            get { return this.dataObject.keywordlink2; }
            set { this.dataObject.keywordlink2 = value; }
        }

        /// <summary>
        /// Read from the aggregate parent column. It sits beside the GUID, which comes from the
        /// aggregate GUID column.
        /// </summary>
        public string ParentNodeName
        {
            get { return this.dataObject.aggregateparent; }
            set { this.dataObject.aggregateparent = value; }
        }

        public long DisplayColor
        {
            get { return this.dataObject.displaycolor; }
            set { this.dataObject.displaycolor = value; }
        }

        public long SuspectColor
        {
            get { return this.dataObject.suspectcolor; }
            set { this.dataObject.suspectcolor = value; }
        }
    }
} //Meldanix.Core
