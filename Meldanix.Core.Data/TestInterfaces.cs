/*
 * Provides data access for keyword record types, keyword types and their links to document and
 * folder types. Lists are read through query builders and cached per data source by
 * CoreUtility.GetDatasourceCollection, which takes a loader and a cache key. Registries hold an
 * optionally injected factory in a lazy singleton and otherwise fall back to a default factory
 * that builds the concrete data access objects. KeywordTypeDataAccess also builds synonym thesauri
 * from a hand-built SQL reader, resolves system keyword types from two sources, reads per-type
 * encryption keys and initialization vectors, and issues auto-increment values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Keywords;
using FenteLor;
using SystemDataIDataReader = System.Data.IDataReader;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Lazy singleton that hands out the factory for keyword record type data access, letting
	/// callers replace the default implementation before use.
	/// </summary>
	public class KeywordRecordTypeDataAccessRegistry
	{
		private static Lazy<KeywordRecordTypeDataAccessRegistry> _instance = new Lazy<KeywordRecordTypeDataAccessRegistry>(() => new KeywordRecordTypeDataAccessRegistry());
		
		private IKeywordRecordTypeDataAccessFactory _factory;

		public static KeywordRecordTypeDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private KeywordRecordTypeDataAccessRegistry()
		{
		}

		/// <summary>
		/// Replaces the factory for every later GetService call. Passing null restores the fallback
		/// to the default factory.
		/// </summary>
		public void InitializeFactory(IKeywordRecordTypeDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// With no factory injected, a new default factory is created on every call rather than
		/// stored.
		/// </summary>
		internal IKeywordRecordTypeDataAccessFactory GetService()
		{
			return _factory ?? new KeywordRecordTypeDataAccessFactory();
		}
	}

	internal class KeywordRecordTypeDataAccessFactory : IKeywordRecordTypeDataAccessFactory
	{
		public IKeywordRecordTypeDataAccess Create(string dataSourceName)
		{
			return new KeywordRecordTypeDataAccess(dataSourceName);
		}
	}

	/// <summary>
	/// Serves keyword record types and their document and folder type links. Each property returns
	/// a per-data-source cached list, loaded on first request by the matching private loader.
	/// </summary>
	public sealed class KeywordRecordTypeDataAccess : DataAccessBase, IKeywordRecordTypeDataAccess, IKeywordRecordTypeProvider
	{
		private readonly string _datasourceName;

		public KeywordRecordTypeDataAccess(string datasourceName)
			: base(datasourceName)
		{
			_datasourceName = datasourceName;
		}

		public KeywordRecordTypeList KeywordRecordTypes
		{
			get
			{
				return CoreUtility.GetDatasourceCollection(_datasourceName, LoadKeywordGroups, CacheKey.KeywordRecordTypeList);
			}
		}

		ICoreObjectList<IKeywordRecordType> IKeywordRecordTypeProvider.KeywordRecordTypes
		{
			get { return KeywordRecordTypes; }
		}

		public DocumentTypeXKeywordGroupList DocumentTypesXKeywordGroupsSorted
		{
			get
			{
				return CoreUtility.GetDatasourceCollection(_datasourceName, LoadDocumentTypeXKeywordGroups, CacheKey.DocumentTypeXKeywordGroupList);
			}
		}

		IDocumentTypeXKeywordGroupList IKeywordRecordTypeProvider.DocumentTypesXKeywordGroupsSorted
		{
			get
			{
				return DocumentTypesXKeywordGroupsSorted;
			}
		}

		public FolderTypeXKeywordGroupList FolderTypesXKeywordGroupsSorted
		{
			get
			{
				return CoreUtility.GetDatasourceCollection(_datasourceName, LoadFolderTypeXKeywordGroups, CacheKey.FolderTypeXKeywordGroupList);
			}
		}

		IFolderTypeXKeywordGroupList IKeywordRecordTypeProvider.FolderTypesXKeywordGroupsSorted
		{
			get { return FolderTypesXKeywordGroupsSorted; }
		}

		/// <summary>
		/// Static loader, so it builds its own data access object for the given data source. Rows
		/// come back ordered by folder type number.
		/// </summary>
		private static FolderTypeXKeywordGroupList LoadFolderTypeXKeywordGroups(string datasourceName)
		{
			KeywordRecordTypeDataAccess DAF = new KeywordRecordTypeDataAccess(datasourceName);
			var order = new OrderClause();
			order.Add(foldertypekeyset.Columns.FOLDERTYPENUM, OrderType.Ascending);

			return DAF.NewDataOperation().SelectList<FolderTypeXKeywordGroupList>((WhereClause)null, order);
		}

		/// <summary>
		/// Unlike the static loaders, this uses the current instance's data operation and does not
		/// use the passed name.
		/// </summary>
		private DocumentTypeXKeywordGroupList LoadDocumentTypeXKeywordGroups(string datasourceName)
		{
			OrderClause order = new OrderClause();
			order.Add(doctypekeyset.Columns.ITEMTYPENUM, OrderType.Ascending);

			return NewDataOperation().SelectList<DocumentTypeXKeywordGroupList>((WhereClause)null, order);
		}

		/// <summary>
		/// Both Value placeholders are filled in order by the arguments given at execution time,
		/// and results are sorted by keyset name.
		/// </summary>
		private static readonly IQuery _getKeywordRecordTypesQuery = Select.From<keywordset>()
			.Where.Column(keywordset.Columns.ISKEYTYPEGROUP).Equals.Value
			.Or.Column(keywordset.Columns.ISKEYTYPEGROUP).Equals.Value
			.OrderAscendingBy.Column(keywordset.Columns.KEYSETNAME)
			.EndQuery;

		private static KeywordRecordTypeList LoadKeywordGroups(string datasourceName)
		{
			KeywordRecordTypeDataAccess DAF = new KeywordRecordTypeDataAccess(datasourceName);

			DataOperation op = DAF.NewDataOperation();
			// The arguments 1 and 2 fill the two ISKEYTYPEGROUP placeholders, so rows matching
			// either value are returned.
			KeywordRecordTypeList keywordGroups = _getKeywordRecordTypesQuery.ExecuteListAs<KeywordRecordTypeList>(op, 1, 2);
			// The standalone record type is appended after the query results, so it is always last
			// and outside the name ordering.
			keywordGroups.Add(KeywordRecordType.CreateNewStandaloneKeywordRecordType(null));
			return keywordGroups;
		}
	}

	/// <summary>
	/// Provides keyword types, their container relations, system keyword mappings, synonyms,
	/// encryption material and auto-increment values for one data source. Most lists come from the
	/// per-data-source cache.
	/// </summary>
	public class KeywordTypeDataAccess : DataAccessBase, IKeywordTypeProvider2
	{
		/// <summary>
		/// Null when built from a data source name. It is handed to session attachment and to the
		/// keyword values created while loading synonyms.
		/// </summary>
		private Session _session;
		private readonly string _dataSourceName;

		public KeywordTypeDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
			_session = null;
			_dataSourceName = dataSourceName;
		}

		internal KeywordTypeDataAccess(Session session)
			: base(session.DataSourceName)
		{
			_session = session;
			_dataSourceName = session.DataSourceName;
		}

		/// <summary>
		/// Attaches the stored session, which may be null, to the session state.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		public IDocumentTypeXKeywordTypeList GetDocumentTypesForKeywordType(IKeywordType keywordType)
		{
			return DocumentTypeXKeywordTypeCache.GetDocumentTypesForKeywordType(DataSourceName, (KeywordType)keywordType);
		}

		public IFolderTypeXKeywordTypeList GetFolderTypesForKeywordType(IKeywordType keywordType)
		{
			return FolderTypeKeywordTypeCache.GetFolderTypesForKeywordType(DataSourceName, (KeywordType)keywordType);
		}

		public IKeywordType GetKeywordTypeByID(long id)
		{
			return GetKeywordTypesFromDataSource().Find(id);
		}

		/// <summary>
		/// Only folder and document containers are handled. Any other query type throws
		/// NotImplementedException carrying the type name.
		/// </summary>
		public ICoreObjectList<IKeywordType> GetKeywordTypesForContainer(IKeywordTypeContainer typeContainer)
		{
			switch (typeContainer.KeywordQueryType)
			{
				case KeyQueryType.Folder:
					{
						FolderTypeXKeywordTypeList foldType = FolderTypeKeywordTypeCache.GetKeywordTypesForFolderType(DataSourceName, (FolderType)typeContainer);
						return getKeywordTypes(foldType, typeContainer.ID);
					}
				case KeyQueryType.Document:
					{
						DocumentTypeXKeywordTypeList docType = DocumentTypeXKeywordTypeCache.GetKeywordTypesForDocumentType(DataSourceName, (DocumentType)typeContainer);
						return getKeywordTypes(docType, typeContainer.ID);
					}
				default:
					throw new NotImplementedException(typeContainer.KeywordQueryType.ToString());
			}
		}

		/// <summary>
		/// Scans cross-references and keeps those for the given container, relying on ascending
		/// container ID order to stop early. Example: for container 5 and IDs 3, 5, 5, 7, both 5
		/// entries are kept and the loop breaks at 7. References whose keyword type is not in the
		/// cached list are skipped silently.
		/// </summary>
		private KeywordTypeList getKeywordTypes<T>(IEnumerable<T> list, long typeContainerID) where T : IKeywordTypeXTypeContainer
		{
			var keywordTypeslist = (KeywordTypeList)GetKeywordTypesFromDataSource();
			KeywordTypeList requestedKeywordTypes = new KeywordTypeList();
			foreach (T xref in list)
			{
				if (xref.KeywordTypeContainerID == typeContainerID)
				{
					KeywordType keytype = keywordTypeslist.Find(xref.KeywordTypeID);
					if (keytype != null)
						requestedKeywordTypes.Add(keytype);
				}
				else if (xref.KeywordTypeContainerID > typeContainerID)
					break;
			}

			return requestedKeywordTypes;
		}

		public ICoreObjectList<IKeywordType> GetKeywordTypesFromDataSource()
		{
			return CoreUtility.GetDatasourceCollection(DataSourceName, LoadKeywordTypes, CacheKey.KeywordTypeList);
		}

		public IKeywordGroupXKeywordTypeList GetKeywordGroupKeywordTypeRelations()
		{
			return CoreUtility.GetDatasourceCollection(DataSourceName, LoadKeywordGroupXKeywordTypeList, CacheKey.KeywordGroupXKeywordTypeList);
		}

		/// <summary>
		/// Returns null when the system keyword type has no mapped keyword type.
		/// </summary>
		public IKeywordType GetSystemKeywordType(SystemKeywordTypes type)
		{
			KeywordType kt;
			if (((SystemKeywordTypeDictionary)GetSystemKeywordTypesFromDataSource()).TryGetValue(type, out kt))
			{
				return kt;
			}

			return null;
		}

		/// <summary>
		/// Reverse lookup from keyword type to system enumeration. Null means the type is not a
		/// system keyword type.
		/// </summary>
		public SystemKeywordTypes? GetSystemKeywordTypeEnumeration(IKeywordType type)
		{
			SystemKeywordTypes systemType = default(SystemKeywordTypes);
			if (((SystemKeywordTypeDictionary)GetSystemKeywordTypesFromDataSource()).TryGetValue((KeywordType)type, ref systemType))
			{
				return systemType;
			}

			return null;
		}

		public ISystemKeywordTypeDictionary GetSystemKeywordTypesFromDataSource()
		{
			return CoreUtility.GetDatasourceCollection(DataSourceName, LoadSystemKeywordTypes, CacheKey.KeywordType);
		}

		/// <summary>
		/// Ordered by keyset number, then by configured sequence within each keyset.
		/// </summary>
		private KeywordType.KeywordGroupXKeywordTypeList LoadKeywordGroupXKeywordTypeList(string dataSourceName)
		{
			OrderClause order = new OrderClause();
			order.Add(keysetxkeytype.Columns.KEYSETTABLENUM, OrderType.Ascending);
			order.Add(keysetxkeytype.Columns.CONFIGSEQNUM, OrderType.Ascending);

			return NewDataOperation().SelectList<KeywordType.KeywordGroupXKeywordTypeList>((WhereClause)null, order);
		}

		/// <summary>
		/// Both queries share one data operation. Any keyword type that has a usermaxnumkeys row is
		/// flagged IsAutoIncrement, and rows with no matching type are ignored.
		/// </summary>
		private KeywordTypeList LoadKeywordTypes(string datasourceName)
		{
			var orderByClause = new OrderClause();
			orderByClause.Add(keytypetable.Columns.KEYTYPE, OrderType.Ascending);
			var op = NewDataOperation();
			var usermaxnumkeys = op.SelectList<DataObjectList<usermaxnumkeys>>();
			var keywordTypes = op.SelectList<KeywordTypeList>((WhereClause)null, orderByClause);
			foreach (FenteLor.usermaxnumkeys item in usermaxnumkeys)
			{
				KeywordType keywordType = keywordTypes.Find(item.keykeytype);
				if (keywordType != null)
					keywordType.IsAutoIncrement = true;
			}

			return keywordTypes;
		}

		/// <summary>
		/// Retrieves all related keywordvalues for this keywordtype of the primary LCID along with the current locale's value, if it exists.
		/// </summary>
		/// <param name="keywordType"></param>
		/// <returns></returns>
		public IThesaurus GetKeywordTypeSynonyms(IKeywordType keywordType)
		{
			// The per-data-source cache holds a concurrent dictionary of Lazy thesauri, so
			// concurrent callers for the same keyword type share one load. The first call for a
			// type runs the query, and later calls return the stored result.
			return CoreUtility.GetDatasourceCollection(DataSourceName, (s) => new ConcurrentDictionary<KeywordType, Lazy<KeywordType.Thesaurus>>(), CacheKey.KeywordTypeSynonymDictionary)
				.GetOrAdd((KeywordType)keywordType, kt => new Lazy<KeywordType.Thesaurus>(() => loadSynonymValuesForKeywordType(kt)))
				.Value;
		}

		/// <summary>
		/// Retrieves all related keywordvalues for this keywordtype of the primary LCID along with the current locale's value, if it exists.
		/// </summary>
		/// <param name="keywordType"></param>
		/// <returns></returns>
		private KeywordType.Thesaurus loadSynonymValuesForKeywordType(KeywordType keywordType)
		{
			var thesaurus = new KeywordType.Thesaurus(keywordType);
			// Non-synonym types get an empty thesaurus without touching the database.
			if (!keywordType.IsSynonym)
				return thesaurus;

			// all keywords that are related to this keyword
			// sorted by the keywordnum of the related keyword
			// ensures that they're added in the proper order
			KeywordOperationBuilder keywordsQry = new KeywordOperationBuilder();
			// Column order here must match the rows array read below: keyword number, LCID, value.
			keywordsQry.Append("select kt.keywordnum, kt.lcid, ");
			if (keywordType.DataType == KeywordDataType.Currency) //only case-sensitive field
				keywordsQry.Append("kt.keyvaluecharcs");
			else
				keywordsQry.Append("kt.keyvaluechar");
			// The table name is built from the numeric type ID, e.g. ID 42 gives "dranerel.keytable42
			// kt". Because the ID is a number, no quoting is needed.
			keywordsQry.Append(" from dranerel.keytable")
				.Append(keywordType.ID)
				.Append(" kt");
			//explicitly join on translated locale to exclude data from removed packs
			keywordsQry.Append(" where exists(select null from dranerel.translatedLocale locale where locale.lcid = kt.lcid OR kt.lcid = ?)");
			// Binds the data source's primary LCID to the placeholder, so primary-locale rows are
			// kept even without a translatedLocale match.
			keywordsQry.AddParamInteger(SystemLocaleInfo.GetSystemLocaleInfo(DataSourceName).PrimaryLCID);

			using (var reader = NewDataOperation().ExecuteReader(keywordsQry.CreateOperation()))
			{
				// The buffer is reused for every row and sized for the three selected columns.
				object[] rows = new object[3];
				while (reader.Read())
				{
					reader.GetValues(rows);
					long keywordNum = Convert.ToInt64(rows[0]);
					long lcid = Convert.ToInt64(rows[1]);
					var kv = KeywordType.CreateKeywordValue(_session, keywordType, keywordNum, lcid);
					//value is already normalized, but this method also sets the CurrentValue field.
					kv.TrySetNormalizedValue(Convert.ToString(rows[2]));
					KeywordType.Thesaurus.Entry entry;
					// Rows with the same keyword number share one entry, which collects the
					// normalized string per locale.
					if (!thesaurus.TryGetValue(kv.KeywordNum.Value, out entry))
					{
						entry = new KeywordType.Thesaurus.Entry(keywordType, kv.KeywordNum.Value);
						thesaurus.Add(kv.KeywordNum.Value,entry);
					}

					entry.Add(kv.LocaleID, kv.GetNormalizedString());
				}
			}

			return thesaurus;
		}

		/// <summary>
		/// Builds the system keyword map from two sources. Keyword types with ID below 101 are
		/// keyed by their own ID, then system-keyword parse fields map their field number to the
		/// referenced type. This loads the cached keyword type list first.
		/// </summary>
		private SystemKeywordTypeDictionary LoadSystemKeywordTypes(string datasourceName)
		{
			var systemKeyDic = new SystemKeywordTypeDictionary();

			var keywordTypes = (KeywordTypeList)GetKeywordTypesFromDataSource();

			foreach (KeywordType keywordType in keywordTypes)
			{
				if (keywordType.ID < 101)
				{
					systemKeyDic.Add(keywordType.ID, keywordType);
					continue;
				}
			}

			WhereClause where = new WhereClause();
			where.Add(procparsefields.Columns.PARSINGMETHOD, (int)ParseType.SystemKeyword);
			// Parse fields whose keyword type is not found are skipped.
			foreach (FenteLor.procparsefields procParseField in NewDataOperation().SelectList<DataObjectList<procparsefields>>(where))
			{
				KeywordType keywordType = keywordTypes.Find(procParseField.keytypenum);
				if (keywordType != null)
				{
					systemKeyDic.Add(procParseField.fieldnum, keywordType);
				}
			}

			return systemKeyDic;
		}

		/// <summary>
		/// Sorted by item type number, then sequence, which is the ascending container order the
		/// early break in getKeywordTypes depends on.
		/// </summary>
		internal DocumentTypeXKeywordTypeList GetKeywordTypesXDocumentTypes()
		{
			OrderClause order = new OrderClause();
			order.Add(itemtypexkeyword.Columns.ITEMTYPENUM, OrderType.Ascending);
			order.Add(itemtypexkeyword.Columns.SEQNUM, OrderType.Ascending);

			return NewDataOperation().SelectList<DocumentTypeXKeywordTypeList>((WhereClause)null, order);
		}

		/// <summary>
		/// Sorted by folder type number, then sequence, for the same container-ordered scan.
		/// </summary>
		internal FolderTypeXKeywordTypeList GetKeywordTypesXFolderTypes()
		{
			var order = new OrderClause();
			order.Add(foldtypexkeyword.Columns.FOLDERTYPENUM, OrderType.Ascending);
			order.Add(foldtypexkeyword.Columns.SEQNUM, OrderType.Ascending);

			return NewDataOperation().SelectList<FolderTypeXKeywordTypeList>((WhereClause)null, order);
		}

		/// <summary>
		/// Placeholders are the keyword type ID and the encrypted data type, supplied in that
		/// order.
		/// </summary>
		private static readonly IQuery _getEncryptedDEKQuery = Select.From<encryptionkey>()
			.Where.Column(encryptionkey.Columns.DATAIDENTIFIER1).Equals.Value
			.And.Column(encryptionkey.Columns.ENCRYPTDATATYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Requires exactly one key row. With zero or several, it logs which case occurred and
		/// returns null. Otherwise the base64 stored key is decoded and decrypted with the
		/// base64-decoded system keyword encryption key.
		/// </summary>
		public byte[] GetKeywordTypeDataEncryptionKey(IKeywordType keywordType)
		{
			DataOperation op = NewDataOperation();
			var teKeys = _getEncryptedDEKQuery.ExecuteList<encryptionkey>(op, keywordType.ID, 2);

			if (teKeys.Count != 1)
			{
				Logging.ErrorViewerWriter.Write(Logging.ErrorViewerWriter.EventID.GeneralException, (teKeys.Count == 0 ? "No encryption key" : "Multiple encryption keys")
					+ " found for Keyword Type #(" + keywordType.ID + ")", LogLevel.Error);
				return null;
			}

			byte[] keyBytes = Convert.FromBase64String(teKeys[0].encryptkeydata);
			var systemProperties = SystemProperties.GetSystemProperties(DataSourceName);
			return EncryptedKeywordUtility.DecryptBytes(Convert.FromBase64String(systemProperties.KeywordEncryptionKey), keyBytes);
		}

		/// <summary>
		/// With zero or multiple key rows, it logs and reports NotEncrypted. Otherwise the stored
		/// numeric encryption type is cast directly to the enum.
		/// </summary>
		public KeywordEncryptionType GetKeywordTypeEncryptionType(IKeywordType keywordType)
		{
			DataOperation op = NewDataOperation();
			var teKeys = _getEncryptedDEKQuery.ExecuteList<encryptionkey>(op, keywordType.ID, 2);

			if (teKeys.Count != 1)
			{
				Logging.ErrorViewerWriter.Write(Logging.ErrorViewerWriter.EventID.GeneralException, (teKeys.Count == 0 ? "No encryption key" : "Multiple encryption keys")
					+ " found for Keyword Type #(" + keywordType.ID + ")", LogLevel.Error);
				return KeywordEncryptionType.NotEncrypted;
			}

			long encType = teKeys[0].encryptiontype;
			return (KeywordEncryptionType)encType;
		}

		private static readonly IQuery _getInitializationVectorQuery = Select.From<initvector>()
			.Where.Column(initvector.Columns.DATAIDENTIFIER1).Equals.Value
			.And.Column(initvector.Columns.ENCRYPTDATATYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Same one-row rule as the key lookup: returns null after logging when no vector or
		/// several vectors exist. Otherwise it returns the decoded base64 data.
		/// </summary>
		public byte[] GetKeywordTypeInitializationVector(IKeywordType keywordType)
		{
			DataOperation op = NewDataOperation();
			var initVectors = _getInitializationVectorQuery.ExecuteList<initvector>(op, keywordType.ID, 2);

			if (initVectors.Count != 1)
			{
				Logging.ErrorViewerWriter.Write(Logging.ErrorViewerWriter.EventID.GeneralException, (initVectors.Count == 0 ? "No initialization vector" : "Multiple initialization vectors")
					+ " found for Keyword Type #(" + keywordType.ID + ")", LogLevel.Error);
				return null;
			}

			return Convert.FromBase64String(initVectors[0].initvectordata);
		}

		/// <summary>
		/// Unfiltered read of every usermaxnumkeys row.
		/// </summary>
		internal DataObjectList<FenteLor.usermaxnumkeys> GetUserMaxNumKeys()
		{
			DataOperation op = NewDataOperation();
			return op.SelectList<DataObjectList<FenteLor.usermaxnumkeys>>();
		}

		/// <summary>
		/// Same filter LoadSystemKeywordTypes applies, returned uncached.
		/// </summary>
		internal DataObjectList<FenteLor.procparsefields> GetProcessParseFields()
		{
			var whereParsingMethodSystemKeyword = new WhereClause();
			whereParsingMethodSystemKeyword.Add(procparsefields.Columns.PARSINGMETHOD, (int)ParseType.SystemKeyword);

			DataOperation op = NewDataOperation();
			return op.SelectList<DataObjectList<FenteLor.procparsefields>>(whereParsingMethodSystemKeyword);
		}

		/// <summary>
		/// The keyword type ID is formatted with the invariant culture, so ID 1234 always yields
		/// "1234" as the key name regardless of the current culture.
		/// </summary>
		public long? GetNextAutoIncrementingValue(IKeywordType keywordType)
		{
			return KeyGenerator.GenerateKey<FenteLor.usermaxnumkeys>(DataSourceName, keywordType.ID.ToString(CultureInfo.InvariantCulture));
		}

		private static readonly IQuery _getProcParseFieldsByFieldNumQuery
			= Select.From<procparsefields>().Where
			.Column(procparsefields.Columns.FIELDNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// True when the query for that field number yields a non-null result.
		/// </summary>
		public bool DynamicKeywordExists(long fieldNum)
		{
			DataOperation op = NewDataOperation();
			return _getProcParseFieldsByFieldNumQuery.Execute(op, fieldNum) != null;
		}
	}

	/// <summary>
	/// Lazy singleton holding the license data access factory, with the same injection and fallback
	/// behavior as the keyword record type registry.
	/// </summary>
	public class LicenseDataAccessRegistry
	{
		private static Lazy<LicenseDataAccessRegistry> _instance = new Lazy<LicenseDataAccessRegistry>(() => new LicenseDataAccessRegistry());
		
		private ILicenseDataAccessFactory _factory;

		public static LicenseDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private LicenseDataAccessRegistry()
		{
		}

		public void InitializeFactory(ILicenseDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// Without an injected factory, a new default factory is created on each call.
		/// </summary>
		internal ILicenseDataAccessFactory GetService()
		{
			return _factory ?? new LicenseDataAccessFactory();
		}
	}

	/// <summary>
	/// Default factory offering construction from either a data source name or a session.
	/// </summary>
	internal class LicenseDataAccessFactory : ILicenseDataAccessFactory
	{
		public ILicenseDataAccess Create(string dataSource)
		{
			return new LicenseDataAccess(dataSource);
		}

		public ILicenseDataAccess Create(Session session)
		{
			return new LicenseDataAccess(session);
		}
	}
}
