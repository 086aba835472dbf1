/*
 * Looks up applications, attribute key type maps, attribute key types and attribute masks for a
 * named data source, reading from the per-data-source cache reached through ProviderBase. Each
 * provider validates its arguments, takes the whole cached collection and then finds by ID or name
 * or filters it. Session and user overloads narrow the result through the user security service.
 * Class-to-application and pattern-to-definition lists are built on first request and stored in
 * the data source cache under string keys that also appear in each provider's CacheKeysToClear, so
 * the two must stay in step.
 */
namespace Meldanix.WorkView.Core.Providers {

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Meldanix.Common;
	using Meldanix.Common.Core;
	using FenteLor;
	using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
	using Meldanix.WorkView.Data;
	using Meldanix.WorkView.Internal;
	using Meldanix.WorkView.Providers;
	using Guard = Meldanix.Common.Guard;

	internal class ApplicationProvider : ProviderBase, IApplicationProvider {

		/// <summary>
		/// Used only by FromIDNonCache, the one path here that reads from the data source instead
		/// of the cache.
		/// </summary>
		private readonly IDBCommandDataAccess _dbCommandDataAccess;
		/// <summary>
		/// Handed to each Application that FromIDNonCache builds from a data row.
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly ICoreAbsStrings _strings;

		public ApplicationProvider(
				IDataSourceCacheProvider dataSourceCacheProvider,
				IUserSecurityService userSecurityService,
				IDBCommandDataAccess dbCommandDataAccess,
				IDataObjectHelper dataObjectHelper,
				ICoreAbsStrings strings) :
			base(dataSourceCacheProvider, userSecurityService) {

			Guard.VerifyArgumentNotNull(dbCommandDataAccess, "dbCommandDataAccess");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(strings, "strings");
			_dbCommandDataAccess = dbCommandDataAccess;
			_dataObjectHelper = dataObjectHelper;
			_strings = strings;
		}

		/// <summary>
		/// Besides the application collection, this yields the four map keys.
		/// "ClassID2Applications" must match the key that GetApplicationsThatShareClass stores
		/// under.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IApplication>();
			yield return "ApplicationsByClassIDMapCacheKey";
			yield return "ClassesByApplicationIDMap";
			yield return "FilterBarsByApplicationIDMap";
			yield return "ClassID2Applications";
		}

