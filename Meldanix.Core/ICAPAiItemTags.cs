/*
 * Wraps one aiitemtypetags row, with read-write properties that pass straight through to the
 * matching columns of the base class's dataObject. A static loader keyed by datasource name
 * fetches every such row at once through DataCaptureDataAccess.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// The properties of a single item's quickdoc learned information.
	/// </summary>
	public sealed class ICAPAiItemTags : CoreDataObjectContainerDataSourceBased<Schema.aiitemtypetags>
	{
        /// <summary>
        /// Holds loadDatasource as the delegate that builds the list for a datasource name.
        /// </summary>
        private static DatasourceLoader<ICAPAiItemTagsList> _datasourceLoader = new DatasourceLoader<ICAPAiItemTagsList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static ICAPAiItemTagsList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllICAPAiItemTags();
        }

        #endregion
		public string TagText
		{
			get { return dataObject.tagtext; }
			set { this.dataObject.tagtext = value; }
		}
		public long ItemTypeNum
		{
			get { return dataObject.itemtypenum; }
			set { this.dataObject.itemtypenum = value; }
		}
		public long LanguageType
		{
			get { return dataObject.languagetype; }
			set { this.dataObject.languagetype = value; }
		}
		/// <summary>
		/// This is a plain pass-through with no range check, so any long, including zero or a
		/// negative value, is stored as given.
		/// </summary>
		public long TagWeight
		{
			get { return dataObject.tagweight; }
			set { this.dataObject.tagweight = value; }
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
