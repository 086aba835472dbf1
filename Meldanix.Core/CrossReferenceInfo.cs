namespace Meldanix.Core
{
    using System;
    using Meldanix.Common.Core.Keywords;
	
    using Meldanix.Common;
    using Meldanix.Core.Text;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
	using FenteLor;

    /// <summary>
    /// Contains the information for a cross reference.
    /// </summary>
    public class CrossReferenceInfo : CoreDataObjectContainerDataSourceBased<itxrefkeytype>
    {
        /// <summary>
        /// Loads the CrossReferenceInfo list.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource to load from.</param>
        /// <returns>The <see cref="CrossReferenceInfoList" /> loaded.</returns>
        internal static CrossReferenceInfoList GetCrossReferenceInfo(string datasourceName)
        {
            // Results are cached per datasource under CacheKey.CrossReferenceInfoList, so the
            // loader runs only when the cache has no entry for this datasource.
            return CoreUtility.GetDatasourceCollection<CrossReferenceInfoList>(datasourceName, new DatasourceLoader<CrossReferenceInfoList>((dsn) => { return loadCrossReferenceInfo(dsn); }), CacheKey.CrossReferenceInfoList);
        }

        /// <summary>
        /// Loads the CrossReferenceInfo list.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource to load from.</param>
        /// <returns>The <see cref="CrossReferenceInfoList" /> loaded.</returns>
        private static CrossReferenceInfoList loadCrossReferenceInfo(string datasourceName)
        {
            // The data access object is created fresh for each load from the registered factory,
            // bound to the given datasource name.
            ICrossReferenceDataAccess dataAccess = CrossReferenceDataAccessRegistry.Instance.GetService().Create(datasourceName);
            return dataAccess.GetCrossReferenceInfo();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossReferenceInfo"/> class.
        /// </summary>
        public CrossReferenceInfo()
            : base()
        {
        }

        /// <summary>
        /// This is the source document type of the keyword cross-reference.
        /// </summary>
        internal Int64 SourceDocumentTypeID
        {
            get
            {
                // Looks the type up in the full datasource list with no session filtering, so a
                // type the current user cannot see still resolves here.
                DocumentTypeList docTypes = DocumentType.GetDocumentTypes(DataSourceName);
                return getDocumentTypeID(docTypes, this.dataObject.itemtypenum);
            }
        }

        /// <summary>
        /// Finds the ID of the document type.
        /// </summary>
        /// <param name="docTypes">The doc types.</param>
        /// <param name="docTypeID">The doc type ID.</param>
        /// <returns>The document type ID.</returns>
        private Int64 getDocumentTypeID(DocumentTypeList docTypes, Int64 docTypeID)
        {
            // A stored type number that no longer matches a loaded document type yields 0 rather
            // than throwing.
            DocumentType dt = docTypes.Find(docTypeID);
            if (dt != null)
            {
                return dt.ID;
            }

            // Callers must treat 0 as "no matching document type".
            return 0;
        }

        /// <summary>
        /// Finds ID of the target document type with given <see cref="Session"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The document type ID.</returns>
        internal Int64 GetTargetDocumentTypeID(Session session)
        {
            DocumentTypeList docTypes = null;
            // With query security overridden the whole datasource list is searched; otherwise only
            // the types the session can see, so a hidden target type yields 0.
            if (session.Security.IsDocumentQuerySecurityOverridden())
            {
                docTypes = DocumentType.GetDocumentTypes(session.DataSourceName);
            }
            else
            {
                docTypes = DocumentType.GetDocumentTypes(session);
            }
            
            return getDocumentTypeID(docTypes, this.TargetDocumentTypeID);
        }

        /// <summary>
        /// This is the target keyword type of the keyword cross-reference
        /// </summary>
        public KeywordType KeywordType
        {
            get
            {
                // Find runs against the cached datasource keyword type list, and its result for an
                // unknown KeywordTypeID depends on that list.
                return KeywordType.GetKeywordTypes(DataSourceName).Find(KeywordTypeID);
            }
        }
         
        /// <summary>
        /// The ID of the target keyword type to use for the cross-reference
        /// </summary>
        internal Int64 KeywordTypeID
        {
            get { return this.dataObject.keytypenum; }
        }
        
        /// <summary>
        /// This describes whether or not the user must double-click the image to start the cross-reference
        /// </summary>
        internal Boolean DoubleClickFlag
        {
            get 
            {
                // Only the stored value 1 counts as set; any other value, including 2, reads as
                // false.
                return this.dataObject.dblclkflag == 1;
            }
        }

        /// <summary>
        /// The left x-coordinate of the image location of the keyword
        /// </summary>
        internal Int64 ImageMapLeft
        {
            get
            {
                return this.dataObject.xrefleft;
            }
        }

        /// <summary>
        /// The right x-coordinate of the image location of the keyword
        /// </summary>
        internal Int64 ImageMapRight
        {
            get
            {
                return this.dataObject.xrefright;
            }
        }

        /// <summary>
        /// The top y-coordinate of the image location of the keyword
        /// </summary>
        internal Int64 ImageMapTop
        {
            get
            {
                return this.dataObject.xreftop;
            }
        }

        /// <summary>
        /// The bottom y-coordinate of the image location of the keyword
        /// </summary>
        internal Int64 ImageMapBottom
        {
            get
            {
                return this.dataObject.xrefbottom;
            }
        }

        /// <summary>
        /// Possible options to use when cross-referencing
        /// </summary>
        internal Int64 Options
        {
            get
            {
                return this.dataObject.xreftypeflag;
            }
        }

        /// <summary>
        /// Characters to be stripped from the keyword before cross-referencing
        /// </summary>
        internal String StripCharacters
        {
            get
            {
                return this.dataObject.stripp;
            }
        }

        /// <summary>
        /// This sets the amount of characters to strip from the front of the keyword
        /// </summary>
        internal Int64 FrontStripCount
        {
            get
            {
                // A null or empty strip value gives 0 instead of letting Convert.ToInt64 throw on
                // an empty string.
                if (String.IsNullOrEmpty(this.dataObject.stripp))
                {
                    return 0;
                }

                // Reads the same field as StripCharacters and BackStripCount, so a non-numeric
                // value throws FormatException here; for example "3" gives 3.
                return Convert.ToInt64(dataObject.stripp);
            }
        }

        /// <summary>
        /// This sets the amount of characters to strip from the end of the keyword
        /// </summary>
        internal Int64 BackStripCount
        {
            get
            {
                if (String.IsNullOrEmpty(this.dataObject.stripp))
                {
                    return 0;
                }

                // Returns the same number as FrontStripCount because both read the same field.
                return Convert.ToInt64(this.dataObject.stripp);
            }
        }

        /// <summary>
        /// This describes whether or not character selections are allowed in the cross-reference
        /// </summary>
        internal Boolean AllowCharacter
        {
            get
            {
                // Both carries the value 0, so a stored 0 allows character and number selections
                // alike.
                return this.dataObject.allowed == Convert.ToInt64(CrossReferenceAllow.Char) || this.dataObject.allowed == Convert.ToInt64(CrossReferenceAllow.Both);
            }
        }

        /// <summary>
        /// This describes whether or not number selections are allowed in the cross-reference
        /// </summary>
        internal Boolean AllowNumber
        {
            get
            {
                return this.dataObject.allowed == Convert.ToInt64(CrossReferenceAllow.Number) || this.dataObject.allowed == Convert.ToInt64(CrossReferenceAllow.Both);
            }
        }

        /// <summary>
        /// This describes whether or not a text search is allowed in the cross-reference
        /// </summary>
        internal Boolean AllowTextSearch
        {
            get
            {
                // TextSearch is exclusive: Both does not turn on text search.
                return this.dataObject.allowed == Convert.ToInt64(CrossReferenceAllow.TextSearch);
            }
        }

        /// <summary>
        /// This describes whether or not single spaces can be part of the keyword selection
        /// </summary>
        internal Boolean SingleSpaceContinue
        {
            get
            {
                // As with DoubleClickFlag, only exactly 1 means true.
                return this.dataObject.onespace == 1;
            }
        }

        /// <summary>
        /// The type of date format to be used in the cross-reference
        /// </summary>
        internal string DateFormat
        {
            get
            {
                // Casts the stored number straight to the enum with no range check, so unknown
                // values are passed on to the formatter.
                var dateFormat = (ParseFieldDateFormat)dataObject.dateformat;
                return DateTimeFormatUtility.GetDateFormatStringFromMask(dateFormat, dataObject.dateseparator);
            }
        }

        /// <summary>
        /// The target document type id of the cross-reference
        /// </summary>
        private Int64 TargetDocumentTypeID
        {
            get { return this.dataObject.xrefitemtypenum; }
        }

        /// <summary>
        /// The values for the type of CrossReferenceAllow
        /// </summary>
        internal enum CrossReferenceAllow : long
        {
            /// <summary>
            /// The member order fixes the stored values Both=0, Number=1, Char=2, TextSearch=3, so
            /// reordering would change how stored data is read.
            /// </summary>
            Both,
            Number,
            Char,
            TextSearch
        }

        /// <summary>
        /// The values for the type of StripType
        /// </summary>
        internal enum StripType : long
        {
            /// <summary>
            /// The values start at 0 in declaration order and must keep that order to match stored
            /// numbers.
            /// </summary>
            xrefInfoNoStrip,
            xrefInfoStripChar,
            xrefInfoStripBegin,
            xrefInfoStripEnd,
            xrefInfoStripSpaces,
            BackCount,
            FrontCount,
            None,
            StripChars,
            StripWhiteSpace,
        }
    }
}