		/// <summary>
		/// A non-positive ID returns null before the name is checked, so FromID(null, 0) gives null
		/// rather than throwing.
		/// </summary>
		public IApplication FromID(string dataSourceName, long applicationID) {
			if (applicationID <= 0) {
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetApplications(dataSourceName).Find(applicationID);
		}

		/// <summary>
		/// Returns the full cached list with no security filtering; the user and session overloads
		/// apply that.
		/// </summary>
		public ICoreObjectList<IApplication> GetApplications(string dataSourceName) {

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetApplications();
		}

		public IApplication FromName(string dataSourceName, string applicationName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.StringIsNotNullOrWhitespace(applicationName, "applicationName");

			return GetApplications(dataSourceName).Find(applicationName);
		}

		/// <summary>
		/// Fetches the unfiltered list, then lets the security service return only the applications
		/// this user may access.
		/// </summary>
		public ICoreObjectList<IApplication> GetApplications(string dataSourceName, IUser user) {
			Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(user, "user");

			var apps = GetApplications(dataSourceName);
			return this.UserSecurityService.ExtractSecureCollection(dataSourceName, user, ObjectType.Application, apps);
		}

		/// <summary>
		/// Uses the session's own data source name and user, so results match what that session's
		/// user may see.
		/// </summary>
		public ICoreObjectList<IApplication> GetApplications(ISession session) {
			Guard.VerifyArgumentNotNull(session, "session");
			return GetApplications(session.DataSourceName, session.User);
		}

		/// <summary>
		/// The ID check comes before the session check, so a null session with ID 0 returns null.
		/// Otherwise the lookup is unsecured first, and the access check runs only when an
		/// application was found.
		/// </summary>
		public IApplication FromID(ISession session, long applicationId) {

			if (applicationId <= 0) {
				return null;
			}

			Guard.VerifyArgumentNotNull(session, "session");

			IApplication returnValue = FromID(session.DataSourceName, applicationId);

			if (returnValue != null) {
				if (!this.UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.Application, applicationId)) {
					returnValue = null;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Searches only the security-filtered list, so an application the user may not access is
		/// not found by name.
		/// </summary>
		public IApplication FromName(ISession session, string name) {
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.StringIsNotNullOrWhitespace(name, "name");
			return GetApplications(session).Find(name);
		}

		/// <summary>
		/// Argument checks live in the factory, so they run only when the map has no entry for this
		/// class ID yet.
		/// </summary>
		public ICoreObjectList<IApplication> GetApplicationsThatShareClass(string dataSourceName, long classID) {

			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap(
				"ClassID2Applications", classID, () => GetApplicationsThatShareClass_NotCached(dataSourceName, classID));
		}

		/// <summary>
		/// Maps the class ID to application IDs through the cached map, then resolves each ID
		/// against the current collection. For example, if the map holds 7 → [1, 2] and application
		/// 2 is not in the collection, class 7 yields a list with application 1 only.
		/// </summary>
		private ICoreObjectList<IApplication> GetApplicationsThatShareClass_NotCached(string dataSourceName, long classID) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanZero(classID, "classID");

			var apps = GetApplications(dataSourceName);

			var map = getApplicationsByClassIDMap(dataSourceName);

			List<long> appIDs;

			// A class with no map entry gives an empty list, not null.
			if (!map.TryGetValue(classID, out appIDs)) {
				appIDs = new List<long>();
			}

			var returnAppList = new CoreObjectList<IApplication>();

			// IDs with no matching application are skipped rather than added as nulls.
			foreach (var appID in appIDs) {
				var app = apps.Find(appID);
				if (app != null) {
					returnAppList.Add(app);
				}
			}

			return returnAppList;
		}

		/// <summary>
		/// Gets the cached mapping from
		/// Class ID -> List of application IDs
		/// </summary>
		private IDictionary<long, List<long>> getApplicationsByClassIDMap(string dataSourceName) {
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetApplicationsByClassIDMap();
		}

		/// <summary>
		/// Bypasses both the cache and security checks: the data access layer reads the row by ID,
		/// and generateAppFunc wraps it as an Application tied to this data source.
		/// </summary>
		public IApplication FromIDNonCache(string dataSourceName, long applicationId) {
			Func<rmapplication, IApplication> generateAppFunc =
				dObj => new Application(dataSourceName, dObj, this._dataObjectHelper);
			return this._dbCommandDataAccess.FromID(dataSourceName, applicationId, generateAppFunc);
		}
	}

	/// <summary>
	/// Built without a security service, so its lookups never filter by user.
	/// </summary>
	internal class AttributeKeyTypeMapProvider : ProviderBase, IAttributeKeyTypeMapProvider {

		public AttributeKeyTypeMapProvider(IDataSourceCacheProvider dataSourceCacheProvider)
			: base(dataSourceCacheProvider) {
		}

		public ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMaps(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetAttributeKeyTypeMaps();
		}

		/// <summary>
		/// A non-positive class ID returns a new empty list before the name is validated. Otherwise
		/// it keeps the cached maps whose ClassID equals the argument.
		/// </summary>
		public ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMapsByClassID(string dataSourceName, long classID) {

			if (classID <= 0) {
				return new CoreObjectList<IAttributeKeyTypeMap>();
			}
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return new CoreObjectList<IAttributeKeyTypeMap>(GetAttributeKeyTypeMaps(dataSourceName).Where(o => o.ClassID == classID));
		}

		/// <summary>
		/// Unlike the other FromID methods, the name is validated first and only negative IDs
		/// return null, so an ID of 0 still goes to Find.
		/// </summary>
		public IAttributeKeyTypeMap FromID(string dataSourceName, long attributeKeyTypeMapId) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			if (attributeKeyTypeMapId < 0) {
				return null;
			}

			return GetAttributeKeyTypeMaps(dataSourceName).Find(attributeKeyTypeMapId);
		}

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IAttributeKeyTypeMap>();
		}
	}

	internal class AttributeKeyTypeProvider : ProviderBase, IAttributeKeyTypeProvider {

		public AttributeKeyTypeProvider(IDataSourceCacheProvider dataSourceCacheProvider)
			: base(dataSourceCacheProvider) {
		}

		public ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypes(string dataSourceName) {

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetAttributeKeyTypes();
		}

		/// <summary>
		/// A non-positive map ID gives an empty list. Otherwise it keeps the key types whose
		/// KeyMapID matches.
		/// </summary>
		public ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypesForKeyTypeMap(string dataSourceName, long keyTypeMapId) {
			if (keyTypeMapId <= 0) {
				return new CoreObjectList<IAttributeKeyType>();
			}
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return new CoreObjectList<IAttributeKeyType>(GetAttributeKeyTypes(dataSourceName).Where(o => o.KeyMapID == keyTypeMapId));
		}

		/// <summary>
		/// Returns null for non-positive IDs before validating the name.
		/// </summary>
		public IAttributeKeyType FromID(string dataSourceName, long attributeKeyTypeId) {

			if (attributeKeyTypeId <= 0) {
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetAttributeKeyTypes(dataSourceName).Find(attributeKeyTypeId);
		}

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IAttributeKeyType>();
		}
	}

	/// <summary>
	/// One class serves both mask and mask definition lookups. Stock definitions come from
	/// localized strings, and data-source definitions come from the cache.
	/// </summary>
	internal class AttributeMaskProvider : ProviderBase, IAttributeMaskProvider, IAttributeMaskDefinitionProvider {

		private readonly ICoreAbsStrings _coreAbsStrings;

		public AttributeMaskProvider(
				IDataSourceCacheProvider dataSourceCacheProvider,
				IUserSecurityService userSecurityService,
				ICoreAbsStrings coreAbsStrings) :
			base(dataSourceCacheProvider, userSecurityService) {
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
			_coreAbsStrings = coreAbsStrings;
		}

		/// <summary>
		/// "AttributeMaskPattern2Definitions" must match the key used in
		/// GetAttributeMaskDefinitionsForAttributeMaskPattern.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IAttributeMask>();
			yield return DataSourceCollectionCacheKey<IAttributeMaskDefinition>();
			yield return "AttributeMaskPattern2Definitions";
		}

		public IAttributeMask FromID(string dataSourceName, long attributeMaskId) {

			if (attributeMaskId <= 0) {
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetAttributeMasks(dataSourceName).Find(attributeMaskId);
		}

		public ICoreObjectList<IAttributeMask> GetAttributeMasks(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetAttributeMasks();
		}

		public ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetAttributeMaskDefinitions();
		}

		/// <summary>
		/// Stock definitions come first, then data-source ones, with no removal of duplicates. The
		/// data-source list is fetched first, so an invalid name throws before the stock list is
		/// built.
		/// </summary>
		public ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitionsWithStock(string datasourceName) {

			var attributeMaskDefinitions = new List<IAttributeMaskDefinition>();

			var allAttributemasks = GetAttributeMaskDefinitions(datasourceName);

			foreach (var maskDefinition in GetStockAttributeMaskDefinitions()) {
				attributeMaskDefinitions.Add(maskDefinition);
			}
			foreach (var maskDefinition in allAttributemasks) {
				attributeMaskDefinitions.Add(maskDefinition);
			}
			return new CoreObjectList<IAttributeMaskDefinition>(attributeMaskDefinitions.ToList());
		}

		/// <summary>
		/// Results are cached per exact pattern string, so each distinct pattern computes its list
		/// once.
		/// </summary>
		public ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitionsForAttributeMaskPattern(string datasourceName, string pattern) {
			var dataSourceCache = GetPrivateDataSourceCacheInterface(datasourceName);

			return dataSourceCache.GetOrAddAssociationMap(
				"AttributeMaskPattern2Definitions", pattern,
				() => GetAttributeMaskDefinitionsForAttributeMaskPattern_NotCached(datasourceName, pattern));
		}

		/// <summary>
		/// A definition is included when its placeholder occurs anywhere in the pattern as a
		/// substring, with stock matches first. For example, pattern "AA-99" picks the stock "A"
		/// and "9" definitions plus any data-source definition whose placeholder appears in it.
		/// </summary>
		private ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitionsForAttributeMaskPattern_NotCached(
			string datasourceName, string pattern) {

			var attributeMaskDefinitions = new List<IAttributeMaskDefinition>();

			var placeholders = GetAttributeMaskDefinitions(datasourceName)
				.Where(x => pattern.Contains(x.Placeholder));

			var stockPlaceholders = GetStockAttributeMaskDefinitions()
				.Where(x => pattern.Contains(x.Placeholder));

			foreach (var maskDefinition in stockPlaceholders)
			{
				attributeMaskDefinitions.Add(maskDefinition);
			}

			foreach (var placeholderAttribute in placeholders)
            {
				attributeMaskDefinitions.Add(placeholderAttribute);
            }


			return new CoreObjectList<IAttributeMaskDefinition>(attributeMaskDefinitions);
		}

		/// <summary>
		/// Checks the given placeholder against each stock placeholder using EqualsIgnoreCulture.
		/// </summary>
		public bool IsPlaceHolderStock(string placeHolder) {
			return GetStockAttributeMaskDefinitions().Any(item => item.Placeholder.EqualsIgnoreCulture(placeHolder));
		}

		/// <summary>
		/// Builds a new list on every call, reading names and descriptions through _coreAbsStrings
		/// each time. Each entry carries an ID, a name, a description, a placeholder, a character
		/// pattern such as "[0-9]", and a final 0 or 1 value.
		/// </summary>
		public ICoreObjectList<IStockAttributeMaskDefinition> GetStockAttributeMaskDefinitions() {
			return new CoreObjectList<IStockAttributeMaskDefinition>(new List<StockAttributeMaskDefinition>
			{
				new StockAttributeMaskDefinition(1,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_STATIC"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_STATIC_DESCRIPTION"),
					"S", "[S]", 1),
				new StockAttributeMaskDefinition(2,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_NUMBER_ONLY"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_NUMBER_ONLY_DESCRIPTION"),
					"0", "[0-9]", 0),
				new StockAttributeMaskDefinition(3,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_NUMBERIC"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_NUMBERIC_DESCRIPTION"),
					"9", "[0-9+.*-]", 0),
				new StockAttributeMaskDefinition(4,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_LETTER_ONLY"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_LETTER_ONLY_DESCRIPTION"),
					"A", "[a-zA-ZÀ-ÖØ-öø-ÿ]", 0),
				new StockAttributeMaskDefinition(5,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_ALPHANUMERIC"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_ALPHANUMERIC_DESCRIPTION"),
					"X", ".", 0),
				new StockAttributeMaskDefinition(6,
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_OPTIONALCHARS"),
					_coreAbsStrings.GetString("STR_RC_WV_MASKING_MATCH_OPTIONALCHARS_DESCRIPTION"),
					"?", "[?]", 1),
			});
		}
	}
}
