/*
 * Keeps one in-memory catalog of entity metadata per data source, holding types, fields, schemas,
 * query definitions, relationships, data sets and notifications, and serves queries, item reads,
 * event-log and history access and data set edits from it. GetRepository builds each instance
 * under a lock and caches it in a static, case-insensitive map until ClearRepository drops it.
 * Construction runs in a fixed order: built-in definition resources and license-filtered schemas,
 * then the sources registered in the data source, then local definition tables, then resolution of
 * fields whose related types were unknown when read. Update packages run once the instance is
 * cached. LoadFromStream parses definition text in two passes, types first, and the loaders leave
 * out rows whose min/max schema version range excludes their schema's version.
 */
#pragma warning disable 1591
using Meldanix.Logging;
using Meldanix.Core;
using Meldanix.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using Element=Meldanix.Types.Element;
using Meldanix.Workflow;
using Meldanix.Core.License;
using System.Linq;
using System.Runtime.InteropServices;
using Meldanix.Entity.Common;
using Utility=Meldanix.Entity.Utility;

namespace Meldanix.Entity
{
	/// <summary>
	/// Instances are reached through GetRepository; every constructor is private or internal.
	/// </summary>
	public class TypeRepository
	{
		/// <summary>
		/// Static cache of built repositories keyed by data source name, compared
		/// case-insensitively, so "Main" and "MAIN" share one instance; GetRepository and
		/// ClearRepository lock on this dictionary.
		/// </summary>
		private static Dictionary<string,TypeRepository> _mapDataSourceToTR = new Dictionary<string,TypeRepository>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// Data source names whose repository has finished construction at least once in this
		/// process. Names are added at the end of each constructor and nothing here removes them,
		/// so duplicate-definition warnings are written only while the first repository for a name
		/// is being built.
		/// </summary>
		private static List<string> _previouslyLoadedRepositories = new List<string>();
		/// <summary>
		/// Process-wide switch read by bootstrap: when true, every parsed schema is loaded whatever
		/// its product license.
		/// </summary>
		private static bool _includeAllModules = false;
		private const string _dataSourceOverrideMapName = "_entity_dataSourceOverrideMap";
		private string _dataSourceName;
		/// <summary>
		/// Value given to IsQueryable on types parsed from streams; it is false while the two boot
		/// resources load, and bootstrap sets it to true for everything after.
		/// </summary>
		private bool _defaultIsQueryable;
		/// <summary>
		/// Both key banks start null and are created on first use under _keySynch.
		/// </summary>
		private GeneratedKeyBank _transactionIDBank;
		private GeneratedKeyBank _historyIDBank;
		/// <summary>
		/// Types are indexed twice, by ID and by name. AddType writes both maps and RemoveType and
		/// Clear remove from both, so the two maps must stay in step; the Types listing reads the
		/// name map.
		/// </summary>
		private Dictionary<long,EntityType> _typeByIDMap = new Dictionary<long,EntityType>();
		private Dictionary<string,EntityType> _typeByNameMap = new Dictionary<string,EntityType>();
		/// <summary>
		/// Query definitions by name and by ID; a definition whose ID is 0 appears only in the name
		/// map.
		/// </summary>
		private Dictionary<string,QueryDefinition> _queryDefinitions = new Dictionary<string,QueryDefinition>();
		private Dictionary<long,QueryDefinition> _queryDefinitionsByID = new Dictionary<long,QueryDefinition>();
		/// <summary>
		/// IDs of types that AddType rejected as duplicate names; LoadLocalDefinitions clears it
		/// before reading type rows and then skips fields of those types.
		/// </summary>
		private List<long> _duplicateTypeIDs = new List<long>();
		/// <summary>
		/// IDs of relationship rows that were not loaded; their constraint rows are skipped.
		/// Nothing here clears it, so it grows across calls to loadRelationships.
		/// </summary>
		private List<long> _duplicateRelationshipIDs = new List<long>();
		private NotificationList _notifications = new NotificationList();
		/// <summary>
		/// Data set header items by name; the value lists are kept separately in _dataSetValueMap
		/// under the same name.
		/// </summary>
		private Dictionary<string,EntityItem> _dataSets = new Dictionary<string,EntityItem>();
		private Dictionary<string,EntityItemList> _dataSetValueMap = new Dictionary<string,EntityItemList>();
		private Dictionary<string,EntityItemList> _dataSetSecurityMap = new Dictionary<string,EntityItemList>();
		private SchemaList _schemaList = new SchemaList();
		/// <summary>
		/// Fields queued with the ID of the type that owns them; postProcessing resolves them once
		/// all types exist and then empties the list.
		/// </summary>
		private List<KeyValuePair<long,EntityField>> _listPostResolveFields = new List<KeyValuePair<long,EntityField>>();
		/// <summary>
		/// Rows of the entityrepository table in seqnum order, read once by bootstrap;
		/// loadAllRepositories and checkUpdatePackage both scan this list.
		/// </summary>
		private List<EntityItem> _repositoryEntries;
		private Dictionary<string,Relationship> _relationshipsMap = new Dictionary<string,Relationship>();
		private object _thisLock = new object();
		/// <summary>
		/// Next ID for extension types created by AddLocalFieldToType; the first gets 1000001 and
		/// each new one adds 1.
		/// </summary>
		private long _nextExtendedTypeID = 1000001;
		/// <summary>
		/// Local fields that name a data set, collected while local definitions load.
		/// </summary>
		private EntityFieldList _fieldsReferencingDatasets = new EntityFieldList(true);
		private EntityConfigurationLevelAllowed _entityCustomConfigurationLevel;
		/// <summary>
		/// IDs of local types skipped because their schema isn't loaded or their version range
		/// excludes it. The later loaders skip fields, queries and relationships of these types.
		/// Each LoadLocalDefinitions call starts a new list.
		/// </summary>
		private List<long> _listUnlicensedTypes;
		/// <summary>
		/// Raw '^' lines collected while streams are parsed; runNecessaryUpdates processes them
		/// after the repository has been published in the cache.
		/// </summary>
		private List<string> _updatePackages = new List<string>();
		/// <summary>
		/// Guards only the lazy creation of the two key banks.
		/// </summary>
		private object _keySynch = new object();

		/// <summary>
		/// The order is fixed. The name must be set before bootstrap, which reads a setting from
		/// the data source. Bootstrap fills _repositoryEntries, which loadAllRepositories walks.
		/// Local database rows load after all definition resources, so a resource type wins a
		/// type-name clash because AddType keeps the first, while a later query or data set with
		/// the same name replaces the earlier one. Post-processing runs last so every type a queued
		/// field refers to already exists.
		/// </summary>
		internal TypeRepository(string dataSourceName)
		{
			_dataSourceName = dataSourceName;

			this.bootstrap();
			this.loadAllRepositories();
			this.LoadLocalDefinitions(dataSourceName);
			this.recordRepositoryLoad(dataSourceName);
			this.postProcessing();
		}

		/// <summary>
		/// Same sequence as the main constructor, except one definition file takes the place of the
		/// registered repository sources; a null or empty path loads no file. GetRepository uses
		/// this when it is given a file name.
		/// </summary>
		private TypeRepository(string dataSourceName, string definitionFile)
		{
			_dataSourceName = dataSourceName;

			this.bootstrap();

			if ((definitionFile != null) && (definitionFile.Length > 0))
			{
				using (StreamReader textReader = new StreamReader(definitionFile))
				{
					this.LoadFromStream(textReader);
				}
			}
			this.LoadLocalDefinitions(dataSourceName);
			this.recordRepositoryLoad(dataSourceName);
			this.postProcessing();
		}

		/// <summary>
		/// Variant that reads definitions from an already opened reader in place of the registered
		/// sources; LoadFromStream needs that reader's base stream to be seekable.
		/// </summary>
		private TypeRepository(string dataSourceName, StreamReader resourceStream)
		{
			_dataSourceName = dataSourceName;

			this.bootstrap();
			this.LoadFromStream(resourceStream);
			this.LoadLocalDefinitions(dataSourceName);
			this.recordRepositoryLoad(dataSourceName);
			this.postProcessing();
		}

		/// <summary>
		/// Builds a new list on each read, so a caller can't change the map through it.
		/// </summary>
		internal RelationshipList Relationships
		{
			get
			{
				RelationshipList rels=new RelationshipList();
				foreach (Relationship r in _relationshipsMap.Values)
					rels.Add(r);
				return rels;
			}
		}

		/// <summary>
		/// The flag is static, but a change drops only the named data source's cached repository;
		/// the next GetRepository call for that name rebuilds with the new setting. Passing the
		/// current value does nothing.
		/// </summary>
		internal static void SetIncludeAllModules(string dataSourceName, bool includeAllValues)
		{
			if (_includeAllModules != includeAllValues)
			{
				_includeAllModules = includeAllValues;
				ClearRepository(dataSourceName);
			}
		}

		/// <summary>
		/// Non-import form: resolves queued fields without writing them to the data source.
		/// </summary>
		private void postProcessing()
		{
			this.postProcessing(false);
		}
		/// <summary>
		/// Needs the entityrepository type, so it can run only after the boot resources have been
		/// parsed. Sorting by seqnum sets the order in which loadAllRepositories loads the sources.
		/// </summary>
		private void loadRepositoryEntries()
		{
			Query cmd = this.CreateQuery(this.DataSourceName, this.GetType("entityrepository"));
			cmd.AddAllColumnsForType();
			cmd.AddSort("seqnum");
			using (Results r = cmd.Execute())
			{
				this._repositoryEntries = new EntityItemList();
				foreach (EntityItem item in r)
				{
					this._repositoryEntries.Add(item);
				}
			}
		}
		/// <summary>
		/// Each queued field resolves its related type against the finished type maps, given the ID
		/// of its owning type; in import mode it is then persisted as a new field. The list is
		/// emptied afterwards so a later call doesn't resolve the same fields again.
		/// </summary>
		private void postProcessing(bool importMode)
		{
			foreach (KeyValuePair<long,EntityField> kvp in this._listPostResolveFields)
			{
				kvp.Value.postResolveReferencedTypeName(this, kvp.Key);
				if (importMode)
				{
					kvp.Value.PersistAsNew(DataSourceName);
				}
			}
			this._listPostResolveFields.Clear();
		}

