namespace Meldanix.Core
{
    using System;
	
    using Meldanix.Common;
    using FenteLor;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Contains the information for a template cross reference.
    /// </summary>
    public class CrossReferenceTemplateInfo : DataObjectContainer<ittemplxref>
    {
        private readonly string _dateFormat;
        /// <summary>
        /// A single static loader delegate is shared by every load.
        /// </summary>
        private static DatasourceLoader<CrossReferenceTemplateInfoList> crossReferenceTemplateInfoLoader =
            new DatasourceLoader<CrossReferenceTemplateInfoList>(loadCrossReferenceTemplateInfo);

        /// <summary>
        /// Loads the list CrossReferenceTemplateInfo.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource to load from.</param>
        /// <returns>The <see cref="CrossReferenceTemplateInfoList" /> loaded.</returns>
        public static CrossReferenceTemplateInfoList GetCrossReferenceTemplateInfo(string datasourceName)
        {
            // Cached per datasource under CacheKey.CrossReferenceTemplateInfoList.
            return CoreUtility.GetDatasourceCollection<CrossReferenceTemplateInfoList>(datasourceName, crossReferenceTemplateInfoLoader, CacheKey.CrossReferenceTemplateInfoList);
        }

        /// <summary>
        /// Loads the list CrossReferenceTemplateInfo.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource to load from.</param>
        /// <returns>The <see cref="CrossReferenceTemplateInfoList" /> loaded.</returns>
        private static CrossReferenceTemplateInfoList loadCrossReferenceTemplateInfo(string datasourceName)
        {
            ICrossReferenceDataAccess dataAccess = CrossReferenceDataAccessRegistry.Instance.GetService().Create(datasourceName);
            return dataAccess.GetCrossReferenceTemplateInfoList();
        }

        /// <summary>
        /// The date format is worked out once here from the keyword type record, so both arguments
        /// must be non-null.
        /// </summary>
        public CrossReferenceTemplateInfo(ittemplxref templateCRInfo, itxrefkeytype itxKeyType)
        {
            this.dataObject = templateCRInfo;
            // The date format comes from itxKeyType, not from the template record.
            _dateFormat = DateTimeFormatUtility.GetDateFormatStringFromMask(
                (ParseFieldDateFormat)itxKeyType.dateformat, itxKeyType.dateseparator);
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="CrossReferenceTemplateInfo"/> class from being created.        
        /// </summary>
        [Obsolete("Do No Use", true)]
        public CrossReferenceTemplateInfo()
            : base()
        {
        }

        internal string DateFormat
        {
            get { return _dateFormat; }
        }
        /// <summary>
        /// This is the id of the source document type
        /// </summary>
        internal Int64 SourceDocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        /// <summary>
        /// This is the id of the target document type
        /// </summary>
        internal Int64 TargetDocumentTypeID
        {
            get {return dataObject.xrefitemtypenum;}
        }
        
        /// <summary>
        /// ID number of the keyword containing the cross-reference
        /// </summary>
        internal Int64 KeywordTypeID
        {
            get { return dataObject.keytypenum;  }
        }

        /// <summary>
        /// Line number within the multi-column keyword containing the cross-reference
        /// </summary>
        internal Int64 LineNumber
        {
            get { return dataObject.line;  }
        }

        /// <summary>
        /// Column number within the multi-column keyword containing the cross-reference
        /// </summary>
        internal Int64 ColumnNumber
        {
            get { return dataObject.columnnum;  }
        }

        /// <summary>
        /// Height of the table cell containing the cross-reference
        /// </summary>
        internal Int64 Height
        {
            get { return dataObject.height;  }
        }

        /// <summary>
        /// Width of the table cell containing the cross-reference
        /// </summary>
        internal Int64 Width
        {
            get { return dataObject.width;  }
        }

        internal Int64 IdentificationType
        {
            get { return dataObject.idkeyflag; }
        }

        internal String IdentificationString
        {
            get { return dataObject.idstr; }
        }
    }
}
