using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// The properties of a single AI quick form.
    /// </summary>
    public sealed class AIQuickForm : CoreDataObjectContainerDataSourceBased<Schema.zoneocrquickforms>
    {
        /// <summary>
        /// Quick form settings for all scan queues are loaded once per data source and cached under
        /// AIQuickForms.
        /// </summary>
        private static DatasourceLoader<AIQuickFormList> _datasourceLoader = new DatasourceLoader<AIQuickFormList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIQuickFormList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllAIQuickFormData();
        }

        public static AIQuickFormList GetQuickFormData(string datasourceName)
        {
            // Returns the shared cached list, so changes to it are seen by every caller.
            return CoreUtility.GetDatasourceCollection<AIQuickFormList>(datasourceName, _datasourceLoader, CacheKey.AIQuickForms);
        }

        public static AIQuickFormList GetQuickFormDataListByScanQueueID(string datasourceName, long scanQueueId)
        {
            AIQuickFormList quickFormDataList = new AIQuickFormList();
            // Copies the matching entries into a new list. An unknown queue gives an empty list.
            quickFormDataList.AddRange(GetQuickFormData(datasourceName).FindAll(x => x.ScanQueueID == scanQueueId));
            return quickFormDataList;
        }

        public static AIQuickForm GetQuickFormDataByScanQandDocTypeID(string datasourceName, long scanQueueId, long documentTypeId)
        {
            AIQuickFormList quickFormDataList = GetQuickFormDataListByScanQueueID(datasourceName, scanQueueId);
            // Returns the first match, or null if the queue has no setting for this document type.
            // If there are duplicates, only the first one is used.
            return quickFormDataList.Find(x => x.DocumentTypeID == documentTypeId);
        }

        #endregion
    	
    	
        /// <summary>
        /// The scan queue ID to which the quick form applies.
        /// </summary>
        public long ScanQueueID
        {
            get { return this.dataObject.queuenum; }
            set { this.dataObject.queuenum = value; }
        }
        
        /// <summary>
        /// The document type ID to which the quick form applies
        /// </summary>
        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }
        
        /// <summary>
        /// The template to use for the Form AutoName feature.
        /// </summary>
        public string FormAutoNameString
        {
            get { return this.dataObject.formautoname; }
            set { this.dataObject.formautoname = value; }
        }
        
        /// <summary>
        /// The determining factor for form review.
        /// </summary>
        // [DB Constraint] smallint
        public long FormReviewStatus
        {
            // The column is a smallint, so values outside its range fail on save.
            get { return this.dataObject.formreviewstatus; }
            set { this.dataObject.formreviewstatus = value; }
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
