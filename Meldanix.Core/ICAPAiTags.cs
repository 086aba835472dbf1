using System;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// The properties of a single ai field tag.
	/// </summary>
	public sealed class ICAPAiTags : CoreDataObjectContainerDataSourceBased<Schema.aitags>
	{
        /// <summary>
        /// Field tags for all document types of the data source are loaded together through this
        /// loader.
        /// </summary>
        private static DatasourceLoader<ICAPAiTagsList> _datasourceLoader = new DatasourceLoader<ICAPAiTagsList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static ICAPAiTagsList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllICAPAiTags();
        }

        #endregion
		/// <summary>
		/// The ID of the document type to which the data field applies.
		/// </summary>
		public long DocumentNumber
		{
			get { return dataObject.itemtypenum; }
			set { this.dataObject.itemtypenum = value; }
		}
		
		/// <summary>
		/// The keyword type number of the keyword type .
		/// </summary>
        public long KeywordNumber
		{
			get { return dataObject.keytypenum; }
			set { this.dataObject.keytypenum = value; }
		}
		
		/// <summary>
		/// The keywords value.
		/// </summary>
		public string TagText
		{
			// Maps to the column named texttag, which is a different column from the tagtext used
			// by ICAPAiItemTags.
			get { return dataObject.texttag; }
			set { this.dataObject.texttag = value; }
		}
		
		/// <summary>
		/// The tag confidence number.
		/// </summary>
		public long TagConfidence
		{
			get { return dataObject.tagconfidence; }
			set { this.dataObject.tagconfidence = value; }
		}
		
		/// <summary>
		/// The keyword type data type.
		/// </summary>
		public long KeywordDataType
		{
			get { return dataObject.keyworddatatype; }
			set { this.dataObject.keyworddatatype = value; }
		}
		
		public long LanguageType
		{
			get { return dataObject.languagetype; }
			set { this.dataObject.languagetype = value; }
		}
		
		/// <summary>
		/// The ignore tag value
		/// </summary>
		public long IgnoreTag
		{
			// Stored as a number rather than a bool. The value is returned without any conversion.
			get { return dataObject.ignoretag; }
			set { this.dataObject.ignoretag = value; }
		}
		
		public string GUID
		{
			get { return this.dataObject.aggregateguid; }
			set { this.dataObject.aggregateguid = value; }
		}
		/// <summary>
		/// Version 6.5 Field used to potentially have support for saving multiple tags under the same keytype number
		/// </summary>
		public long CaptureTypeNum
		{
			// Also part of a tag's key, so several tags can share one keyword type number and
			// differ only in this value.
			get { return dataObject.capturetypenum; }
			set { this.dataObject.capturetypenum = value; }
		}
	}
} //Meldanix.Core
