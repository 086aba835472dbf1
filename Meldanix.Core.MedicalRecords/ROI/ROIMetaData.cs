using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using System.CodeDom;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.ROI.Data;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class Description
    /// </summary>
    public class ROIMetaData : CoreDataObjectContainerDataSourceBased<roimetadata>, IDataIndexedById
    {
        /// <summary>
        /// A single loader shared by all data sources; the data source name is passed in on each
        /// load.
        /// </summary>
        private static DatasourceLoader<ROIMetaDataList> _roiMetaDataLoader =
            new DatasourceLoader<ROIMetaDataList>(ROIMetaDataLoader);

        public string DisplayName
        {
            get { return dataObject.displayname; }
        }

        /// <summary>
        /// Keyword type ID on the ROI request which stores the specified metadata.
        /// </summary>
        public long FieldID
        {
            get { return dataObject.fieldnum; }
        }

        /// <summary>
        /// Keyword type ID on the chart (or parent) document which stores the specified metadata.
        /// </summary>
        public long ChartFieldID
        {
            get { return dataObject.chartfieldnum; }
        }

        /// <summary>
        /// Communication flags for the metadata fields.
        /// </summary>
        protected virtual long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary> Metadata type. </summary>
        public ROIMetaDataType Type
        {
            // The metadata type is cast from fieldnum, the same value that FieldID and ID return,
            // so the type and the keyword type ID are always equal.
            get { return (ROIMetaDataType)dataObject.fieldnum; }
        }

        /// <summary>
        /// ID for the record.
        /// </summary>
        public long ID { get { return FieldID; } }

        /// <summary>
        /// Retrieve metadata fields.
        /// </summary>
        /// <param name="datasource"></param>
        /// <returns></returns>
        public static ROIMetaDataList GetROIMetaData(string datasource)
        {
            // Cached under CacheKey.ROIMetaDataAll for each data source; the loader below runs
            // only on a cache miss.
            return CoreUtility.GetDatasourceCollection(datasource, _roiMetaDataLoader, CacheKey.ROIMetaDataAll);
        }

        private static ROIMetaDataList ROIMetaDataLoader(string datasourceName)
        {
            var da = new ROIMetaDataDataAccess(datasourceName);
            return da.GetROIMetaData();
        }
    }
}