		/// <summary>
		/// Returns true only the first time a data source name is recorded; the lock taken is this
		/// instance's lock object.
		/// </summary>
		private bool recordRepositoryLoad(string dataSourceName)
		{
			lock (this._thisLock)
			{
				if (!_previouslyLoadedRepositories.Contains(dataSourceName))
				{
					_previouslyLoadedRepositories.Add(dataSourceName);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True until recordRepositoryLoad has run for the name, which happens at the end of each
		/// constructor; WarnIfFirstLoad depends on it.
		/// </summary>
		private bool FirstTimeRepositoryLoad(string dataSourceName)
		{
			return !_previouslyLoadedRepositories.Contains(dataSourceName);
		}

		/// <summary>
		/// After ClearRepository the name stays recorded, so a rebuilt repository writes none of
		/// these warnings.
		/// </summary>
		private void WarnIfFirstLoad(string message)
		{
			if (this.FirstTimeRepositoryLoad(this.DataSourceName))
			{
				Meldanix.Logging.WarningLogWriter.Write(message);
			}
		}

		/// <summary>
		/// Rows with source type -1 or 100 are skipped; 100 marks the update-package registrations
		/// that checkUpdatePackage handles. Source type 2 reads definition text stored in the data
		/// source by resource name. Otherwise an empty assembly name means the resource name is a
		/// file path, and any other assembly name means the definitions are a resource embedded in
		/// that assembly.
		/// </summary>
		private void loadAllRepositories()
		{
			foreach (EntityItem repoItem in this._repositoryEntries)
			{
				long sourceType = repoItem.GetLongValue("etsourcetype");
				if ((sourceType != -1) && (sourceType != 100))
				{
					string assemblyName = repoItem.GetStringValue("clrassemblyname");
					string resName = repoItem.GetStringValue("etresourcename");
					if (repoItem.GetLongValue("etsourcetype") == 2)
					{
						var prop = this.GetResourceContentByName(this.DataSourceName, resName);
						// The resource text is turned back into bytes with the UTF-8 encoding,
						// which the StreamReader below expects, so LoadFromStream can read it
						// from a seekable MemoryStream, which the two-pass reader needs.
						using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(prop)))
						using (StreamReader reader = new StreamReader(ms))
							this.LoadFromStream(reader);
						continue;
					}
					if (string.IsNullOrEmpty(assemblyName))
					{
						// The path is resolved before it is opened; failures here are not caught,
						// unlike in autoLoadEDD, so they leave the constructor.
						resName = Utility.ResolveBinaryLocation(resName);
						using (var reader = new StreamReader(resName))
							this.LoadFromStream(reader);
						continue;
					}
					assemblyName = Utility.ResolveFullAssemblyName(assemblyName);
					var asm = Assembly.LoadFrom(assemblyName);
					// Manifest resource names are qualified with the assembly's simple name; for
					// example, assembly "Sample.Defs" and resource "types.edd" give
					// "Sample.Defs.types.edd".
					resName = asm.GetName(false).Name + "." + resName;
					using (var reader = new StreamReader(asm.GetManifestResourceStream(resName)))
						this.LoadFromStream(reader);
				}
			}
		}
		/// <summary>
		/// Builds the minimum metadata needed to read everything else. Two embedded resources are
		/// parsed first, and every type they define is marked as a non-queryable type of the
		/// "entity" schema whose keys come from the entitykey table under its own name. Types
		/// parsed from then on default to queryable. Repository entries are read next, because that
		/// query needs the boot types. A further built-in resource follows, and finally each schema
		/// parsed so far is filtered by license and its definitions loaded.
		/// </summary>
		private void bootstrap()
		{
			this._entityCustomConfigurationLevel = this.getEntityCustomizationLevel(this.DataSourceName);
			Assembly baseAssembly = Assembly.GetExecutingAssembly();
			using(var reader = new StreamReader(baseAssembly.GetManifestResourceStream("Meldanix.Entity.DataDefinitions.Schemas.edd")))
				this.LoadFromStream(reader);
			using(var reader = new StreamReader(baseAssembly.GetManifestResourceStream("Meldanix.Entity.DataDefinitions.EntityBoot.edd")))
				this.LoadFromStream(reader);
			foreach (EntityType t in _typeByNameMap.Values)
			{
				t.KeyTableName = "entitykey";
				t.KeyName = t.Name;
				t.SchemaName = "entity";
				t.IsQueryable = false;
			}
			this._defaultIsQueryable = true;
			this.loadRepositoryEntries();
			this.autoLoadEDD(null, "OnBase.edd");
			
			var licenseManager = LicenseManager.GetLicenseManager(this.DataSourceName);
			SchemaList tempList = new SchemaList();
			foreach(Schema schema in this._schemaList)
			{
				bool shouldLoad = false;

				// When include-all is off and the schema's product is Any, Schema.ShouldLoad
				// decides. Otherwise the schema loads when include-all is on, its product is None,
				// or the license manager reports the product licensed.
				if (!TypeRepository._includeAllModules && schema.ProductType == LicenseManager.Product_Any)
				{
					shouldLoad = Schema.ShouldLoad(schema);
				}
				else if (TypeRepository._includeAllModules || (schema.ProductType == LicenseManager.Product_None) || licenseManager.IsProductLicensed(schema.ProductType))
				{
					shouldLoad = true;
				}
				
				// tempList keeps the first schema of each name, so a repeated name loads its
				// definitions only once.
				if (shouldLoad && tempList.Find(schema.Name) == null)
				{
					tempList.Add(schema);
					this.autoLoadEDD(schema.ServerAssemblyName, schema.DefinitionsResourceName);
					// After loading, the schema registered under this name is preferred over the
					// loop's instance. IsLoaded is set only when that schema has at least one
					// type, so a licensed schema whose resource added no types stays unloaded, and
					// LoadLocalDefinitions then treats its types as unlicensed.
					Schema dataSchema = this.FindSchema(schema.Name);
					if (dataSchema == null)
					{
						dataSchema = schema;
					}
					//This property used to just return true, now it returns true if there is any data
					if (dataSchema.Types.Count > 0)
					{
						dataSchema.IsLoaded = true;
					}
				}
			}
		}
		/// <summary>
		/// Any failure is logged and swallowed, so a missing assembly or resource leaves those
		/// definitions out without stopping the build. With an assembly name, the file location is
		/// resolved and the resource is qualified by the assembly's simple name. Without one, the
		/// resource comes from this assembly under the fixed definitions prefix. When a resource is
		/// absent, GetManifestResourceStream returns null and the StreamReader constructor throws,
		/// which lands in the catch.
		/// </summary>
		private void autoLoadEDD(string assemblyName, string resourceName)
		{
			try
			{
				Assembly baseAssembly = null;
				if (!string.IsNullOrEmpty(assemblyName))
				{
					assemblyName = Utility.ResolveBinaryLocation(assemblyName);
					baseAssembly = Assembly.LoadFrom(assemblyName);
					resourceName = baseAssembly.GetName(false).Name + "." + resourceName;
				}
				else 
				{
					baseAssembly = Assembly.GetExecutingAssembly();
					resourceName = "Meldanix.Entity.DataDefinitions." + resourceName;
				}
				using (var reader = new StreamReader(baseAssembly.GetManifestResourceStream(resourceName)))
					this.LoadFromStream(reader);
			}
			catch (Exception ex)
			{
				if (string.IsNullOrEmpty(assemblyName))
				{
					// Placeholder for the log message when the definitions came from this
					// assembly.
					assemblyName = "(Entity)";
				}
				ErrorViewerWriter.Write(-1, string.Format("Entity definition {0} / {1} not load: {2}", assemblyName, resourceName, ex.ToString()), LogLevel.Error);
				ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
			}
		}
		
		public string DataSourceName
		{
			get
			{
				return this._dataSourceName;
			}
		}

		public EntityConfigurationLevelAllowed AllowedConfigurationLevel
		{
			get
			{
				return this._entityCustomConfigurationLevel;
			}
		}

		[Obsolete("Obsolete: Current code loads all internal definitions from a embedded resource or external BIN file. See LoadLocalDefinitions()", false)]
		public void LoadFromDatasource(string datasource)
		{
			//do nothing
		}

		/// <summary>
		/// Reads locally defined metadata from the data source's definition tables. Types come
		/// first, sorted by name; a type whose schema is known but not loaded, or whose version
		/// range excludes the schema's version, is recorded as unlicensed instead of added. Fields
		/// are attached next, unless their type is unlicensed or a rejected duplicate, and a field
		/// that points at an unknown type is logged and skipped. Queries, data sets, notifications
		/// and relationships follow, each called with 0, meaning all rows.
		/// </summary>
		public void LoadLocalDefinitions(string datasource)
		{
			// A new list on each call, so only types skipped during this call count as unlicensed
			// for the loaders that follow.
			this._listUnlicensedTypes = new List<long>();
			Query tq = Query.CreateDataSourceQuery(datasource, GetType("entitytype"));
			tq.AddAllColumnsForType();
			tq.AddSort("etname");
			using (Results results = tq.Execute())
			{
				this._duplicateTypeIDs.Clear();
				foreach(EntityItem item in results)
				{
					Schema s = null;
					EntityType type = new EntityType(item);
					// A schema name that isn't in the schema list leaves whatever Schema the
					// EntityType constructor set; a type with no schema is added without any
					// license or version check.
					if (!string.IsNullOrEmpty(type.SchemaName))
					{
						s = this.FindSchema(type.SchemaName);
						if (s != null)
						{
							type.Schema = s;
						}
					}
					s = type.Schema;
					if (s != null)
					{
						if (!s.IsLoaded)
						{
							this._listUnlicensedTypes.Add(type.ID);
							continue;
						}
						if (!this.itemIsLoadableByVersion(s, item))
						{
							this._listUnlicensedTypes.Add(type.ID);
							continue;
						}
					}
					this.AddType(type);
				}
			}

			Query fq = Query.CreateDataSourceQuery(datasource, GetType("entityfield"));
			fq.AddAllColumnsForType();
			using (Results results = fq.Execute())
			{
				foreach (EntityItem item in results)
				{
					EntityField field = new EntityField(item);
					long linkIndex = item.GetLongValue("entitytypenum");
					EntityType type = null;
					// A field of a type that is neither rejected nor unlicensed must still find
					// its type in the ID map; the owning type's schema version range is then
					// applied to the field row itself.
					if (!this._duplicateTypeIDs.Contains(linkIndex) && !this._listUnlicensedTypes.Contains(linkIndex))
					{
						if (!this._typeByIDMap.TryGetValue(linkIndex, out type))
						{
							ErrorViewerWriter.WriteMessage(string.Format("Invalid EntityType '{0}' on Field '{1}' found in table EntityField.", linkIndex, field.DisplayName));
							continue;
						}
						if (!this.itemIsLoadableByVersion(type.Schema, item))
						{
							continue;
						}
						// Goes through AddLocalFieldToType, which may create an extension type and
						// throws when a type that needs one has no extension name.
						AddLocalFieldToType(type, field);
						if (!string.IsNullOrEmpty(field.DataSetName))
						{
							this._fieldsReferencingDatasets.Add(field);
						}
					}
				}
			}
			loadQueries(0);
			loadDataSets(0);
			loadNotifications(0);
			loadRelationships(0);
		} // end function LoadLocalDefinitions()

		/// <summary>
		/// True when either version bound is positive; used to decide whether notifications and
		/// stored resources need a version check.
		/// </summary>
		private bool itemIsMarkedAsVersionSpecific(EntityItem item)
		{
			long minVer = item.GetLongValue("etminschemaver");
			long maxVer = item.GetLongValue("etmaxschemaver");
			if ((minVer > 0) || (maxVer > 0))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Zero on either side means no bound, and a null schema or a schema version of 0 accepts
		/// every row. For example, with schema version 5: min 3 and max 0 loads, min 6 does not,
		/// and max 4 does not.
		/// </summary>
		private bool itemIsLoadableByVersion(Schema schema, EntityItem item)
		{
			if (schema != null)
			{
				long version = schema.Version;
				if (version != 0)
				{
					long minVer = item.GetLongValue("etminschemaver");
					if (minVer != 0)
					{
						if (version < minVer)
						{
							return false;
						}
					}
					long maxVer = item.GetLongValue("etmaxschemaver");
					if (maxVer != 0)
					{
						if (version > maxVer)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Adds a locally defined field to a type. When flag bit 4 of the base type is clear and
		/// the type isn't user defined, the field also goes onto a separate extension type named by
		/// ExtensionTypeName; the first such field creates that type, which shares the base type's
		/// primary key. The field is added to the base type in every case, and types that are not
		/// user defined are marked as user extended.
		/// </summary>
		public void AddLocalFieldToType(EntityType baseType, EntityField field)
		{
			// If this is a type that requires an extension table to be created, then handle that
			if (((baseType.Flags & 4) == 0) && (!baseType.IsUserDefined))
			{
				// This branch requires an extension type, so a missing name throws instead of
				// falling back to the base type.
				if (string.IsNullOrEmpty(baseType.ExtensionTypeName))
				{
					throw new Exception(string.Format("Target type \"{0}\" has no extension table defined! (adding field: \"{1}\")", baseType.Name, field.Name));
				}
				
				EntityType extType = null;
				// An existing type with the extension name is reused as it stands, without
				// touching the base type's key or its ExtensionType.
				if (!this._typeByNameMap.TryGetValue(baseType.ExtensionTypeName, out extType))
				{
				  // If this is the first extended field, create the entitytype for it
				  EntityField pk = baseType.PrimaryKey;
				  if (pk == null)
				  {
					throw new Exception(string.Format("Target type \"{0}\" has no primary key defined! (adding field: \"{1}\")", baseType.Name, field.Name));
				  }

				  // The first extension type created gets 1000001 and the next 1000002. AddType
				  // runs before the key is attached, so the new type is indexed under its name
				  // before it gets any fields.
				  extType = new EntityType(this._nextExtendedTypeID++, baseType.ExtensionTypeName, "", "");
						  
					this.AddType(extType);

				  extType.AddField(pk);
				  extType.PrimaryKey = pk;
						
				  extType.IsUserExtension = true;

				  // make the primary key of the baseType a relationship to the extended type...
				  baseType.PrimaryKey.ConvertToRelationship(extType.ID);

				  // ...and remember the extType
				  baseType.ExtensionType = extType;
				}

				// Add the local field to the "extension type"...
				extType.AddField(field);
				field.IsUserExtension = true;
			}
			baseType.AddField(field);
			if (!baseType.IsUserDefined)
			{
				baseType.IsUserExtended = true;
			}
			// Marks the field as coming from local definitions, whether or not it went through an
			// extension type.
			field.IsLocal = true;
		}

		/// <summary>
		/// Reloads one query definition with its columns, constraints and sorts by ID; 0 reloads
		/// them all.
		/// </summary>
		public void LoadQuery(long id)
		{
			this.loadQueries(id);
		}

		internal Dictionary<string, QueryDefinition> Queries
		{
			get
			{
				return this._queryDefinitions;
			}
		}


		/// <summary>
		/// Reads query headers, then their columns, constraints and sorts from four tables; id 0
		/// means every query, and any other value restricts each table to that query. Headers that
		/// can't be loaded go into listQueryTypeIDs, and child rows of those queries are skipped.
		/// Every other child row must belong to a query now in _queryDefinitionsByID, because the
		/// indexer lookup throws on an unknown key.
		/// </summary>
		private void loadQueries(long id)
		{
			string dataSourceName = this._dataSourceName;		// we're assuming that we only load definitions from the NON-published DB

			// EntityQuery table - conversions to QueryDefinitions
			Query qQ = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityquery"));
			qQ.AddAllColumnsForType();
			if (id != 0)
			{
				qQ.AddConstraint("entityquerynum", id.ToString());
			}
			List<long> listQueryTypeIDs=new List<long>();
			List<View> viewQueryList = new List<View>();   // full list of view query definitions
			using (Results results = qQ.Execute())
			{
				foreach (EntityItem item in results)
				{
					long typeIndex = item.GetLongValue("entitytypenum");
					if (this._listUnlicensedTypes.Contains(typeIndex))
					{
						// The list receives the query row's own ID, which is what the child-row
						// loops compare against.
						listQueryTypeIDs.Add(item.ID);
					}
					else
					{
						EntityType type = this.GetType(typeIndex);
						if (type == null)
						{
							ErrorViewerWriter.Write(0, string.Format("Type {0} not found for query \"{1}\"; ignoring.  Query not loaded.", typeIndex, item["etqueryname"].ToString()), LogLevel.Error);
							listQueryTypeIDs.Add(item.ID);
						}
						else if (!this.itemIsLoadableByVersion(type.Schema, item))
						{
							listQueryTypeIDs.Add(item.ID);
						}
						else
						{
							// AddQueryDefinition replaces any definition with the same name;
							// IsLocal is set on the new one afterwards.
							QueryDefinition qd = new QueryDefinition(item, type.Name);
							if (!this.AddQueryDefinition(type, qd))
							{
								listQueryTypeIDs.Add(item.ID);
							}
							qd.IsLocal = true;
						}
					}
				} // end foreach () - entityquery
			} // end using - qQ

			// EntityQueryColumn table - conversions to Columns
			Query qC = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityquerycolumn"));
			qC.AddAllColumnsForType();
			// Sorting by query number and then seqnum keeps each query's child rows together and
			// in order, so qd2 and schema2 are looked up only when the query number changes and
			// columns are appended in sequence.
			qC.AddSort("entityquerynum");
			qC.AddSort("seqnum");
			if (id != 0)
			{
				qC.AddConstraint("entityquerynum", id.ToString());
			}
			long id2=-1;
			QueryDefinition qd2=null;
			Schema schema2=null;
			using (Results results = qC.Execute())
			{
				foreach (EntityItem item in results)
				{
					long qnum = item.GetLongValue("entityquerynum");
					if (!listQueryTypeIDs.Contains(qnum))
					{
						if ((qd2==null) || (id2!=qnum))
						{
							qd2 = this._queryDefinitionsByID[qnum];
							id2=qnum;
							// Each child row is checked against the version range of the schema of
							// its query's type.
							schema2 = this.GetType(qd2.TypeName).Schema;
						}

						if (this.itemIsLoadableByVersion(schema2, item))
						{
							Column col = new Column(item);
							qd2.AddColumn(col);
						}
					}					
				} // end foreach () - entityquerycolumn
			} // end using - qC

			// EntityQueryConstraint table - conversions to Constraints
			Query qCN = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityqueryconstraint"));
			qCN.AddAllColumnsForType();
			qCN.AddSort("entityquerynum");
			qCN.AddSort("seqnum");
			if (id != 0)
			{
				qCN.AddConstraint("entityquerynum", id.ToString());
			}
			using (Results results = qCN.Execute())
			{
				// The cache is reset for each table; schema2 is always reassigned together with
				// qd2, so the reset of qd2 forces a fresh schema as well.
				qd2 = null;
				id2=-1;
				foreach (EntityItem item in results)
				{
					long qnum = item.GetLongValue("entityquerynum");
					if (!listQueryTypeIDs.Contains(qnum))
					{
						if ((qd2==null) || (id2!=qnum))
						{
							qd2 = this._queryDefinitionsByID[qnum];
							id2=qnum;
							schema2 = this.GetType(qd2.TypeName).Schema;
						}
						if (this.itemIsLoadableByVersion(schema2, item))
						{
							Constraint con = new Constraint(item);
							qd2.AddConstraint(con);
						}
					}					
				} // end foreach () - entityqueryconstraint
			} // end using - qCN

			// EntityQuerySort table - conversions to Sorts
			Query qSO = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityquerysort"));
			qSO.AddAllColumnsForType();
			qSO.AddSort("entityquerynum");
			qSO.AddSort("seqnum");
			if (id != 0)
			{
				qSO.AddConstraint("entityquerynum", id.ToString());
			}
			using (Results results = qSO.Execute())
			{
				qd2 = null;
				id2=-1;
				foreach (EntityItem item in results)
				{
					long qnum = item.GetLongValue("entityquerynum");
					if (!listQueryTypeIDs.Contains(qnum))
					{
						if ((qd2==null) || (id2!=qnum))
						{
							qd2 = this._queryDefinitionsByID[qnum];
							id2=qnum;
							schema2 = this.GetType(qd2.TypeName).Schema;
						}
						if (this.itemIsLoadableByVersion(schema2, item))
						{
							Sort sort = new Sort(item);
							qd2.AddSort(sort);
						}
					}					
				} // end foreach () - entityquerysort
			} // end using - qSO

			// after ALL query definitions are loaded, resolve any View definitions' field pointers...
			foreach (View view in viewQueryList)
			{
				view.SynchronizeFields();
			}
		} // end function loadQueries()- based on defined data domain

		/// <summary>
		/// Reloads one relationship with its constraints by ID, or all of them when id is 0.
		/// </summary>
		public void LoadRelationships(long id)
		{
			this.loadRelationships(id);
		}

		/// <summary>
		/// Relationship rows whose type is missing, unlicensed or outside the version range are
		/// recorded as skipped, and so are rows whose name is already taken. Loaded relationships
		/// go into the shared name map, their type's list and the local relList. The constraint
		/// pass finds each relationship in relList by ID, so it attaches constraints only to
		/// relationships loaded in this call.
		/// </summary>
		private void loadRelationships(long id)
		{
			RelationshipList relList = new RelationshipList();

			string dataSourceName = this._dataSourceName;		// we're assuming that we only load definitions from the NON-published DB

			// EntityRelationship table - conversions to Relationships
			Query qQ = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityrelationship"));
			qQ.AddAllColumnsForType();
			if (id != 0)
			{
				qQ.AddConstraint("etrelationshipnum", id.ToString());
			}

			using (Results results = qQ.Execute())
			{
				foreach (EntityItem item in results)
				{
					string typeName = item.GetStringValue("ettypename");
					// The type is matched by the ettypename column through Types, which copies the
					// type list for every row.
					EntityType qType = Types.Find(typeName);
					if (qType==null)
					{
						ErrorViewerWriter.Write(0, string.Format("Type \"{0}\" not found for relationship \"{1}\"; ignoring.  Relationship not loaded.", typeName, item["etdisplayname"].ToString()), LogLevel.Error);
						this._duplicateRelationshipIDs.Add(item.ID);
					}
					else if (this._listUnlicensedTypes.Contains(qType.ID))
					{
						this._duplicateRelationshipIDs.Add(item.ID);
					}
					else if (!this.itemIsLoadableByVersion(qType.Schema, item))
					{
						this._duplicateRelationshipIDs.Add(item.ID);
					}
					else
					{
						Relationship r=new Relationship(item);
						r.IsLocal=true;
						try
						{
							// Add throws on a duplicate name before the relationship is added to
							// the type or to relList, so the map keeps the first relationship
							// with that name and the skipped ID is recorded for its constraints.
							this._relationshipsMap.Add(r.Name,r);
							qType.Relationships.Add(r);
							relList.Add(r);
						}
						catch(Exception ex)
						{
							this._duplicateRelationshipIDs.Add(item.ID);
							ErrorViewerWriter.WriteMessage("Failed to add local relationship: " + r.Name + " - skipping\r\n" + ex.Message);
						}
					}
				} // end foreach () - entityrelationship
			} // end using - qQ

			// EntityRelConstraint table - conversions to Constraints
			Query qQC = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entityrelconstraint"));
			qQC.AddAllColumnsForType();
			qQC.AddSort("etrelationshipnum");
			qQC.AddSort("seqnum");
			if (id != 0)
			{
				qQC.AddConstraint("etrelationshipnum", id.ToString());
			}
			using (Results results = qQC.Execute())
			{
				// Rows are sorted by relationship number and then seqnum, so currentR is looked up
				// only when the number changes.
				Relationship currentR=null;
				long currentID=-1;
				foreach (EntityItem item in results)
				{
					long qnum = item.GetLongValue("etrelationshipnum");
					if (!this._duplicateRelationshipIDs.Contains(qnum))
					{
						if ((currentR==null) || (currentID!=qnum))
						{
							currentR = relList.Find(qnum);
							currentID=qnum;
						}
						RelationshipConstraint rcon = new RelationshipConstraint(item);
						currentR.Constraints.Add(rcon);
					}					
				} // end foreach () - entityrelconstraint
			} // end using - qQC
		} // end function loadRelationships()- based on defined data domain

		/// <summary>
		/// id 0 loads every data set; an EntityDataAccess, when given, runs the queries through its
		/// session.
		/// </summary>
		public void LoadDataSet(long id, EntityDataAccess eda = null)
		{
			this.loadDataSets(id, eda);
		}
		/// <summary>
		/// Loads the value rows first, grouped into lists by data set name, then the data set
		/// headers, which decide whether those values stay. A header outside its schema's version
		/// range is not added, and when the schema's version is positive its values are removed as
		/// well; for a header that is kept, values outside the range are dropped one by one. A
		/// header whose name is already cached replaces the old one, with a warning only during the
		/// first build.
		/// </summary>
		private void loadDataSets(long id, EntityDataAccess eda = null)
		{
			string dataSourceName = this._dataSourceName;		// we're assuming that we only load definitions from the NON-published DB

			// Load the Data Set Values
			Query dsvQ = null;
			if (eda != null)
			{
				dsvQ = this.CreateQuery(eda.Session, this.GetType("entitydsvalue"));
			}
			else
			{
				dsvQ = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entitydsvalue"));
			}
			dsvQ.Repository = this;
			dsvQ.AddAllColumnsForType();
			dsvQ.AddColumn("etdatasetnum.etdatasetname");
			// Sorting by data set number and then seqnum makes the values of one set arrive
			// together and in order.
			dsvQ.AddSort("etdatasetnum", true);
			dsvQ.AddSort("seqnum", true);
			if (id != 0)
			{
				dsvQ.AddConstraint("etdatasetnum", id.ToString());
			}		

			Results results = dsvQ.Execute(eda);
			// The starting value only has to differ from the first row's name, so that row always
			// opens a list.
			string oldName = "0x$xx_";
			EntityItemList newSet = null;

			foreach (EntityItem item in results)
			{
				string name = item.GetStringValue("etdatasetnum.etdatasetname");
				// Each name met in this load starts from a new empty list, whether or not one was
				// cached, so reloading a data set replaces its values instead of appending. For
				// example, reloading a set whose table has three value rows leaves exactly those
				// three in its list.
				if (name != oldName)
				{
					if (!this._dataSetValueMap.TryGetValue(name, out newSet))
					{
						newSet = new EntityItemList();
						this._dataSetValueMap.Add(name, newSet);
					}
					else
					{
						newSet = this._dataSetValueMap[name] = new EntityItemList();
					}
					oldName = name;
				}
				item.SetValue("islocal", true);
				item.SetValue("isuserdefined", true);
				newSet.Add(item);
			}

			// Load the Data Sets
			Query dsQ = null;
			if (eda != null)
			{
				dsQ = this.CreateQuery(eda.Session, this.GetType("entitydataset"));
			}
			else
			{
				dsQ = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entitydataset"));
			}
			
			dsQ.AddAllColumnsForType();
			if (id != 0)
			{
				dsQ.AddConstraint("etdatasetnum", id.ToString());
			} 
			else
			{
				dsQ.AddSort("etdatasetname");
			}

			Results dsR = dsQ.Execute(eda);
			// Reads the headers one at a time until GetNextResultItem returns null.
			EntityItem currentItem = dsR.GetNextResultItem();
			while (currentItem !=null)
			{
				string name = currentItem.GetStringValue("etdatasetname");
				bool addDataset = true;
				string schemaName = currentItem.GetStringValue("etschemaname");
				if (StringUtils.IsNotNullOrEmpty(schemaName))
				{
					Schema currentSchema = this._schemaList.Find(schemaName);
					if (!this.itemIsLoadableByVersion(currentSchema, currentItem))
					{
						addDataset = false; 
					}
					// Values are changed only when the schema is known and its version is
					// positive.
					if ((currentSchema != null) && (currentSchema.Version > 0))
					{
						string dataSetName = currentItem.GetStringValue("etdatasetname");
						if (!addDataset)
						{
							this._dataSetValueMap.Remove(dataSetName);
						}
						else if (this._dataSetValueMap.TryGetValue(dataSetName, out newSet))
						{
							// this is imperfect - we'd prefer to remove the invalid values as we load them, but
							// they're in another table and our version info is not
							EntityItemList badValues = new EntityItemList();
							foreach (EntityItem item in newSet)
							{
								if (!this.itemIsLoadableByVersion(currentSchema, item))
								{
									badValues.Add(item);
								}
							}
							// Bad values are gathered in a separate list and removed after the
							// scan, so the scanned list isn't changed while it is enumerated.
							foreach (EntityItem item in badValues)
							{
								newSet.Remove(item);
							}
						}
					}
				}					
				if (addDataset)
				{
					if (this._dataSets.ContainsKey(name))
					{
						this._dataSets.Remove(name);
						this.WarnIfFirstLoad(string.Format("Duplicate dataset name encountered: {0}. New definition overrides existing", name));
					}
					currentItem.SetValue("islocal", true);
					this._dataSets.Add(name, currentItem);
				}					
				currentItem = dsR.GetNextResultItem();
			}
		}
		/// <summary>
		/// Loads every notification row except version-specific rows with owner type 1, whose owner
		/// ID is looked up as a type ID; those are dropped only when that type has a schema whose
		/// version falls outside the row's range. Loaded notifications are appended to the shared
		/// list, which is why RefreshLocalDefinitions clears it before reloading.
		/// </summary>
		private void loadNotifications(long id)
		{
			string dataSourceName = this._dataSourceName;		// we're assuming that we only load definitions from the NON-published DB
			Query nQ = Query.CreateDataSourceQuery(dataSourceName, this.GetType("entitynotification"));
			nQ.Repository = this;
			nQ.AddAllColumnsForType();
			if (id != 0)
			{
				nQ.AddConstraint("etnotificationnum", id.ToString());
			}		

			Results results = nQ.Execute();

			foreach (EntityItem item in results)
			{
				if (this.itemIsMarkedAsVersionSpecific(item) && (item.GetLongValue("etownertype") == 1))
				{
					long typeID = item.GetLongValue("etownerid");
					EntityType typeByID = this.GetType(typeID);
					if ((typeByID != null) && (typeByID.Schema != null))
					{
						if (!this.itemIsLoadableByVersion(typeByID.Schema, item))
						{
							continue;
						}
					}
				}
				item.SetValue("islocal", true);
				this._notifications.Add(new Notification(item));
			}
		}

		/// <summary>
		/// Only notification metadata is refreshed here: the list is cleared and reloaded, then
		/// each type's notifications are cleared. A type refresh returns without doing anything,
		/// and any other metadata type throws.
		/// </summary>
		internal void RefreshLocalDefinitions(long typeID)
		{
			if (typeID == (long)EntityMetadataType.Type)
			{
				return;
			}
			else if (typeID == (long)EntityMetadataType.Notification)
			{
				this._notifications.Clear();
				this.loadNotifications(0);
				foreach (EntityType type in this._typeByIDMap.Values)
				{
					type.ClearNotifications();
				}
				return;
			}
			else
			{
				throw new Exception("Metadata type not (yet?) implemented for RefreshLocalDefintiions: " + typeID.ToString());
			}
		}
		private void clear()
		{
			this._typeByIDMap.Clear();
			this._typeByNameMap.Clear();
			this._queryDefinitionsByID.Clear();
			this._queryDefinitions.Clear();
			this._dataSets.Clear();
			this._dataSetValueMap.Clear();
			this._dataSetSecurityMap.Clear();
			this._notifications.Clear();
			this._fieldsReferencingDatasets.Clear();
			this._relationshipsMap.Clear();
		}

		internal void Clear(EntityType type)
		{
			this._typeByIDMap.Remove(type.ID);
			this._typeByNameMap.Remove(type.Name);
		}

		public Dictionary<string,EntityItem> DataSets
		{
			get
			{
				return this._dataSets;
			}
		}

		/// <summary>
		/// An unknown name gets a new empty list that is stored in the map, so additions to the
		/// returned list are kept; the '*' lines in LoadFromStream rely on this.
		/// </summary>
		public EntityItemList GetDataSetValues(string dataSetName)
		{
			EntityItemList list = null;
			this._dataSetValueMap.TryGetValue(dataSetName, out list);
			if (list == null)
			{
				list = new EntityItemList();
				this._dataSetValueMap.Add(dataSetName, list);
			}
			return list;
		}
		
		/// <summary>
		/// Scans every value and returns the translated literal of the last one whose numeric value
		/// matches; with no match the result is an empty string.
		/// </summary>
		public string GetDataSetLiteral(string dataSetName, long numericValue)
		{
			string retVal = "";
			foreach (EntityItem item in this.GetDataSetValues(dataSetName))
			{
				if (item.GetLongValue("etnumericvalue") == numericValue)
				{
					retVal = item.GetStringValue("etdatasetname");
					retVal = Utility.CheckForStringTranslation(retVal);
				}
			}
			return retVal;
		}

        /// <summary>
        /// Returns the numeric value of the first entry whose literal equals the text, comparing
        /// the translated literal when translateSourceFirst is set, and -1 when nothing matches.
        /// Through GetDataSetValues, an unknown name also gets an empty cached list.
        /// </summary>
        public long GetDataSetValueId(string dataSetName, string literal, bool translateSourceFirst = false)
		{
			foreach (EntityItem item in this.GetDataSetValues(dataSetName))
			{
                string dataSetLiteral = item.GetStringValue("etdatasetname");
				if (translateSourceFirst)
				{
					dataSetLiteral = Utility.CheckForStringTranslation(dataSetLiteral);
				}
				if (dataSetLiteral == literal)
				{
					return item.GetLongValue("etnumericvalue");
				}
			}
			return -1;
		}

		/// <summary>
		/// Unlike GetDataSetValues, an unknown name gets a new empty list that is not stored.
		/// </summary>
		public EntityItemList GetDataSetSecurity(string dataSetName)
		{
			EntityItemList retVal = null;
			this._dataSetSecurityMap.TryGetValue(dataSetName, out retVal);
			if (retVal == null)
			{
				retVal = new EntityItemList();
			}
			return retVal;
		}

		/// <summary>
		/// Drops the cached header and values under the name; the rows in the data source are
		/// untouched.
		/// </summary>
		public void RemoveDataSet(string dataSetName)
		{
			this._dataSets.Remove(dataSetName);
			this._dataSetValueMap.Remove(dataSetName);
		}

		/// <summary>
		/// Copies the name map into a new list on every read, so using it inside a loop repeats the
		/// copy.
		/// </summary>
		public EntityTypeList Types
		{
			get
			{
				EntityTypeList list = new EntityTypeList();
				foreach (EntityType type in this._typeByNameMap.Values)
				{
					list.Add(type);
				}
				return list;
			}
		}
		
		/// <summary>
		/// Sets the repository on the type even when the type is rejected. The first type with a
		/// given name wins: a later one is logged, its ID recorded in _duplicateTypeIDs, and it is
		/// not indexed. An accepted type is attached to its schema when that schema is registered,
		/// which also adds it to the schema's type list that bootstrap counts.
		/// </summary>
		public void AddType(EntityType type)
		{
			type.Repository = this;
			if (this._typeByNameMap.ContainsKey(type.Name))
			{
				ErrorViewerWriter.Write(0, string.Format("Duplicate type name encountered: {0}. New definition will be ignored.", type.Name), LogLevel.Error);
				this._duplicateTypeIDs.Add(type.ID);
			}
			else
			{
				this._typeByIDMap[type.ID] = type;
				this._typeByNameMap[type.Name] = type;
				if (!string.IsNullOrEmpty(type.SchemaName))
				{
					Schema s = this.FindSchema(type.SchemaName);
					if (s != null)
					{
						type.Schema = s;
						s.Types.Add(type);
					}
				}
			}
		}

		internal EntityFieldList DataSetReferences
		{
			get
			{
				return this._fieldsReferencingDatasets;
			}
		}
		public SchemaList Schemas
		{
			get
			{
				return this._schemaList;
			}
		}

		internal Schema FindSchema(string schemaName)
		{
			return this._schemaList.Find(schemaName);
		}
		/// <summary>
		/// Removes the type from the two indexes only; no other structure is changed here.
		/// </summary>
		public void RemoveType(EntityType type)
		{
			this._typeByIDMap.Remove(type.ID);
			this._typeByNameMap.Remove(type.Name);
		}
		
		/// <summary>
		/// Returns null for an unknown name; the map uses the default comparer, so the match is
		/// case-sensitive.
		/// </summary>
		public EntityType GetType(string name)
		{
			EntityType retVal = null;
			this._typeByNameMap.TryGetValue(name, out retVal);
			return retVal;
		}

		public EntityType GetType(long id)
		{
			EntityType retVal = null;
			this._typeByIDMap.TryGetValue(id, out retVal);
			return retVal;
		}

		/// <summary>
		/// Linear scan that compares each type's Name with the given table name using
		/// culture-sensitive CompareTo; returns the first match in ID-map order, or null.
		/// </summary>
		public EntityType GetTypeFromTableName(string tableName)
		{
			foreach (EntityType type in this._typeByIDMap.Values)
			{
				if (type.Name.CompareTo(tableName) == 0)
				{
					return type;
				}
			}
			return null;
		}
		
		public void AddFieldToType(EntityType type, EntityField field)
		{
			type.AddField(field);
		}
		
		///<param name="session"> The session may be passed to some internal methods, such as query-by-example methods, that use the session to perform lookups. Can be null</param> 
		public Query CreateQuery(ISession session, EntityType type)
		{
			return new Query(this, session, type);
		}
		/// <summary>
		/// Built against a data source name instead of a session, with the repository set so the
		/// query resolves its types here.
		/// </summary>
		public Query CreateQuery(string dataSourceName, EntityType type)
		{
			Query q = Query.CreateDataSourceQuery(dataSourceName, type);
			q.Repository = this;
			return q;
		}

		public Query CreateQuery(ISession session, string queryName)
		{
			return this.CreateQuery(session, queryName, null);
		}

		/// <summary>
		/// A name that starts with '#' is read as a query ID, so "#42" looks up ID 42; any other
		/// name is looked up by name. Both lookups use the indexer, so an unknown query throws
		/// KeyNotFoundException, and non-numeric text after '#' throws from Convert.ToInt64.
		/// </summary>
		public Query CreateQuery(ISession session, string queryName, Dictionary<string,string> namedParameters)
		{
			QueryDefinition qd = null;
			if ((queryName.Length > 0) && (queryName[0] == '#'))
			{
				long qid = Convert.ToInt64(queryName.Substring(1));
				qd = this._queryDefinitionsByID[qid];
			}
			else
			{
				qd = this._queryDefinitions[queryName];
			}
			return Query.CreateFromQueryDef(this, session, qd, namedParameters);
		}

		/// <summary>
		/// Without a type name, or with one that isn't found, the query gets an empty
		/// TransientSources list and runs from the SQL text alone.
		/// </summary>
		public Query CreateQueryFromSQL(ISession session, string typeName, string sql)
		{
			EntityType type = null;
			if (!string.IsNullOrEmpty(typeName))
			{
				type = GetType(typeName);
			}

			Query query=new Query(this, session, type);
			if (type == null)
			{
				query.TransientSources = new List<string>();
			}
			query.SQL=sql;
			return query;
		}

		public Query CreateQueryFromInlineDefinition(ISession session, string queryString)
		{
			return CreateQueryFromInlineDefinition(session, session.DataSourceName, queryString);
		}

		public Query CreateQueryFromInlineDefinition(string dataSourceName, string queryString)
		{
			return CreateQueryFromInlineDefinition (null, dataSourceName, queryString);
		}
		
		private Query CreateQueryFromInlineDefinition(ISession session, String dataSourceName, string queryString)
		{
			Query retVal=null;

			queryString=queryString.Substring(1);		// strip off @

			bool includeID=false;
			
			if (queryString[0]=='@')
			{
				includeID=true;
				queryString=queryString.Substring(1);
			}
			int dotpos = queryString.IndexOf(':');
			if (dotpos!=-1)
			{
				EntityType type=GetType(queryString.Substring(0,dotpos));
				if (type == null)
					throw new Exception("Inline query type not found: " + queryString.Substring(0, dotpos));

				if (session == null)
				{
					retVal = this.CreateQuery(dataSourceName, type);
				}
				else 
				{
					retVal = this.CreateQuery(session, type);
				}
				string fields = queryString.Substring(dotpos + 1);
				if (fields == "*")
				{
					retVal.AddAllColumnsForType();
#region FogBugz 111555
					retVal.AddAllTextColumnsForType();
#endregion //FogBugz 111555
				}
				else
				{
					retVal.AddColumns(fields);
					if (includeID)
					{
						// The second and third entries of the column list receive the aliases ID
						// and Name; the '*' form sets no aliases.
						retVal.Columns[1].ResultAlias="ID";
						retVal.Columns[2].ResultAlias="Name";
					}
				}
			}
			else
			{
				dotpos=queryString.IndexOf('.');
				if (dotpos!=-1)
				{
					throw new Exception("@type.field syntax has been obsoleted, use @type:fieldlist");
				}
				else
				{
					throw new Exception(string.Format("Invalid inline query string: \"{0}\"", queryString));
				}
			}
			return retVal;
		} // end function CreateQueryFromInlineDefinition

		/// <summary>
		/// A later definition replaces an earlier one of the same name: the old one is removed from
		/// its type and from the name map, with a warning only during the first build. The new one
		/// is then indexed by name, by ID when that is non-zero, and attached to its type, found
		/// through TypeName when no type is passed; an unknown type throws. It returns true
		/// whenever it returns.
		/// </summary>
		public bool AddQueryDefinition(EntityType queryType, QueryDefinition queryDef)
		{
			if (this._queryDefinitions.ContainsKey(queryDef.Name))
			{
				if (queryType == null)
				{
					queryType = this.GetType(queryDef.TypeName);
				}
				queryType.RemoveQueryDefinition(this._queryDefinitions[queryDef.Name]);
				this._queryDefinitions.Remove(queryDef.Name);
				// The ID entry removed is the one under the new definition's ID, so re-adding a
				// query with the same name and ID doesn't collide in the ID map.
				if (this._queryDefinitionsByID.ContainsKey(queryDef.ID))
				{
					this._queryDefinitionsByID.Remove(queryDef.ID);
				}
				this.WarnIfFirstLoad(string.Format("Duplicate query name encountered: {0}. New definition overrides existing", queryDef.Name));
			}

			this._queryDefinitions.Add(queryDef.Name, queryDef);
			if (queryDef.ID != 0)
			{
				this._queryDefinitionsByID.Add(queryDef.ID, queryDef);
			}
			if (queryType == null)
			{
				queryType = this.GetType(queryDef.TypeName);
			}
			if (queryType == null)
			{
				throw new Exception("Type name " + queryDef.TypeName + " not found for query definition: " + queryDef.Name);
			}
			queryType.AddQueryDefinition(queryDef);
			return true;
		}

		/// <summary>
		/// Both lookups use the indexer and throw on an unknown key.
		/// </summary>
		public QueryDefinition FindQuery(string queryName)
		{
			return this._queryDefinitions[queryName];
		}

		public QueryDefinition FindQuery(long id)
		{
			return this._queryDefinitionsByID[id];
		}

		/// <summary>
		/// Removes the definition from the two maps only; it stays attached to its type.
		/// </summary>
		public void RemoveQuery(long id)
		{
			QueryDefinition qd = this._queryDefinitionsByID[id];
			this._queryDefinitionsByID.Remove(id);
			this._queryDefinitions.Remove(qd.Name);
		}

		
		public static TypeRepository GetRepository(string dataSourceName)
		{
			return GetRepository(dataSourceName, "");
		}

		public static TypeRepository GetRepository(ISession session)
		{
			return GetRepository(session.DataSourceName, "");
		}
		
		/// <summary>
		/// Returns the cached repository or builds one. A null or empty file name builds from the
		/// registered sources; otherwise the named definition file takes their place.
		/// </summary>
		public static TypeRepository GetRepository(string dataSourceName, string binaryFileName)
		{
			// The lookup is done under the lock, so two threads that both miss do not
			// build the repository twice. Update packages run after the repository has been
			// published in the map, and still inside the lock.
			if (_mapDataSourceToTR == null)
			{
				// Recreates the static map if it has been set to null.
				_mapDataSourceToTR = new Dictionary<string, TypeRepository>(StringComparer.InvariantCultureIgnoreCase);
			}

			TypeRepository TR = null;
			lock (_mapDataSourceToTR)
			{
				if (!_mapDataSourceToTR.TryGetValue(dataSourceName, out TR))
				{
					if ((binaryFileName == null) || (binaryFileName.Length == 0))
					{
						TR = new TypeRepository(dataSourceName);
					}
					else
					{
						TR = new TypeRepository(dataSourceName, binaryFileName);
					}
					_mapDataSourceToTR.Add(dataSourceName, TR);
					// Update packages may import definitions and write repository rows; while they
					// run, callers for every data source wait on the lock.
					TR.runNecessaryUpdates();
				}
			}

			return TR;
		} // end function GetRepository()

		/// <summary>
		/// Static method to clear out the repository definitions for a specific data source.  Then next call to GetRepository will reload.
		/// </summary>
		/// <param name="dataSourceName">Recipient of the TR call.</param>
		/// <returns>True if the call succeeded.</returns>
		public static bool ClearRepository(string dataSourceName)
		{
			// Returns false when the map is absent or holds no repository for the name; instances
			// already handed out keep their old definitions.
			if (_mapDataSourceToTR == null)
			{
				return false;
			}

			lock (_mapDataSourceToTR)
			{
				if (_mapDataSourceToTR.Remove(dataSourceName))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Returns null when the type has no extension type; otherwise reads the item by ID with
		/// every column reachable through the primary key, which AddLocalFieldToType turned into a
		/// relationship to the extension type.
		/// </summary>
		public EntityItem GetExtendedItem(ISession session, EntityType baseType, long id)
		{
			if (baseType.ExtensionType == null)
				return null;

			Query q = new Query(this, session, baseType);
			q.AddAllRelatedColumns(baseType.PrimaryKey.Name);
			return q.GetItem(id);
		}

		public EntityItem CreateItem(ISession session, EntityType type)
		{
			return this.CreateItem(session, type, (string)null, false);
		}

		public EntityItem CreateItem(ISession session, EntityType type, bool fillNulls)
		{
			return this.CreateItem(session, type, (string)null, fillNulls);
		}

		/// <summary>
		/// Creates an item of the type, binds it to the session and fills default values. The
		/// optional column list holds comma-separated field paths; for each path with more than one
		/// fragment, the related item is followed and its final field value is copied under the
		/// full path name. Single-fragment names are ignored, and a path whose related item is
		/// missing leaves that value unset.
		/// </summary>
		public EntityItem CreateItem(ISession session, EntityType type, string columnList, bool fillNullsWithDefaultValues)
		{
			EntityItem item = type.CreateItem(session);
			item.SetSession(session);
			item.FillInDefaultValues(session, fillNullsWithDefaultValues);

			if (!string.IsNullOrEmpty(columnList))
			{
				string[] fieldArray = columnList.Split(new char[]{','});
				foreach (string fieldName in fieldArray)
				{
					FieldAddress fa=new FieldAddress(type,fieldName);
					if (fa.FragmentCount>1)
					{
						// NOTE: we're not doing a query, meaning
						// chained queries
						EntityItem ei = item.GetRelatedItem(session, fa.LocalAddress);
						if (ei!=null)
						{
							EntityField efi=fa.ResolveFinalField(this);
							item.SetValue(fieldName, ei.GetValue(efi.ColumnName));
						}
					}
				}
			}
			return item;
		} // end function CreateItem()

		private EntityItem getItem(ISession session, EntityType type, long id, string columnList)
		{
			Query q = new Query(this, session, type);
			q.UserSecureQuery = false;
			q.UseParameters = true;					// HA-HA!  We've just CRIPPLED the parameter optimization, as we need it for the session/user bag
			if ((columnList==null) || (columnList.Length==0))
			{
				q.AddAllColumnsForType();
			}
			else
			{
				if (columnList[0]=='@')
				{
					columnList=columnList.Substring(1);
					QueryDefinition qd = null;
					if (this._queryDefinitions.TryGetValue(columnList, out qd))
					{
						foreach(Column c in qd.Columns)
						{
							q.AddColumn(c);
						}
					}

				}
				else
				{
					string[] fieldArray = columnList.Split(new char[]{','});
					foreach (string fieldName in fieldArray)
					{
						if (fieldName=="*")
						{
							q.AddAllColumnsForType();
						}
						else if (fieldName=="**")
						{
							q.AddAllColumnsForType();
                            #region FogBugz 111555
							q.AddAllTextColumnsForType();
                            #endregion //FogBugz 111555
						}
						else
						{
							q.AddColumn(fieldName, fieldName, 0);
						}
					}
				}
			}
			EntityItem item = q.GetItem(id);
			if ((item!=null) && (!type.IsGeneric))
			{
				EntityItem specItem = type.CreateItem(session);
				item.Copy(specItem);
				item = specItem;
			}
			return item;
		}

		/// <summary>
		/// The keys may be a PropertyBag or an Element; anything else is passed on as a null
		/// Element.
		/// </summary>
		private EntityItem getItem(ISession session, EntityType type, object keyCollection)
		{
			PropertyBag bag = keyCollection as PropertyBag;
			Element elem = keyCollection as Element;

			Query q = new Query(this, session, type);
			q.UserSecureQuery = false;
			q.UseParameters = true;					// HA-HA!  We've just CRIPPLED the parameter optimization, as we need it for the session/user bag
			q.AddAllColumnsForType();

			EntityItem item = ((bag != null) ? q.GetItem(bag) : q.GetItem(elem));

			if ((item!=null) && (!type.IsGeneric))
			{
				EntityItem specItem = type.CreateItem(session);
				item.Copy(specItem);
				item = specItem;
			}
			return item;
		}

		public EntityItem GetItem(ISession session, EntityType type, PropertyBag keyBag)
		{
			return this.getItem(session, type, keyBag);
		}

		public EntityItem GetItem(ISession session, EntityType type, Element keys)
		{
			return this.getItem(session, type, keys);
		}

		public EntityItem GetItem(ISession session, EntityType type, long id, string columnList)
		{
			return this.getItem(session,type,id,columnList);
		}

		public EntityItem GetItem(ISession session, EntityType type, long id)
		{
			return this.getItem(session,type,id,null);	// uses ALL columns
		}

		public EntityItem GetItem(ISession session, string type, long id)
		{
			return this.getItem(session,this.GetType(type),id,null);	// uses ALL columns
		}

		internal bool TryGetEntityType(long id, out EntityType type)
		{
			return _typeByIDMap.TryGetValue(id, out type);
		}

		internal bool TryGetEntityType(string typeName, out EntityType type)
		{
			return _typeByNameMap.TryGetValue(typeName, out type);
		}

		/// <summary>
		/// Returns a new list of the notifications whose owner type, compared as an int, and owner
		/// ID both match.
		/// </summary>
		internal NotificationList GetNotifications(NotificationSources sourceType, long id)
		{
			NotificationList nList = new NotificationList();
			foreach (Notification n in _notifications)
			{
				if ((n.OwnerType == (int) sourceType) && (n.OwnerID == id))
				{
					nList.Add(n);
				}
			}
			return nList;
		} // end function GetNotifications()

		public long WriteToEventLog(ISession session, DateTime dateTime, long eventType, long subType, long appType, long reftypeid, long refitemid, string username, string description)
		{
			return WriteToEventLog(session,dateTime,eventType,subType,appType,reftypeid,refitemid,username,description,null,0);
		}

		/// <summary>
		/// The row goes to the referenced type's own event-log type when that type is known,
		/// otherwise to the entityeventlog type. An eventID of 0 draws a new key from the
		/// transaction bank. The ID is passed through the "_useID" value before saving, and the
		/// saved item's ID is returned.
		/// </summary>
		internal long WriteToEventLog(ISession session, DateTime dateTime, long eventType, long subType, long appType, long reftypeid, long refitemid, string username, string description, EntityDataAccess eda, long eventID)
		{
			EntityType parentType=this.GetType(reftypeid);
			EntityType t1=null;
			if (parentType!=null)
			{
				t1=parentType.EventLogType;
			}
			else
			{
				t1 = GetType("entityeventlog");
			}
			EntityItem ei=t1.CreateItem(session);
			ei.SetValue("entitytypenum",reftypeid);
			ei.SetValue("etitemid",refitemid);
			ei.SetValue("eteventdate",dateTime);
			ei.SetValue("eteventtype",eventType);
			ei.SetValue("etsubtype",subType);
			ei.SetValue("etapptype",appType);
			ei.SetValue("username",username);
			ei.SetValue("etdescription",description);
			if (eventID == 0)
			{
				eventID = GetNextTransactionKey();
			}
			ei.SetValue("_useID", eventID);
			ei.Save(eda);
			return ei.ID;
		} // end function WriteToEventLog()

		/// <summary>
		/// Takes the timestamp from the data source's clock and uses an empty user name when there
		/// is no session; sub type and app type are 0.
		/// </summary>
		public long WriteToEventLog(ISession session, long eventType, long reftypeid, long refitemid, string description)
		{
			DateTime ns = Meldanix.Core.DataSource.GetDataSourceTime(this.DataSourceName);
			string username = ((session == null) ? "" : session.User.Name);
			return this.WriteToEventLog(session, ns, eventType, 0, 0, reftypeid, refitemid, username, description);
		}

		public long WriteToEventLog(ISession session, long eventType, long reftypeid, long refitemid, string description, EntityDataAccess eda, long eventID)
		{
			string username = ((session == null) ? "" : session.User.Name);
			DateTime ns = Meldanix.Core.DataSource.GetDataSourceTime(this.DataSourceName);
			return this.WriteToEventLog(session, ns, eventType, 0, 0, reftypeid, refitemid, username, description, eda, eventID);
		}

		/// <summary>
		/// Builds the item from the element, always takes a new transaction key, and saves without
		/// a data access object.
		/// </summary>
		public long WriteToEventLog(ISession session, EntityType logType, Element logEntry)
		{
			EntityItem ei=logType.CreateItem(logEntry);
			ei.SetValue("_useID", GetNextTransactionKey());
			ei.Save();
			return ei.ID;
		}

		/// <summary>
		/// Builds a history query from the arguments, then adds the constraints the options supply:
		/// exact transaction number, "aftertransactionnum" as a strict lower bound, event date
		/// bounds, user, and start and end values. Type and item filters from the options apply
		/// only when no type name is passed. Values containing '*' become LIKE patterns, and at
		/// most maxItems rows go into the returned element. A type name that isn't registered
		/// throws, since the ID is read from a null type.
		/// </summary>
		public Element GetHistory(ISession session, string typeName, long itemID, Element historyOptions, long maxItems)
		{
			EntityType historyType=GetType("entityitemhistory");

			// build query
			Query q=this.CreateQuery(session, historyType);
			q.AddAllColumnsForType();
			if (typeName.Length>0)
			{
				q.AddConstraint("entitytypenum",this.GetType(typeName).ID);
			}
			if (itemID!=0)
			{
				q.AddConstraint("etitemid",itemID);
			}
			if (historyOptions!=null)
			{
				addConstraintIfSpecified(q, historyOptions, "ettransactionnum");
				if (historyOptions.ContainsProperty("aftertransactionnum"))
				{
					// For example, aftertransactionnum 120 gives ettransactionnum > 120.
					q.AddConstraint("ettransactionnum",Convert.ToInt64(historyOptions["aftertransactionnum"]),QueryOperator.GreaterThan);
				}
				addConstraintIfSpecified(q, historyOptions, "eteventdate", QueryOperator.GreaterThanOrEqual);
				addConstraintIfSpecified(q, historyOptions, "eteventdate", QueryOperator.LessThanOrEqual);
				addConstraintIfSpecified(q, historyOptions, "username");
				addConstraintIfSpecified(q, historyOptions, "etstartvalue");
				addConstraintIfSpecified(q, historyOptions, "etendvalue");
				if (typeName.Length==0)
				{
					if (historyOptions.ContainsProperty("typename"))
					{
						q.AddConstraint("entitytypenum",GetType(historyOptions["typename"].ToString()).ID);
					}
					else
					{
						addConstraintIfSpecified(q, historyOptions, "entitytypenum");
					}
					addConstraintIfSpecified(q, historyOptions, "etitemid");
				}
			}
			Results r=q.Execute();

			Element history=r.ToElement(maxItems);

			return history;
		}

		/// <summary>
		/// Same pattern as GetHistory, for the event log: a null type means entityeventlog, and the
		/// options may filter on event date, user, app type and description, with '*' wildcards.
		/// </summary>
		public Element GetEvents(Session session, EntityType eventLogType, string typeName, long itemID, Element eventLogOptions, long maxItems)
		{
			if (eventLogType == null)
			{
				eventLogType = GetType("entityeventlog");
			}

			// build query
			Query q = this.CreateQuery(session, eventLogType);
			q.AddAllColumnsForType();
			if (typeName.Length > 0)
			{
				q.AddConstraint("entitytypenum",this.GetType(typeName).ID);
			}
			if (itemID != 0)
			{
				q.AddConstraint("etitemid",itemID);
			}
			if (eventLogOptions != null)
			{
				addConstraintIfSpecified(q, eventLogOptions, "eteventdate", QueryOperator.GreaterThanOrEqual);
				addConstraintIfSpecified(q, eventLogOptions, "eteventdate", QueryOperator.LessThanOrEqual);
				addConstraintIfSpecified(q, eventLogOptions, "username");
				addConstraintIfSpecified(q, eventLogOptions, "etapptype");
				addConstraintIfSpecified(q, eventLogOptions, "etdescription");
				if (typeName.Length == 0)
				{
					if (eventLogOptions.ContainsProperty("typename"))
					{
						q.AddConstraint("entitytypenum", this.GetType(eventLogOptions["typename"].ToString()).ID);
					}
					else
					{
						addConstraintIfSpecified(q, eventLogOptions, "entitytypenum");
					}
					addConstraintIfSpecified(q, eventLogOptions, "etitemid");
				}
			}
			Results r = q.Execute();

			Element events = r.ToElement(maxItems);

			return events;
		}

		/// <summary>
		/// Adds nothing when the property is absent. Only equality constraints turn wildcards into
		/// LIKE, so "ad*" becomes LIKE "ad%"; with any other operator the value is used unchanged.
		/// </summary>
		private void addConstraintIfSpecified(Query query, Element source, string propertyName, QueryOperator op)
		{
			object objValue = source[propertyName];
			if (objValue != null)
			{
				string strValue = objValue.ToString();
				if (op == QueryOperator.Equals)
				{
					if (strValue.Contains("*"))
					{
						op = QueryOperator.Like;
						strValue = strValue.Replace('*', '%');
					}
				}
				query.AddConstraint(propertyName, strValue, op);
			}
		}

		private void addTextConstraintIfSpecified(Query query, Element source, bool startValue)
		{
			string suffix = startValue ? "etstartvalue" : "etendvalue";
			object objEtcValue = source[suffix];
			if (objEtcValue != null)
			{
				QueryOperator op = QueryOperator.Equals;
				string strValue = objEtcValue.ToString();
				if (op == QueryOperator.Equals)
				{
					if (strValue.Contains("*"))
					{
						op = QueryOperator.Like;
						strValue = strValue.Replace('*', '%');
					}
				}
				query.AddConstraint(suffix, strValue, op, QueryConnector.Or, 1, 0);
				query.AddConstraint(startValue ? "etstarttextnum.entitytext" : "etendtextnum.entitytext", strValue, op, QueryConnector.None, 0, 1);
			}
		}

		private void addConstraintIfSpecified(Query query, Element source, string propertyName)
		{
			addConstraintIfSpecified(query, source, propertyName, QueryOperator.Equals);
		}
		
		internal void LoadFromStream(StreamReader sr)
		{
			LoadFromStream(sr, false, false);
		}

		/// <summary>
		/// Makes two passes over the same stream, which must be seekable. The first pass reads only
		/// type ('&gt;'), schema ('@') and update ('^') lines, so every type in the stream exists
		/// before any field or query refers to it. The second pass rewinds and reads every line,
		/// sending each line to the most recent type, query, relationship or data set above it.
		/// View lines are built after both passes. In import mode each parsed object is also
		/// persisted and, when asked, each finished type's table synchronized.
		/// </summary>
		internal void LoadFromStream(StreamReader sr, bool importMode, bool autoSynchronizeTypes)
		{
			char[] trimChars={' ','\t','\b'};
			string ddline;
			EntityType currentType = null;
			QueryDefinition currentQuery=null;
			Relationship currentRelationship=null;
			EntityItemList currentDataset=null;
			DataSet currentDS = null;
			List<string> deferredViewLoads = new List<string>();     // View definitions need fields from a type that haven't yet been defined

			// The types parsed in the first pass are kept in streamTypes in file order, and in the
			// second pass each '>' line takes the next entry of that list. A duplicate name that
			// AddType rejects keeps its place in the list, so the mapping does not shift.
			List<EntityType> streamTypes = new List<EntityType>();

			// First: testing for Type derivations
			while((ddline=sr.ReadLine())!=null)
			{
				// first trim any trailing or leading spaces/tabs
				ddline=ddline.Trim(trimChars);

				// Lines that are empty after trimming spaces, tabs and backspaces are ignored in
				// both passes.
				if (ddline.Length == 0)
					continue;

				// A "<<STOP>>" line ends the first pass; the remaining lines are read through
				// before the loop exits.
				if (ddline=="<<STOP>>")
				{
					// STOP
					while((ddline=sr.ReadLine())!=null)
						;
					break;
				}
			
				if (ddline[0]=='>')
				{
					// a new type
					currentType = EntityType.FromResource(this,ddline);
					// Types take the current default, which bootstrap switches from false to true
					// after the boot resources.
					currentType.IsQueryable = this._defaultIsQueryable;
					if (importMode)
					{
						currentType.IsUserDefined = true;
						currentType.PersistAsNew(DataSourceName);
					}
					AddType(currentType);
					streamTypes.Add(currentType);
					continue;
				}

				if (ddline[0]=='@')
				{
					// a new schema (a set of autoloaded type definitions
					Schema s=Schema.FromResource(this, ddline);
					this._schemaList.Add(s);
					continue;
				}
				if (ddline[0] == '^')
				{
					// a new update package request
					this._updatePackages.Add(ddline);
					continue;
				}
			}

			// Rewinds the base stream for the second pass.
			sr.BaseStream.Position=0;
			sr.BaseStream.Seek(0,System.IO.SeekOrigin.Begin);
			bool first=true;
			currentType=null;

			int listIndex=0;

			// Second: the actual definitions
			while((ddline=sr.ReadLine())!= null)
			{
				// first trim any trailing or leading spaces/tabs
				ddline=ddline.Trim(trimChars);

				if (ddline.Length == 0)
					continue;

				// Line types are upper-cased, so 'v' and 'V' both mark views.
				char type=char.ToUpper(ddline[0]);
				// Only the first non-blank line is checked: if its first character's code is above
				// 256, that character is dropped and the next one gives the line type; a line made
				// of that character alone is skipped.
				if (first)
				{
					first=false;
					if (type>256)
					{
						if (ddline.Length==1)
							continue;

						type=char.ToUpper(ddline[1]);
						ddline=ddline.Substring(1);		// remove the FF1234 bytes
					}
				}

				// In the second pass "<<STOP>>" ends the loop, and the lines after it are not
				// parsed.
				if (ddline=="<<STOP>>")
				{
					// STOP
					break;
				}
			
				if (type==':')
				{
					deferredViewLoads.Add(string.Format("{0}{1}|{2}",type,currentType.ID,ddline.Substring(1)));
					continue;
				}

				if (type=='V')
				{
					// The line is kept whole, with its leading character, and handled after the
					// pass.
					deferredViewLoads.Add(ddline);
					continue;
				}

				switch (type)
				{
					case '>':
						{
							// Reaching a new type means the previous one is complete, so in import
							// mode with synchronization on, the previous type's table is
							// synchronized first; the last type is handled after the loop.
							if (importMode && autoSynchronizeTypes && (currentType != null))
							{
								EntityAdminDataAccess edda = new EntityAdminDataAccess(DataSourceName);
								edda.SynchronizeDatabaseTable(currentType.TableName, currentType.Fields);
							}

							// This picks up the type by position in streamTypes rather than by
							// parsing the line again. For example, the third '>' line in the file
							// maps to streamTypes[2], the type parsed from that line in the first
							// pass.
							currentType = streamTypes[listIndex++];
							currentType.resolveSecurityType(this);
							break;
						}

					case '?':
						{
							// The previous query is persisted only when the next one starts, and
							// the last one after the loop. Starting a query clears the current
							// relationship, so the '=' and '!' lines that follow go to the query.
							if (importMode && (currentQuery != null))
							{
								currentQuery.IsLocal = true;
								currentQuery.PersistAsNew(DataSourceName);
							}

							currentQuery=QueryDefinition.FromResource(this,ddline);
							currentRelationship=null;
							this.AddQueryDefinition(null, currentQuery);
							break;
						}

					case '=':
						{
							// A constraint goes to the current query when there is one, otherwise
							// to the current relationship; with neither, it is dropped.
							if (currentQuery != null)
							{
								Constraint con = Constraint.FromResource(this,ddline);
								currentQuery.AddConstraint(con);
							}
							else if (currentRelationship != null)
							{
								RelationshipConstraint rcon = RelationshipConstraint.FromResource(this,ddline);
								currentRelationship.Constraints.Add(rcon);
							}
							break;
						}

					case '-':
						{
							// It's a field
							EntityField field = EntityField.FromResource(this, ddline);
							currentType.AddField(field);
							// Blech!  Have to do this!! (hah-hah)
							if (field.RelatedTypeID == -1)
							{
								this._listPostResolveFields.Add(new KeyValuePair<long,EntityField>(currentType.ID, field));
							}
							else if (importMode)
							{
								field.IsLocal = true;
								field.PersistAsNew(DataSourceName);
							}
							break;
						}

					case '+':
						{
							Column col = Column.FromResource(this,ddline);
							// Columns go to the current query, so a '+' line must follow a '?'
							// line.
							currentQuery.AddColumn(col);
							break;
						}

					case '!':
						{
							Sort sort=Sort.FromResource(this, ddline);
							if (currentQuery!=null)
								currentQuery.AddSort(sort);
							else if (currentRelationship != null)
								currentRelationship.Sorts.Add(sort);
							break;
						}

					case '/':
						{
							// The relationship is added to the list of the type with its TypeID
							// and replaces any map entry of the same name. It clears the current
							// query so that the constraints and sorts that follow go to the
							// relationship.
							Relationship r = Relationship.FromResource(this,ddline);
							this.GetType(r.TypeID).Relationships.Add(r);
							currentRelationship=r;
							currentQuery=null;
							this._relationshipsMap[r.Name] = r;
							break;
						}

					case '*':
					{
						// GetDataSetValues creates and stores the empty list that the following
						// '$' lines fill; Add on _dataSets throws if a data set of that name is
						// already loaded.
						currentDS=DataSet.FromResource(this,ddline);
						currentDataset=this.GetDataSetValues(currentDS.Name);
						this._dataSets.Add(currentDS.Name,currentDS);
						if (importMode)
						{
							currentDS.PersistAsNew(DataSourceName);
						}
						break;
					}

					case '$':
						{
							// It's an EntityDSValue...
							EntityItem value = DataSet.ValueFromResource(this,ddline,currentDS.ID);
							// Each value is built with the current data set's ID and appended to
							// its list; in import mode the ID is set to 0 before saving.
							currentDataset.Add(value);
							if (importMode)
							{
								value.ID = 0;
								value.Save();
							}
							break;
						}

				} // end switch
			} // end while LoadFromStream
				
			// Now finish up any View definitions that are awaiting type definitions...
			if (deferredViewLoads.Count>0)
			{
				foreach (string ddl in deferredViewLoads)
				{
					ddline=ddl;
					char type=ddline[0];

					if (type==':')
					{
						throw new Exception("Not implemented - research");
					}
					else
					{
						// Strips the leading 'V' or 'v' before parsing.
						ddline=ddline.Substring(1);
					}

					if (type=='V')
					{
						// The view is built only after every type of the stream exists, and is
						// registered as a type with the current queryable default.
						View v = View.FromResource(this, ddline);
						v.IsQueryable = this._defaultIsQueryable;
						this.AddType(v);
					}
				}
			}

			deferredViewLoads.Clear();

			// In import mode the type and query still open at the end are finished the same way as
			// the earlier ones, and queued fields are resolved and persisted now instead of by the
			// constructor.
			if (importMode)
			{
				if ((currentType != null) && autoSynchronizeTypes)
				{
					EntityAdminDataAccess edda = new EntityAdminDataAccess(DataSourceName);
					edda.SynchronizeDatabaseTable(currentType.TableName, currentType.Fields);
				}
				if (currentQuery!=null)
				{
					currentQuery.IsLocal = true;
					currentQuery.PersistAsNew(DataSourceName);
				}
				this.postProcessing(importMode);
			}
		}

		/// <summary>
		/// Processes the collected '^' lines in the order they were parsed.
		/// </summary>
		private void runNecessaryUpdates()
		{
			foreach(string upgrade in this._updatePackages)
			{
				this.checkUpdatePackage(upgrade);
			}
		}
		/// <summary>
		/// Reads a '^' line as fields: schema name, CLR assembly, resource name, dll name, class
		/// name and current product version. Nothing happens unless the schema is registered and
		/// loaded. The installed version comes from the matching repository row with source type
		/// 100, or is -1 when there is none, and the package runs when that is below the current
		/// version; for example, installed 3 and current 5 constructs the package with (3, 5).
		/// After an import the row is created if needed and its producttype and versionnum set to
		/// the current version. Returns false only for an unknown or unloaded schema.
		/// </summary>
		private bool checkUpdatePackage(string ddline)
		{
			ResourceEntry re=new ResourceEntry(ddline);
			string schemaName = re.GetStringAt(0);
			Schema schema = this.Schemas.Find(schemaName);
			if ((schema == null) || !schema.IsLoaded)
			{
				return false;
			}

			long currentProductVersion = re.GetLongAt(5);
			string clrAssembly = re.GetStringAt(1);
			string resourceName=re.GetStringAt(2);
			string dllName=re.GetStringAt(3);
			string className=re.GetStringAt(4);

			// Now determine if the resourceName is registered correctly
			EntityItem registeredRepository = null;
			long imownVersion = -1;
			foreach (EntityItem item in this._repositoryEntries)
			{
				if ((item.GetLongValue("etsourcetype") == 100) && (item.GetStringValue("clrassemblyname") == clrAssembly) && (item.GetStringValue("etresourcename") == resourceName))
				{
					registeredRepository = item;
					imownVersion=item.GetLongValue("producttype");
					break;
				}
					
			}

			if ((registeredRepository == null) || (imownVersion < currentProductVersion))
			{
				// NEW or UPDATE packages...
				Assembly asm;

				// A name not ending in ".dll", in any case, gets the extension appended, so "Pkg"
				// becomes "Pkg.dll".
				if (!dllName.ToLower().EndsWith(".dll"))
				{
					// old-fashioned from the start of this dev effort: assumed to be in source base path
					dllName=dllName+".dll";
				}
					
				try
				{
					asm=Assembly.LoadFrom(dllName);
				}
				catch(Exception)
				{
					// If loading by the given name fails, the same name is tried again under this
					// assembly's base path.
					asm=Assembly.LoadFrom(Utility.GetExecutingAssemblyBasePath() + dllName);
				}

				Type t = asm.GetType(className);
				if (t == null)
				{
					// If the class isn't found by its given name, the dll name field is used as a
					// namespace prefix, so "Pkg" and "Updater" give "Pkg.Updater".
					className = re.GetStringAt(3) + "." + className;
					t = asm.GetType(className);
				}

				// The package class must expose a constructor that takes the installed and current
				// versions as longs, and the created object must be an UpdatePackage.
				ConstructorInfo ci=t.GetConstructor(new Type[] {typeof(long),typeof(long)});
				UpdatePackage up = ci.Invoke(new object[] {imownVersion, currentProductVersion}) as UpdatePackage;
				up.Repository = this;
				if (up.OKToImport())
				{
					up.ImportResource(this, clrAssembly, resourceName);

					up.PostImportProcessing();

					if (registeredRepository == null)
					{
						// New registrations get source type 100, which loadAllRepositories skips,
						// and seqnum 1000; the _repositoryEntries list in memory is not updated.
						registeredRepository = this.CreateItem(null, this.GetType("entityrepository"));
						registeredRepository["clrassemblyname"] = clrAssembly;
						registeredRepository["etresourcename"] = resourceName;
						registeredRepository["etsourcetype"] = 100L;
						registeredRepository["seqnum"] = 1000;
					}

					registeredRepository["producttype"] = currentProductVersion;
					registeredRepository["versionnum"] = currentProductVersion;
					registeredRepository.Save();
				}
			}
			return true;
		}

		private bool boolValue(string[] parts, int ix)
		{
			bool isTrue=false;
			if ((parts.Length>ix) && (parts[ix]!=null) && (parts[ix].Length>0) && Convert.ToInt64(parts[ix])==1)
				isTrue=true;

			return isTrue;
		}

		private long longValue(string[] parts, int ix)
		{
			if ((parts.Length>ix) && (parts[ix]!=null) && (parts[ix].Length>0))
			{
				return Convert.ToInt64(parts[ix]);
			}
			return 0;
		}

		/// <summary>
		/// Writes metadata back out in the definition text format. Modes 0 and 4 write types and
		/// then data sets: mode 0 only those of the schema named by specificName, mode 4 all except
		/// those of the "entity" schema. Mode 1 writes one type, mode 2 one data set, mode 3 one
		/// query and mode 6 one relationship, each named by specificName; any other mode returns an
		/// empty string. A type without a published type number first gets one looked up from its
		/// table name.
		/// </summary>
		public string CreateBinaryResource(long mode, string specificName)
		{
			StringBuilder sb=new StringBuilder(128);
			switch (mode)
			{
				case 4:
				case 0:
				{
					bool isSpecific=(mode==0);
					foreach (EntityType t in this.Types)
					{
						bool include=false;
						if (isSpecific)
						{
							if (specificName==t.SchemaName) 
								include=true;
						}
						else if (t.SchemaName!="entity")
							include=true;

						if (include)
						{
							if (t.PublishedTypeNum == 0)
							{
								Dictionary<long,string> targetIds = new Dictionary<long,string>();
								long pubType = EntityDataAccess.GetPublishedTypeID(t.TableName, ref targetIds);
								t.PublishedTypeNum = pubType;
							}
							sb.Append(t.ToResource());
						}
					}
				
					foreach (EntityItem ds in this.DataSets.Values)
					{
						string schemaName = ds.GetStringValue("schemaname");
						bool include=false;
						if (isSpecific) 
						{
							if (specificName==schemaName) 
								include=true;
						}
						else if (schemaName!="entity")
							include=true;
						if (include)
						{
							DataSet dds=new DataSet(ds);
							sb.Append(dds.ToResource());
						}
					}
				}
					break;

				case 1:
				{
					// The single-item modes expect specificName to exist: an unknown type leaves t
					// null, and the data set, query and relationship lookups use indexers that
					// throw on an unknown key.
					EntityType t=this.GetType(specificName);
					if (t.PublishedTypeNum == 0)
					{
						Dictionary<long,string> targetIds = new Dictionary<long,string>();
						long pubType = EntityDataAccess.GetPublishedTypeID(t.TableName, ref targetIds);
						t.PublishedTypeNum = pubType;
					}
					sb.Append(t.ToResource());
					break;
				}

				case 2:
				{
					DataSet dds=new DataSet(this.DataSets[specificName]);
					sb.Append(dds.ToResource());
					break;
				}

				case 3:
				{
					QueryDefinition qd=this._queryDefinitions[specificName];
					sb.Append(qd.ToResource(this));
					break;
				}

				case 6:
				{
					Relationship r=this._relationshipsMap[specificName];
					sb.Append(r.ToResource());
					break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Converts one element into definition text, choosing the parser by the element's name; an
		/// unrecognized name gives an empty string.
		/// </summary>
		public string CreateBinaryResource(long mode, Element resource)
		{
			StringBuilder sb=new StringBuilder(32);

			if ((resource.Name=="Schema") || (resource.Name=="Schemas"))
			{
				Schema schema=new Schema(resource);
				sb.Append(schema.ToResource());
			}
			else if (resource.Name=="Types")
			{
				EntityType t=new EntityType(this, resource);
				sb.Append(t.ToResource());
			}
			else if (resource.Name=="FieldList")
			{
				EntityField field=new EntityField(resource);
				sb.Append(field.ToResource(this));
			}
			else if (resource.Name=="RelationshipList")
			{
				Relationship r=new Relationship(resource);
				sb.Append(r.ToResource());
			}
			else if (resource.Name=="QueryList")
			{
				QueryDefinition qd=new QueryDefinition(resource);
				sb.Append(qd.ToResource(this));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns the stored text of one resource row, selected by its number.
		/// </summary>
		public string GetResourceContentByID(string dataSourceName, long id)
		{
			Query q = this.CreateQueryFromInlineDefinition(dataSourceName, "@entityresource:entitytext");
			q.AddConstraint("etresourcenum", id);
			return q.ExecuteForSingleStringValue("entitytext");
		}

		/// <summary>
		/// Returns the text of the first row with the given display name that passes the version
		/// check, or an empty string. A row is skipped only when it is marked version-specific, its
		/// etownertype value matches a type whose schema has a positive version, and that version
		/// is outside the row's range.
		/// </summary>
		public string GetResourceContentByName(string dataSourceName, string name)
		{
			Query q = this.CreateQueryFromInlineDefinition(dataSourceName, "@entityresource:entitytext");
			q.AddConstraint("etdisplayname", name);
			using(Results rs = q.Execute())
			{
				foreach(var item in rs)
				{
					if (this.itemIsMarkedAsVersionSpecific(item))
					{
						var typeID = item.GetLongValue("etownertype");
						if (typeID !=0)
						{
							EntityType t = this.GetType(typeID);
							Schema s = ((t == null) ? null : t.Schema);
							if ((s != null) && (s.Version> 0)  && !this.itemIsLoadableByVersion(s, item))
							{
								continue;       // skip the resource if this schema version can't use it
							}
						}
					}
					return item.GetStringValue("entitytext");
				}
			}

			return "";
		}

		/// <summary>
		/// The map lives in the session's cache, so an override applies only to that session; a
		/// later call for the same data source name replaces the earlier override.
		/// </summary>
		public static void SetAlternateDatasourceOverride(Session session, string dataSourceName, string overrideName)
		{
			Dictionary<string, string> overrideMap = null;
			if (!session.Cache.TryGetItem<Dictionary<string, string>>(CacheKey.EntityDataSourceOverrideMap, out overrideMap))
			{
				overrideMap = new Dictionary<string, string>();
				session.Cache.AddItem(CacheKey.EntityDataSourceOverrideMap, overrideMap);
			}
			overrideMap[dataSourceName] = overrideName;
		}

		/// <summary>
		/// Returns the override stored for the data source in the session's cache, or the name
		/// passed in when there is none.
		/// </summary>
		internal static string CheckForAlternateDatasourceOverride(ISession session, string dataSourceName)
		{
			Dictionary<string, string> overrideMap = new Dictionary<string, string>();
			if (Utility.BadCast(session).Cache.TryGetItem<Dictionary<string, string>>(CacheKey.EntityDataSourceOverrideMap, out overrideMap))
			{
				string value = null;
				if ((overrideMap != null) && (overrideMap.TryGetValue(dataSourceName, out value)))
				{
					dataSourceName = value;
				}
			}
			return dataSourceName;
		}

		/// <summary>
		/// Double-checked creation: the unlocked null test skips the lock once the bank exists, and
		/// the second test inside the lock keeps two threads from both creating one. Keys are then
		/// drawn from the bank.
		/// </summary>
		internal long GetNextTransactionKey()
		{
			if (this._transactionIDBank == null)
			{
				lock (this._keySynch)
				{
					if (this._transactionIDBank == null)
					{
						this._transactionIDBank = new GeneratedKeyBank(DataSourceName, 555, 100);
					}
				}
			}
			return this._transactionIDBank.GetNextKey();
		}

		/// <summary>
		/// Same lazy creation as GetNextTransactionKey, for the history key bank with its own
		/// arguments.
		/// </summary>
		internal long GetNextHistoryKey()
		{
			if (this._historyIDBank == null)
			{
				lock (this._keySynch)
				{
					if (this._historyIDBank == null)
					{
						this._historyIDBank = new GeneratedKeyBank(DataSourceName, 556, 100);
					}
				}
			}
			return this._historyIDBank.GetNextKey();
		}

		/// <summary>
		/// Runs the statement through an admin data access on this data source and returns what
		/// ExecuteNonQuery reports.
		/// </summary>
		public long ExecuteAsAdmin(string sql)
		{
			EntityAdminDataAccess eda = new EntityAdminDataAccess(this._dataSourceName);
			return eda.NewDataOperation().ExecuteNonQuery(sql);
		}

		private EntityConfigurationLevelAllowed getEntityCustomizationLevel(string dataSourceName)
		{
			// Load up db or app params
			string sql = "Select etsettingvalue from dranerel.entityappsettings where entitytypenum = 0 and etsettingname = 'AllowLocalDefinitions'";
			// Only 1 and 2 are accepted, after trimming, so " 2 " gives 2; a missing row,
			// non-numeric text or any other number gives None.
			var db = new EntityDataAccess(dataSourceName).NewDataOperation();
			var co = new CompiledOperation(sql);
			var setting = db.ExecuteScalar(co);
			long value = 0;
			if (setting != null && long.TryParse(setting.ToString().Trim(), out value)) 
			{
				if (value == 1 || value == 2)
				{
					return (EntityConfigurationLevelAllowed)value;
				}
			}
			return EntityConfigurationLevelAllowed.None;
		}


		private EntityType DataSetEntityType
		{
			get
			{
				return GetType("entitydataset");
			}
		}

		private EntityType DataSetValueEntityType
		{
			get
			{
				return GetType("entitydsvalue");
			}
		}

		/// <summary>
		/// Null when the name is unknown or the cached item is not a DataSet.
		/// </summary>
		public DataSet GetDataSet(string name)
		{
			EntityItem item = null;
			if (this.DataSets.TryGetValue(name, out item))
			{
				return item as DataSet;
			}
			return null;
		}

		public long CreateDataSet(Element ds)
		{
			return this.CreateDataSet(ds, true);
		}
			
		/// <summary>
		/// Takes the value list from the element's "values" property; when that property is absent
		/// or not a list, no values are written.
		/// </summary>
		public long CreateDataSet(Element ds, bool reassignNumericValues)
		{
			ElementList values = ds.GetProperty("values") as ElementList;
			return CreateDataSet(ds, values, reassignNumericValues);
		}

		/// <summary>
		/// Inserts the header and writes the new number back into both the element and the item,
		/// then applies the value changes. It then drops the cached copy by name and reloads that
		/// one set from the data source, so the cache matches what was stored.
		/// </summary>
		public long CreateDataSet(Element ds, ElementList values, bool reassignNumericValues)
		{
			EntityDataAccess eda = new EntityDataAccess(this._dataSourceName);

			DataSet item = DataSetEntityType.CreateItem(ds) as DataSet;
			long dataSetNum = eda.Insert(item);
			ds.SetProperty("etdatasetnum", dataSetNum);
			item.SetValue("etdatasetnum", dataSetNum);

			this.PerformCreateUpdateDeletesOnTheDataSetValues(eda, item, values, reassignNumericValues);
			
			this.RemoveDataSet(item.GetStringValue("etdatasetname"));
			this.LoadDataSet(dataSetNum);

			return dataSetNum;
		}

		public void UpdateDataSet(Element ds)
		{
			this.UpdateDataSet(ds, true);
		}

		public void UpdateDataSet(Element ds, bool reassignNumericValues)
		{
			ElementList values = ds.GetProperty("values") as ElementList;
			this.UpdateDataSet(ds, values, reassignNumericValues);
		}

		/// <summary>
		/// Before writing, incoming values are matched to the cached values by literal, and each
		/// match not marked for deletion takes the cached row number and numeric value, so an
		/// existing literal is updated instead of inserted. For example, cached "Red" with row 7
		/// and value 2, sent with row 0, becomes an update of row 7 that keeps value 2. The header
		/// is then updated, the value changes applied and the set reloaded.
		/// </summary>
		public void UpdateDataSet(Element ds, ElementList values, bool reassignNumericValues)
		{
			EntityDataAccess eda = new EntityDataAccess(this._dataSourceName);

			long dataSetNum = Convert.ToInt64(ds.GetProperty("etdatasetnum"));

			DataSet item = DataSetEntityType.CreateItem(ds) as DataSet;

			string dataSetName = Convert.ToString(ds.GetProperty("etdatasetname"));
			EntityItemList oldValues = null;
			this._dataSetValueMap.TryGetValue(dataSetName, out oldValues);
			if ((oldValues != null) && (values != null))
			{
				foreach (EntityItem oldValue in oldValues)
				{
					// The match is used only when it is a non-empty ElementList, and its first
					// element is the one adjusted.
					ElementList newValue = values.FindByProperty("etdatasetname", Convert.ToString(oldValue["etdatasetname"])) as ElementList;
					if (newValue != null && newValue.Count > 0)
					{
						Element newValueValues = newValue[0] as Element;
						if (Convert.ToInt64(newValueValues["etdatasetvaluenum"]) >= 0)
						{
							newValueValues["etdatasetvaluenum"] = oldValue["etdatasetvaluenum"];
							newValueValues["etnumericvalue"] = oldValue["etnumericvalue"];
						}
					}
				}
			}

			eda.Update(item);

			this.PerformCreateUpdateDeletesOnTheDataSetValues(eda, item, values, reassignNumericValues);

			this.RefreshDataSet(dataSetNum);
		}

		/// <summary>
		/// Finds the data set by exact name and reloads it into the cache by ID; returns that ID,
		/// or 0 when no row matches.
		/// </summary>
		public long FindDataSetByNameAndReload(string dataSetName)
		{
			Query q = Query.CreateDataSourceQuery(this._dataSourceName, this.GetType("entitydataset"));
			q.AddAllColumnsForType();
			q.AddConstraint("etdatasetname", dataSetName);
			Results rs = q.Execute();
			if (EnumerableUtils.HasItems<EntityItem>(rs))
			{
				EntityItem item = rs.GetNextResultItem();
				this.loadDataSets(item.ID);
				return item.ID;
			}
			return 0;
		}

		/// <summary>
		/// The cached copy is found by ID with a linear scan and removed by name before reloading;
		/// if it isn't cached, the load simply adds it.
		/// </summary>
		public void RefreshDataSet(long id, EntityDataAccess eda = null)
		{
			foreach (EntityItem item in this.DataSets.Values)
			{
				if (item.ID == id)
				{
					this.RemoveDataSet(item["etdatasetname"].ToString());
					break;
				}
			}
			this.LoadDataSet(id, eda);
		}

		/// <summary>
		/// Deletes in the data source first, then drops the cached header and values.
		/// </summary>
		public void DeleteDataSet(long id)
		{
			EntityDataAccess eda = new EntityDataAccess(this._dataSourceName);
			eda.DeleteDataSet(id);

			foreach (EntityItem item in this.DataSets.Values)
			{
				if (item.ID == id)
				{
					this.RemoveDataSet(item["etdatasetname"].ToString());
					break;
				}
			}
		}

		private void PerformCreateUpdateDeletesOnTheDataSetValues(EntityDataAccess da, DataSet dataSet, ElementList values)
		{
			this.PerformCreateUpdateDeletesOnTheDataSetValues(da, dataSet, values, true);
		}

		/// <summary>
		/// Applies each element's change according to the sign of its etdatasetvaluenum: 0 inserts,
		/// a positive number updates that row, and a negative number deletes the row with its
		/// absolute value, so -12 deletes row 12. Each element is first tied to the data set's ID,
		/// and a null list changes nothing. A new value whose numeric value is 0 gets one from
		/// GetNextDataSetValueNum when reassignNumericValues is set. The largest current value is
		/// read once and carried by reference, so several inserts in one call get distinct values.
		/// </summary>
		private void PerformCreateUpdateDeletesOnTheDataSetValues(EntityDataAccess da, DataSet dataSet, ElementList values, bool reassignNumericValues)
		{
			if (values != null)                // don't change anything
			{
				long currentLargestValue = this.GetLargestDataSetValueNum(dataSet.GetStringValue("etdatasetname"));

				foreach (Element element in values)
				{
					// be sure our etdatasetvaluenum matches our parent datasetnum
					element["etdatasetnum"] = dataSet.ID;
					long id = Convert.ToInt64(element["etdatasetvaluenum"]);
					EntityItem item = this.DataSetValueEntityType.CreateItem(element);
					if (id == 0)
					{
						if (reassignNumericValues && (item.GetLongValue("etnumericvalue")==0))
						{
							item.SetValue("etnumericvalue", this.GetNextDataSetValueNum(dataSet, ref currentLargestValue));
						}
						id = da.Insert(item);
					}
					else if (id > 0)
					{
						da.Update(item);
					}
					else if (id < 0)
					{
						item.ID = -id;
						da.Delete(item);
					}
				}
			}
		}

		/// <summary>
		/// Largest numeric value among the set's cached values, or 0 when there are none or none is
		/// positive; through GetDataSetValues, an unknown name also gets an empty cached list.
		/// </summary>
		internal long GetLargestDataSetValueNum(string dataSetName)
		{
			EntityItemList currentValues = this.GetDataSetValues(dataSetName);
			long currentLargestValue = 0;
			foreach (EntityItem value in currentValues)
			{
				long currentValue = value.GetLongValue("etnumericvalue");
				if (currentValue > currentLargestValue)
				{
					currentLargestValue = currentValue;
				}
			}
			return currentLargestValue;
		}

		/// <summary>
		/// Advances the running maximum and returns it. Starting from 0, the first value is 1. When
		/// flag bit 1 of the data set is set, values double, giving 1, 2, 4, 8; otherwise they
		/// count up by one, so 4 is followed by 5.
		/// </summary>
		internal long GetNextDataSetValueNum(DataSet ds, ref long currentLargestValue)
		{
			if (currentLargestValue == 0)
			{
				currentLargestValue += 1;
			}
			else if ((ds.GetLongValue("flags") & 1) == 1)
			{
				currentLargestValue *= 2;
			}
			else
			{
				currentLargestValue += 1;
			}
			return currentLargestValue;
		}
	} // end type TypeRepository
} // end namespace Meldanix.Entity
#pragma warning restore 1591
