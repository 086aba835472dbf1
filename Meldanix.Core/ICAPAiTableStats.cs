/*
 * Wraps one aitablestats row, with read-write properties mapped onto the columns of the base
 * class's dataObject. A static loader reads all rows for a datasource through
 * DataCaptureDataAccess.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// The properties of a single item's quickdoc learned information.
	/// </summary>
	public sealed class ICAPAiTableStats : CoreDataObjectContainerDataSourceBased<Schema.aitablestats>
	{
        private static DatasourceLoader<ICAPAiTableStatsList> _datasourceLoader = new DatasourceLoader<ICAPAiTableStatsList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        /// <summary>
        /// Returns the list exactly as GetAllICAPAiTableStats produces it, with no filtering by
        /// ItemTypeNum or AiLayoutNum.
        /// </summary>
        private static ICAPAiTableStatsList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllICAPAiTableStats();
        }

        #endregion
		public long ItemTypeNum
		{
			get { return dataObject.itemtypenum; }
			set { this.dataObject.itemtypenum = value; }
		}
		public long AiLayoutNum
		{
			get { return dataObject.ailayoutnum; }
			set { this.dataObject.ailayoutnum = value; }
		}
		/// <summary>
		/// The value is kept as a raw string, and no parsing or checking happens here.
		/// </summary>
		public string LearnedTagData
		{
			get { return dataObject.learnedtagdata; }
			set { this.dataObject.learnedtagdata = value; }
		}
		/// <summary>
		/// The Global Unique Identifier for this record.
		/// </summary>
		public string GUID
		{
			// Maps to the same aggregateguid column that the other AI types use for their GUID
			// property.
			get { return this.dataObject.aggregateguid; }
			set { this.dataObject.aggregateguid = value; }
		}
	}
} //Meldanix.Core
