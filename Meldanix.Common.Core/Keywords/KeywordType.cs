using System;
using System.Collections.Generic;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// One keyword type of a data source: a row of keytypetable. Lists of keyword types are loaded
    /// and cached per data source by <see cref="KeywordTypeDataAccess"/>.
    /// </summary>
    public class KeywordType : CoreDataObjectContainerDataSourceBased<keytypetable>, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized, IKeywordType
    {
        /// <summary>
        /// Mask bits of keytypeflags.
        /// </summary>
        [Flags]
        public enum MaskOptions : long
        {
            PerformsMasking = 1L,
            Store = 2L,
            FullFieldRequired = 8L
        }

        /// <summary>
        /// Option bits of keytypeflags.
        /// </summary>
        [Flags]
        internal enum OptionFlags : long
        {
            Hidden = 4096L,
            AutoDisplay = 8192L,
            Restrictions = 196608L,
            RestrictionsNone = 65536L,
            RestrictionsUnique = 131072L,
            RestrictionsMustExist = 196608L,
            DropDownDescendingSort = 1048576L,
            InformationOnly = 16777216L,
            KeyDataSet = 33554432L,
            DropDownList = 67108864L,
            NotForRetrieval = 134217728L,
            CustomKeyDataSetSort = 536870912L,
            ExternalDataSet = -2147483648L
        }

        public KeywordType()
        {
        }

        public KeywordType(keytypetable dataObject)
            : base(dataObject)
        {
        }

        public long ID
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        public string Name
        {
            get { return dataObject.keytype; }
            set { dataObject.keytype = value; }
        }

        public string NameLocalized
        {
            get { return Name; }
        }

        public string GetLocalizedName()
        {
            return NameLocalized;
        }

        public KeywordDataType DataType
        {
            get { return (KeywordDataType)dataObject.datatype; }
            set { dataObject.datatype = (long)value; }
        }

        public long DataLength
        {
            get { return dataObject.keytypelen; }
            set { dataObject.keytypelen = value; }
        }

        public long MaximumLength
        {
            get { return DataLength; }
        }

        public string Mask
        {
            get { return dataObject.keytypemask; }
            set { dataObject.keytypemask = value; }
        }

        public bool Masked
        {
            get { return !string.IsNullOrEmpty(Mask) && (RawKeyTypeFlags & (long)MaskOptions.PerformsMasking) != 0; }
        }

        public bool StoreMask
        {
            get { return (RawKeyTypeFlags & (long)MaskOptions.Store) != 0; }
        }

        public bool FullFieldRequired
        {
            get { return (RawKeyTypeFlags & (long)MaskOptions.FullFieldRequired) != 0; }
        }

        /// <summary>
        /// The static characters of the mask; the stored string keeps a space as \32.
        /// </summary>
        public string Static
        {
            get { return (dataObject.staticstring ?? string.Empty).Replace("\\32", " "); }
            set { dataObject.staticstring = value; }
        }

        public string MaskStatics
        {
            get { return Static; }
        }

        public MaskedString MaskedString
        {
            get
            {
                if (!Masked)
                {
                    return null;
                }
                var maskedString = new MaskedString();
                maskedString.SetMask(Mask, Static, default(MaskedString.Style), FullFieldRequired);
                return maskedString;
            }
        }

        public string SecurityMask
        {
            get { return dataObject.securitymask; }
            set { dataObject.securitymask = value; }
        }

        public bool IsSecurityMasked
        {
            get { return !string.IsNullOrEmpty(SecurityMask); }
        }

        public char SecurityMaskCharacter
        {
            get { return IsSecurityMasked ? SecurityMask[0] : '\0'; }
        }

        public long KeysetID
        {
            get { return dataObject.keywordsetnum; }
            set { dataObject.keywordsetnum = value; }
        }

        public long CurrencyFormatID
        {
            get { return dataObject.currencyformatnum; }
            set { dataObject.currencyformatnum = value; }
        }

        public ICurrencyFormat CurrencyFormat { get; set; }

        public long DistributionType
        {
            get { return dataObject.disttype; }
            set { dataObject.disttype = value; }
        }

        public long RawKeyTypeFlags
        {
            get { return dataObject.keytypeflags; }
            set { dataObject.keytypeflags = value; }
        }

        public long RawKeyTypeFlags2
        {
            get { return dataObject.keytypeflags2; }
            set { dataObject.keytypeflags2 = value; }
        }

        private bool HasOption(OptionFlags flag)
        {
            return (RawKeyTypeFlags & (long)flag) == (long)flag;
        }

        public bool Invisible
        {
            get { return HasOption(OptionFlags.Hidden); }
        }

        public bool AutoDisplay
        {
            get { return HasOption(OptionFlags.AutoDisplay); }
        }

        public bool InformationOnly
        {
            get { return HasOption(OptionFlags.InformationOnly); }
        }

        public bool UsesDataSet
        {
            get { return HasOption(OptionFlags.KeyDataSet); }
        }

        public bool DropDownList
        {
            get { return HasOption(OptionFlags.DropDownList); }
        }

        public bool DropDownDescending
        {
            get { return HasOption(OptionFlags.DropDownDescendingSort); }
        }

        public bool CustomDataSetSort
        {
            get { return HasOption(OptionFlags.CustomKeyDataSetSort); }
        }

        public bool NotForRetrieval
        {
            get { return HasOption(OptionFlags.NotForRetrieval); }
        }

        public bool ExternalDataSet
        {
            get { return HasOption(OptionFlags.ExternalDataSet); }
        }

        public bool MustBeUnique
        {
            get { return (RawKeyTypeFlags & (long)OptionFlags.Restrictions) == (long)OptionFlags.RestrictionsUnique; }
        }

        public bool MustExist
        {
            get { return (RawKeyTypeFlags & (long)OptionFlags.Restrictions) == (long)OptionFlags.RestrictionsMustExist; }
        }

        public bool CaseSensitive { get; set; }

        public bool IsSynonym { get; set; }

        public bool IsEncrypted { get; set; }

        public bool IsAutoIncrement { get; set; }

        public bool ProcessFileName { get; set; }

        public bool ForceLeftToRight { get; set; }

        /// <summary>Lists of the type's stored values show each value once.</summary>
        public bool DisplayDistinctOnly { get; set; }

        public bool SupportsCaseSensitiveSearching
        {
            get { return IsAlphanumericKind && CaseSensitive; }
        }

        public bool IsAlphanumericKind
        {
            get { return KeywordValueUtility.IsAlphaNumeric(DataType); }
        }

        public bool IsCurrencyKind
        {
            get { return DataType == KeywordDataType.Currency || DataType == KeywordDataType.SpecificCurrency; }
        }

        /// <summary>
        /// Synonym values of this keyword type, loaded once per data source.
        /// </summary>
        public Thesaurus SynonymLookup
        {
            get { return (Thesaurus)new KeywordTypeDataAccess(DataSourceName).GetKeywordTypeSynonyms(this); }
        }

        public static KeywordTypeList GetKeywordTypes(string dataSourceName)
        {
            return (KeywordTypeList)new KeywordTypeDataAccess(dataSourceName).GetKeywordTypesFromDataSource();
        }

        public static KeywordType FromID(string dataSourceName, long keywordTypeID)
        {
            return GetKeywordTypes(dataSourceName).Find(keywordTypeID);
        }

        public static SystemKeywordTypeDictionary GetSystemKeywordTypes(string dataSourceName)
        {
            return (SystemKeywordTypeDictionary)new KeywordTypeDataAccess(dataSourceName).GetSystemKeywordTypesFromDataSource();
        }

        public static KeywordType GetSystemKeywordType(string dataSourceName, SystemKeywordTypes type)
        {
            return (KeywordType)new KeywordTypeDataAccess(dataSourceName).GetSystemKeywordType(type);
        }

        public static Keyword CreateKeyword(ISession session, KeywordType keywordType)
        {
            return Keyword.CreateNewKeyword(session, keywordType);
        }

        /// <summary>
        /// A blank keyword of a keyword type the caller holds as its interface (the workflow
        /// core's keyword copies); a type of another implementation is read by its ID.
        /// </summary>
        public static Keyword CreateKeyword(ISession session, IKeywordType keywordType)
        {
            return CreateKeyword(session, keywordType as KeywordType ?? FromID(session.DataSourceName, keywordType.ID));
        }

        /// <summary>
        /// A blank keyword of the type for a stored keyword number in one locale.
        /// </summary>
        public static Keyword CreateKeyword(ISession session, KeywordType keywordType, long keywordNum, long localeID)
        {
            Keyword keyword = Keyword.CreateNewKeyword(session, keywordType);
            keyword.KeywordNum = keywordNum;
            keyword.LocaleID = localeID;
            return keyword;
        }

        /// <summary>
        /// A blank keyword of the keyword type with the given ID.
        /// </summary>
        public static Keyword CreateKeyword(ISession session, long keywordTypeID)
        {
            return CreateKeyword(session, FromID(session.DataSourceName, keywordTypeID));
        }

        public static Keyword CreateKeyword(ISession session, KeywordType keywordType, string value)
        {
            Keyword keyword = Keyword.CreateNewKeyword(session, keywordType);
            keyword.SetLocalizedString(value);
            return keyword;
        }

        /// <summary>
        /// A new, blank value of the keyword type.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, KeywordType keywordType)
        {
            if (keywordType == null)
            {
                throw new ArgumentNullException(nameof(keywordType));
            }
            // The value's CLR type is the one Keyword parses the data type into.
            switch (keywordType.DataType)
            {
                case KeywordDataType.LargeNumeric:
                case KeywordDataType.SmallNumeric:
                    return new KeywordValue<long>(keywordType);
                case KeywordDataType.Currency:
                case KeywordDataType.SpecificCurrency:
                    return new KeywordValue<decimal>(keywordType);
                case KeywordDataType.Float:
                    return new KeywordValue<double>(keywordType);
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    return new KeywordValue<DateTime>(keywordType);
                default:
                    return new KeywordValue<string>(keywordType);
            }
        }

        /// <summary>
        /// A blank value of the keyword type as a stored row gives it: the file type (or currency
        /// format) column of the row, none when null, and the synonym ID of a synonym keyword type,
        /// which becomes the value's keyword number when above zero.
        /// </summary>
        public static Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session, KeywordType keywordType, long? fileTypeID, long synonymID)
        {
            Keyword value = (Keyword)CreateKeywordValue(session, keywordType);
            if (synonymID > 0)
            {
                value.KeywordNum = synonymID;
            }
            return value;
        }

        /// <summary>
        /// A new, blank value of this keyword type.
        /// </summary>
        public Meldanix.Core.IKeywordValue CreateKeywordValue(ISession session)
        {
            return CreateKeywordValue(session, this);
        }

        public KeywordType Clone()
        {
            return (KeywordType)MemberwiseClone();
        }

        /// <summary>
        /// Keyword types of the data source that the document type holds.
        /// </summary>
        public static KeywordTypeList GetKeywordTypes(string dataSourceName, Meldanix.Core.DocumentType documentType)
        {
            return (KeywordTypeList)new KeywordTypeDataAccess(dataSourceName).GetKeywordTypesForContainer(documentType);
        }

        /// <summary>
        /// Keyword types of the data source that a document type of another kind (the
        /// disconnected core's) holds.
        /// </summary>
        public static KeywordTypeList GetKeywordTypes(string dataSourceName, IDocumentType documentType)
        {
            return (KeywordTypeList)new KeywordTypeDataAccess(dataSourceName).GetKeywordTypesForContainer(documentType);
        }

        /// <summary>
        /// The settings of this keyword type on the document type (itemtypexkeyword), or null when
        /// the document type does not hold it.
        /// </summary>
        public DocumentTypeXKeywordType GetDTKeywordType(IDocumentType documentType)
        {
            foreach (DocumentTypeXKeywordType map in Meldanix.Core.DocumentTypeXKeywordTypeCache.GetKeywordTypesForDocumentType(DataSourceName, (Meldanix.Core.DocumentType)documentType))
            {
                if (map.KeywordTypeID == ID)
                {
                    return map;
                }
            }
            return null;
        }

        /// <summary>
        /// The settings of this keyword type on the folder type (foldtypexkeyword), or null when
        /// the folder type does not hold it.
        /// </summary>
        public FolderTypeXKeywordType GetFTKeywordType(long folderTypeID)
        {
            foreach (FolderTypeXKeywordType map in Meldanix.Core.FolderTypeKeywordTypeCache.GetFolderTypesForKeywordType(DataSourceName, this))
            {
                if (map.FolderTypeID == folderTypeID)
                {
                    return map;
                }
            }
            return null;
        }

        public bool IsHidden(IDocumentType documentType)
        {
            DocumentTypeXKeywordType map = GetDTKeywordType(documentType);
            return map != null && map.Hidden;
        }

        public bool RequiredForRetrieval(IDocumentType documentType)
        {
            DocumentTypeXKeywordType map = GetDTKeywordType(documentType);
            return map != null && map.RequiredForRetrieval;
        }

        public bool RequiredForRetrieval(long folderTypeID)
        {
            FolderTypeXKeywordType map = GetFTKeywordType(folderTypeID);
            return map != null && map.RetrievalRequired;
        }

        public bool RequiredForArchival(IDocumentType documentType)
        {
            DocumentTypeXKeywordType map = GetDTKeywordType(documentType);
            return map != null && map.RequiredForArchival;
        }

        public bool RequiredForArchival(long folderTypeID)
        {
            FolderTypeXKeywordType map = GetFTKeywordType(folderTypeID);
            return map != null && map.NewDocRequired;
        }

        public bool ForUniqueDocumentCheck(IDocumentType documentType)
        {
            DocumentTypeXKeywordType map = GetDTKeywordType(documentType);
            return map != null && map.NewDocUnique;
        }

        public string DefaultValue(ISession session, IDocumentType documentType)
        {
            DocumentTypeXKeywordType map = GetDTKeywordType(documentType);
            return map == null ? null : map.DefaultValue;
        }

        // The settings below depend on rights or columns this class does not read, so asking for
        // them fails rather than answering with a guess.

        public bool IsReadOnly(IDocumentType documentType)
        {
            throw new NotSupportedException("Read-only keyword types depend on the session's rights, which KeywordType does not read.");
        }

        public bool ExcludeFromDoubleBlindIndexing(IDocumentType documentType)
        {
            throw new NotSupportedException("Double-blind indexing settings are not read by KeywordType.");
        }

        public bool ExcludeFromInteractiveDataCapture(IDocumentType documentType)
        {
            throw new NotSupportedException("Interactive data capture settings are not read by KeywordType.");
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Synonym entries of one keyword type, keyed by keyword number.
        /// </summary>
        public class Thesaurus : Dictionary<long, Thesaurus.Entry>, IThesaurus
        {
            public Thesaurus(KeywordType keywordType)
            {
                KeywordType = keywordType;
            }

            public KeywordType KeywordType { get; private set; }

            /// <summary>
            /// Finds the keyword number whose value in any locale equals the given normalized value.
            /// </summary>
            public bool TryGetKeywordNum(string value, bool caseSensitive, ref long? keywordNum)
            {
                StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                foreach (Entry entry in Values)
                {
                    foreach (string entryValue in entry.Values)
                    {
                        if (string.Equals(entryValue, value, comparison))
                        {
                            keywordNum = entry.KeywordNum;
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// The values of one keyword number, keyed by locale ID.
            /// </summary>
            public class Entry : Dictionary<long, string>
            {
                public Entry(KeywordType keywordType, long keywordNum)
                {
                    KeywordType = keywordType;
                    KeywordNum = keywordNum;
                }

                public KeywordType KeywordType { get; private set; }

                public long KeywordNum { get; private set; }

                /// <summary>
                /// The value in the current culture's locale, else its neutral locale's, else the
                /// data source's primary locale's (the locales the thesaurus is loaded with), else
                /// any value; null when the entry holds none.
                /// </summary>
                public string GetBestValue()
                {
                    string value;
                    System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    if (TryGetValue(culture.LCID, out value) || TryGetValue(culture.Parent.LCID, out value)
                        || TryGetValue(Meldanix.Core.SystemLocaleInfo.GetSystemLocaleInfo(KeywordType.DataSourceName).PrimaryLCID, out value))
                    {
                        return value;
                    }

                    foreach (string anyValue in Values)
                    {
                        return anyValue;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Rows of keysetxkeytype: which keyword types each keyword group holds.
        /// </summary>
        public class KeywordGroupXKeywordTypeList : DataObjectList<keysetxkeytype>, IKeywordGroupXKeywordTypeList
        {
        }

        ICurrencyFormat IKeywordType.CurrencyFormat
        {
            get { return CurrencyFormat; }
        }

        IMaskedString IKeywordType.MaskedString
        {
            get { return MaskedString; }
        }

        KeywordEncryptionType IKeywordType.KeywordEncryptionType
        {
            get { return new KeywordTypeDataAccess(DataSourceName).GetKeywordTypeEncryptionType(this); }
        }

        /// <summary>
        /// A new, blank keyword of this type.
        /// </summary>
        public Keyword CreateKeyword(ISession session)
        {
            return Keyword.CreateNewKeyword(session, this);
        }

        IKeyword IKeywordType.CreateKeyword(ISession session)
        {
            return Keyword.CreateNewKeyword(session, this);
        }
    }
}
