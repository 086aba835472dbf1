using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the properties of a single AI form identification field.
    /// </summary>
    public sealed class AIFormIdentificationField : CoreDataObjectContainerDataSourceBased<Schema.zoneformident>, IDataIndexedById
    {
        /// <summary>
        /// All identification fields of a data source are loaded once into one cached list. The
        /// form filter below works on that list.
        /// </summary>
        private static DatasourceLoader<AIFormIdentificationFieldList> _datasourceLoader = new DatasourceLoader<AIFormIdentificationFieldList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIFormIdentificationFieldList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllAIFormIdentificationFields();
        }

        public static AIFormIdentificationFieldList GetFormIdentificationFields(string datasourceName)
        {
            // Returns the shared cached list itself. Changes made to it are seen by every caller.
            return CoreUtility.GetDatasourceCollection<AIFormIdentificationFieldList>(datasourceName, _datasourceLoader, CacheKey.AIFormIdentificationFields);
        }

        public static AIFormIdentificationFieldList GetFormIdentificationFieldsByFormID(string datasourceName, long formId)
        {
            // Reads the same cache key as GetFormIdentificationFields, so both methods share one
            // load.
            AIFormIdentificationFieldList allFormIdentificationFields = CoreUtility.GetDatasourceCollection<AIFormIdentificationFieldList>(datasourceName, _datasourceLoader, CacheKey.AIFormIdentificationFields);

            // The filtered copy is separate from the cache. A form with no identification fields
            // gives an empty list.
            AIFormIdentificationFieldList formIdentificationFields = new AIFormIdentificationFieldList();
            formIdentificationFields.AddRange(allFormIdentificationFields.FindAll(x => x.FormID == formId));

            return formIdentificationFields;
        }

        #endregion

        /// <summary>
        /// The ID of the form identification field.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.zoneformidentnum; }
            set { this.dataObject.zoneformidentnum = value; }
        }
        
        /// <summary>
        /// The ID of the form.
        /// </summary>
        public long FormID
        {
            get { return this.dataObject.zoneocrformnum; }
            set { this.dataObject.zoneocrformnum = value; }
        }
        
        /// <summary>
        /// The sequence number of the field.
        /// </summary>
        // [DB Constraint] smallint
        public long SequenceID
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }
        
        /// <summary>
        /// The left coordinate of the field location on the page as measured from the left edge of the page.
        /// </summary>
        public long FieldLeft
        {
            get { return this.dataObject.zoneleft; }
            set { this.dataObject.zoneleft = value; }
        }
        
        /// <summary>
        /// The top coordinate of the location of the field on the page as measured from the top edge of the page.
        /// </summary>
        public long FieldTop
        {
            get { return this.dataObject.zonetop; }
            set { this.dataObject.zonetop = value; }
        }
        
        /// <summary>
        /// The right coordinate of the field location.
        /// </summary>
        public long FieldRight
        {
            get { return this.dataObject.zoneright; }
            set { this.dataObject.zoneright = value; }
        }
        
        /// <summary>
        /// The bottom coordinate of the field location.
        /// </summary>
        public long FieldBottom
        {
            get { return this.dataObject.zonebottom; }
            set { this.dataObject.zonebottom = value; }
        }
        
        /// <summary>
        /// The text for this form identification.
        /// </summary>
        public string FieldValue
        {
            // The expected text used to identify the form. Its position is compared with MatchLeft
            // and MatchTop.
            get { return this.dataObject.zonevalue; }
            set { this.dataObject.zonevalue = value; }
        }
        
        /// <summary>
        /// The left coordinate of the matched text.
        /// </summary>
        public long MatchLeft
        {
            // The expected position of the matched text. It is checked within MatchTolerance
            // pixels.
            get { return this.dataObject.matchleft; }
            set { this.dataObject.matchleft = value; }
        }
        
        /// <summary>
        /// The top coordinate of the matched text.
        /// </summary>
        public long MatchTop
        {
            get { return this.dataObject.matchtop; }
            set { this.dataObject.matchtop = value; }
        }
        
        /// <summary>
        /// The tolerance in pixels for a successful match.  NULL OR 0 means an exact match.
        /// </summary>
        // [DB Constraint] smallint
        public long MatchTolerance
        {
            // Null or 0 means an exact position match is required. The column is a smallint, so
            // larger tolerances cannot be stored.
            get { return this.dataObject.matchtolerance; }
            set { this.dataObject.matchtolerance = value; }
        }
        
        /// <summary>
        /// The virtual basic script ID.
        /// </summary>
        // [DB Constraint] smallint
        public long VBScriptID
        {
            get { return this.dataObject.vbscriptnum; }
            set { this.dataObject.vbscriptnum = value; }
        }
        
        /// <summary>
        /// The name of the field group or null if not assigned to a group.
        /// </summary>
        public string FieldGroupName
        {
            // Null means the field is in no group.
            get { return this.dataObject.zonegroupname; }
            set { this.dataObject.zonegroupname = value; }
        }
    }
} //Meldanix.Core
