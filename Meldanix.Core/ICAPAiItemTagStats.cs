/*
 * Wraps one aiitemtypestats row and exposes each column as a read-write property over the base
 * class's dataObject. A static loader pairs with loadDatasource, which fetches the full list for a
 * datasource in one call through DataCaptureDataAccess. The setters write straight into the row
 * object, and nothing in this class saves it.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// The properties of a single item's quickdoc learned information.
	/// </summary>
	public sealed class ICAPAiItemTagStats : CoreDataObjectContainerDataSourceBased<Schema.aiitemtypestats>
	{
        /// <summary>
        /// Holds loadDatasource as the delegate that builds the list for a given datasource name.
        /// The sibling types hand loaders like this to CoreUtility.GetDatasourceCollection along
        /// with a cache key.
        /// </summary>
        private static DatasourceLoader<ICAPAiItemTagStatsList> _datasourceLoader = new DatasourceLoader<ICAPAiItemTagStatsList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static ICAPAiItemTagStatsList loadDatasource(string datasourceName)
        {
            // A new access object is made on each call, bound to the datasource name passed in, so
            // each datasource reads its own rows.
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllICAPAiItemTagStats();
        }

        #endregion
		public long ItemTypeNum
		{
			get { return dataObject.itemtypenum; }
			set { this.dataObject.itemtypenum = value; }
		}
		public long DocCount
		{
			get { return dataObject.doccount; }
			set { this.dataObject.doccount = value; }
		}
		public long TagCount
		{
			get { return dataObject.tagcount; }
			set { this.dataObject.tagcount = value; }
		}
		public long AiProbability
		{
			get { return dataObject.aiprobability;}
			set { this.dataObject.aiprobability = value;}
		}
		public long KeyTypeNum
		{
			get { return dataObject.keytypenum;}
			set { this.dataObject.keytypenum = value;}
		}
		public long AiLayoutNum
		{
			get { return dataObject.ailayoutnum; }
			set { this.dataObject.ailayoutnum = value; }
		}
		public long LanguageType
		{
			get { return dataObject.languagetype; }
			set { this.dataObject.languagetype = value; }
		}
		/// <summary>
		/// The value is stored and returned as a raw string, and this class does no parsing or
		/// checking of it.
		/// </summary>
		public string LearnedTagData
		{
			get { return dataObject.learnedtagdata; }
			set { this.dataObject.learnedtagdata = value; }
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
