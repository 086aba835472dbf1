/*
 * Wraps one aitagstats record and exposes its columns as typed properties. A private static loader
 * fetches every such record for a data source through DataCaptureDataAccess.GetAllICAPAiTagStats.
 */
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class ICAPAiTagStats : CoreDataObjectContainerDataSourceBased<aitagstats>
	{
		#region Initializer

		public ICAPAiTagStats(){}

		#endregion

		#region Meldanix Specific

		/// <summary>
		/// A private static field, built once from loadDatasource and shared by all instances.
		/// </summary>
		private static DatasourceLoader<ICAPAiTagStatsList> _datasourceLoader = 
			new DatasourceLoader<ICAPAiTagStatsList>(loadDatasource);

		private static ICAPAiTagStatsList loadDatasource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllICAPAiTagStats();
		}

		#endregion

		#region Public Properties

		public long DocumentNumber
		{
			// DocumentNumber reads the item type column, not an item number, so it holds a
			// document type id.
			get{return base.dataObject.itemtypenum;}
			set{base.dataObject.itemtypenum = value;}
		}

		public long KeywordNumber
		{
			get{return base.dataObject.keytypenum;}
			set{base.dataObject.keytypenum = value;}
		}

		public string KeywordTextTag
		{
			get{return base.dataObject.keywordtexttag;}
			set{base.dataObject.keywordtexttag = value;}
		}

		/// <summary>
		/// IgnoreTag and Rating are raw numeric columns, with no range or meaning enforced here.
		/// </summary>
		public long IgnoreTag
		{
			get{return base.dataObject.ignoretag;}
			set{base.dataObject.ignoretag = value;}
		}

		public long Rating
		{
			get{return base.dataObject.rating;}
			set{base.dataObject.rating = value;}
		}

		public long KeywordDataType
		{
			get{return base.dataObject.keyworddatatype;}
			set{base.dataObject.keyworddatatype = value;}
		}

		public long LanguageType
		{
			get{return base.dataObject.languagetype;}
			set{base.dataObject.languagetype = value;}
		}

		public long AiLayoutNum
		{
			get{return base.dataObject.ailayoutnum;}
			set{base.dataObject.ailayoutnum = value;}
		}

		/// <summary>
		/// Passed through as stored text, with no parsing or format check here.
		/// </summary>
		public string LearnedTagData
		{
			get{return base.dataObject.learnedtagdata;}
			set{base.dataObject.learnedtagdata = value;}
		}

		public string GUID
		{
			get{return base.dataObject.aggregateguid;}
			set{base.dataObject.aggregateguid = value;}
		}

		#endregion
	}
}
