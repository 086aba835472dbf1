using System;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// The properties of a single AI quick form field.
    /// </summary>
    public sealed class AIQuickFormField : CoreDataObjectContainerDataSourceBased<Schema.zoneocrquickformfields>
    {
        /// <summary>
        /// The loader is set up here, but this class offers no public getter that uses it.
        /// </summary>
        private static DatasourceLoader<AIQuickFormFieldList> _datasourceLoader = new DatasourceLoader<AIQuickFormFieldList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIQuickFormFieldList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllAIQuickFormFieldData();
        }

        #endregion
    	
    	
        /// <summary>
        /// The scan queue ID to which the form field applies.
        /// </summary>
        public long ScanQueueID
        {
            get { return this.dataObject.queuenum; }
            set { this.dataObject.queuenum = value; }
        }
        
        /// <summary>
        /// The document type ID for the document type to which the form field applies
        /// </summary>
        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }
        
        /// <summary>
        /// The keyword type ID to which the form field applies
        /// </summary>
        public long KeywordTypeID
        {
            get { return this.dataObject.keytypenum; }
            set { this.dataObject.keytypenum = value; }
        }
        
        /// <summary>
        /// The ID of the scan region to verify a keyword value
        /// </summary>
        public long VerificationRegExID
        {
            // Despite the RegEx in its name, this holds an ID from the zone regex column, not a
            // pattern.
            get { return this.dataObject.zoneregexnum; }
            set { this.dataObject.zoneregexnum = value; }
        }
        
        public bool FloatingValue
        {
            // A stored 0 reads as false and any other value as true. Writing stores 1 or 0.
            get { return Convert.ToBoolean(this.dataObject.floatingvalue); }
            set { this.dataObject.floatingvalue = Convert.ToInt64(value); }
        }
        
        /// <summary>
        /// The globally unique identifier for this data.
        /// </summary>
        public string GUID
        {
            get { return this.dataObject.aggregateguid; }
            set { this.dataObject.aggregateguid = value; }
        }
    }
} //Meldanix.Core
