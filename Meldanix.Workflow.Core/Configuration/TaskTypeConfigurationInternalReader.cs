/*
 * Reads the stored configuration of one workflow task, an action row or a rule row, for a fixed
 * scope and sub-scope. Callers pass the row to SetDataObject. It checks the row's scope, records
 * its task id and builds an adapter that matches the row type. Until then the task id is zero and
 * the adapter is null. Property reads go through maps that the provider cache keeps per row type
 * and scope. On first use they are turned into case-insensitive name/value dictionaries and kept
 * for this instance. The two nested adapters work out related-document or related-portfolio
 * settings from the row's flag columns and the task's configuration properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Data;
using FenteLor;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using LegacyDataObject = Meldanix.Data.DataObject;

namespace Meldanix.Workflow.Core.Configuration
{
	/// <summary>
	/// Tdataobject is the row type. SetDataObject treats action as an action and any other type as
	/// a ruletable, so only those two are handled.
	/// </summary>
	internal class TaskTypeConfigurationInternalReader<Tdataobject> : ITaskTypeConfigurationInternalReader
		where Tdataobject : LegacyDataObject
	{
		/// <summary>
		/// Kept from the constructor and not read anywhere in this class.
		/// </summary>
		private readonly String _dataSourceName;
		/// <summary>
		/// Every data object passed to SetDataObject must carry exactly this scope. It is also the
		/// key for every provider cache lookup.
		/// </summary>
		private readonly ScopeAndSubScope _scope;
		private readonly TaskConfigurationDataAccess _dataAccess;
		private readonly IPortfolioRelationService _portfolioRelationService;
		private readonly IPortfolioRelationServiceCache _portfolioRelationServiceCache;
		private readonly ITaskConfigurationProviderCache _providerCache;

		/// <summary>
		/// Current row and its adapter, both replaced on each SetDataObject call.
		/// </summary>
		private Tdataobject _dataObject;
		private ITaskDataObjectAdapter _dataObjectAdapter;

		/// <summary>
		/// Id of the current row. All property, XML, keyword and panel lookups use it as the key.
		/// </summary>
		private Int64 _taskId;
		/// <summary>
		/// Name/value pairs for every task in the scope, built once by GetNameValuePairs and never
		/// rebuilt. A later SetDataObject for another task of the same scope reuses it and only
		/// changes the id that is looked up.
		/// </summary>
		private Dictionary<Int64, Dictionary<String, Object>> _taskId2NameValuePairs;

		/// <summary>
		/// Column-to-getter table that ReadColumn uses. It is static, so each closed generic type
		/// (action reader, ruletable reader) holds one copy. The table lists columns of both
		/// tables, and each getter casts the row to the table the column belongs to. A column
		/// missing from this table makes ReadColumn throw, so a new readable column must be added
		/// here.
		/// </summary>
		private static readonly IReadOnlyDictionary<DatabaseColumn, Func<Tdataobject, Object>> _dbColumns2Delegate = new Dictionary<DatabaseColumn, Func<Tdataobject, Object>>()
		{
			{ action.Columns.ACTIONHELP, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).actionhelp },
			{ action.Columns.ACTIONDESC, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).actiondesc },
			{ action.Columns.DLLNAME, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).dllname },
			{ action.Columns.FORMNUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).formnum },
			{ action.Columns.FUNCTIONNAME, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).functionname },
			{ action.Columns.ITEMTYPENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).itemtypenum },
			{ action.Columns.KEYVALUECHAR, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).keyvaluechar },
			{ action.Columns.KEYTYPENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).keytypenum },
			{ action.Columns.KEYTYPENUM2, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).keytypenum2 },
			{ action.Columns.KEYWORDNUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).keywordnum },
			{ action.Columns.KEYOPERATOR, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).keyoperator },
			{ action.Columns.LCNUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).lcnum },
			{ action.Columns.NOTETYPENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).notetypenum },
			{ action.Columns.NOTILISTNUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).notilistnum },
			{ action.Columns.PQUEUENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).pqueuenum },
			{ action.Columns.STATENUMFROM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).statenumfrom },
			{ action.Columns.STATENUMTO, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).statenumto },
			{ action.Columns.SCOPE, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).scope },
			{ action.Columns.FLAGS, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).flags },
			{ action.Columns.FLAGS2, o => WorkflowUtils.GetDataObjectAs<Tdataobject, action>(o).flags2 },
			{ ruletable.Columns.ANSWERKEYTYPE, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).answerkeytype },
			{ ruletable.Columns.BUTTON1TEXT, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).button1text },
			{ ruletable.Columns.BUTTON2TEXT, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).button2text },
			{ ruletable.Columns.BUTTON3TEXT, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).button3text },
			{ ruletable.Columns.DEFAULTBUTTON, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).defaultbutton },
			{ ruletable.Columns.DLLNAME, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).dllname },
			{ ruletable.Columns.FLAGS, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).flags },
			{ ruletable.Columns.FUNCTIONNAME, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).functionname },
			{ ruletable.Columns.ITEMTYPENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).itemtypenum },
			{ ruletable.Columns.KEYOPERATOR, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).keyoperator },
			{ ruletable.Columns.NOTETYPENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).notetypenum },
			{ ruletable.Columns.QUESTIONTEXT, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).questiontext },
			{ ruletable.Columns.STATENUM, o => WorkflowUtils.GetDataObjectAs<Tdataobject, ruletable>(o).statenum },
		};

		/// <summary>
		/// Checks every dependency before storing it. The scope is not validated because every
		/// later read is keyed by it anyway.
		/// </summary>
		public TaskTypeConfigurationInternalReader(
			String dataSourceName,
			ScopeAndSubScope scope,
			TaskConfigurationDataAccess dataAccess,
			IPortfolioRelationService portfolioRelationService,
			IPortfolioRelationServiceCache portfolioRelationServiceCache,
			ITaskConfigurationProviderCache providerCache)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			Guard.DoNotVerify(scope);
			Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
			Guard.VerifyArgumentNotNull(portfolioRelationService, nameof(portfolioRelationService));
			Guard.VerifyArgumentNotNull(portfolioRelationServiceCache, nameof(portfolioRelationServiceCache));
			Guard.VerifyArgumentNotNull(providerCache, nameof(providerCache));
			_dataSourceName = dataSourceName;
			_scope = scope;
			_dataAccess = dataAccess;
			_portfolioRelationService = portfolioRelationService;
			_portfolioRelationServiceCache = portfolioRelationServiceCache;
			_providerCache = providerCache;
		}

		/// <summary>
		/// Binds the reader to one row. Call it before any read that needs the row, the task id or
		/// the adapter. A row from another scope throws and leaves the previous row, id and adapter
		/// in place.
		/// </summary>
		public void SetDataObject(Tdataobject dataObject)
		{
			var taskScope = WorkflowUtils.GetTaskScope(dataObject);
			if (!taskScope.Equals(_scope))
				throw new InvalidOperationException(String.Format("Scopes do not match {0}:{1} != {2}:{3}", taskScope.Scope, taskScope.SubScope, _scope.Scope, _scope.SubScope));
			_dataObject = dataObject;
			_taskId = WorkflowUtils.GetTaskId(_dataObject);

			// The adapter is picked by the generic type, not the runtime row. In the action branch
			// `this` is a TaskTypeConfigurationInternalReader<action>, so the cast gives the
			// reader itself. This lets the adapter call back into the private property and keyword
			// lookups.
			if (typeof(Tdataobject) == typeof(action))
			{
				var actionDO = GetDataObjectAs<action>();
				_dataObjectAdapter = new ActionDataObjectAdapter(actionDO, this as TaskTypeConfigurationInternalReader<action>, _dataAccess, _portfolioRelationService, _portfolioRelationServiceCache);
			}
			else
			{
				var ruleDO = GetDataObjectAs<ruletable>();
				_dataObjectAdapter = new RuleDataObjectAdapter(ruleDO, this as TaskTypeConfigurationInternalReader<ruletable>, _dataAccess, _portfolioRelationService, _portfolioRelationServiceCache);
			}
		}

		/// <summary>
		/// Returns the row's task type in one of three forms. A Guid is returned as is, or it is
		/// mapped to an ActionType or a RuleType. The cast through Object lets the generic method
		/// return a concrete type, and any other Tresult throws.
		/// </summary>
		public Tresult GetTaskType<Tresult>()
		{
			var taskType = WorkflowUtils.GetTaskType(_dataObject);
			Type resultType = typeof(Tresult);
			if (resultType == typeof(Guid))
			{
				return (Tresult)(Object)taskType;
			}
			else if (resultType == typeof(ActionType))
			{
				return (Tresult)(Object)WorkflowUtils.GetActionTypeFromActionTypeID(taskType);
			}
			else if (resultType == typeof(Meldanix.Workflow.Tasks.RuleType))
			{
				return (Tresult)(Object)WorkflowUtils.GetRuleTypeFromRuleTypeID(taskType);
			}
			throw new Exception(String.Format("Unsupported task type: {0}", typeof(Tresult)));
		}

		/// <summary>
		/// The scalar overloads go through the converting generic TryGetValue. The array overloads
		/// go through TryGetArrayValue, which only matches a stored array of exactly the requested
		/// type.
		/// </summary>
		public bool TryGetValue(String key, out Boolean value)
		{
			return TryGetValue<Boolean>(key, out value);
		}

		public bool TryGetValue(String key, out Int64 value)
		{
			return TryGetValue<Int64>(key, out value);
		}

		public bool TryGetValue(String key, out Int64[] value)
		{
			return TryGetArrayValue(key, out value);
		}

		public bool TryGetValue(String key, out String value)
		{
			return TryGetValue<String>(key, out value);
		}

		public bool TryGetValue(String key, out Boolean[] value)
		{
			return TryGetArrayValue(key, out value);
		}

		public bool TryGetValue(String key, out String[] value)
		{
			return TryGetArrayValue(key, out value);
		}

		public bool TryGetValue(String key, out IItemID value)
		{
			return TryGetValue<IItemID>(key, out value);
		}

		public bool TryGetValue(String key, out IItemID[] value)
		{
			return TryGetArrayValue(key, out value);
		}

		/// <summary>
		/// The name/value dictionary never stores a DateTime. This overload can only succeed when
		/// Convert.ChangeType turns a stored value into one, for example by parsing a stored
		/// String.
		/// </summary>
		public bool TryGetValue(String key, out DateTime value)
		{
			return TryGetValue<DateTime>(key, out value);
		}

		/// <summary>
		/// Decompresses whatever GetCompressedXml returns, including null when the task has no XML.
		/// </summary>
		public string GetXml()
		{
			return WFCompressUtils.Uncompress(GetCompressedXml());
		}

		/// <summary>
		/// Returns null rather than an empty array when the scope's XML map has no entry for the
		/// current task.
		/// </summary>
		public byte[] GetCompressedXml()
		{
			Byte[] xml;
			if (TryGetTaskCompressedXml(_taskId, out xml))
				return xml;
			return null;
		}

		public IEnumerable<IFormField> GetFormFields()
		{
			// Not supported because this should live in the provider code (and is currently no longer supported being done through XML!)
			throw new NotSupportedException();
		}

		/// <summary>
		/// Needs SetDataObject to have run, because the adapter it uses is created there.
		/// </summary>
		public IRelatedTaskConfiguration GetRelatedConfiguration()
		{
			return _dataObjectAdapter.GetRelatedConfiguration();
		}

		/// <summary>
		/// Reads the bag type from the task's properties. A task missing from the map uses an empty
		/// ConfigurationProperties.
		/// </summary>
		public PropertyBagType GetPropertyBagType()
		{
			return GetTaskConfigurationProperties().GetWFPropertyBagType();
		}

		/// <summary>
		/// Looks up the column in the static table, runs its getter on the current row and unboxes
		/// the result. For example, ReadColumn(action.Columns.DLLNAME) returns the row's dllname.
		/// The (Tvalue) cast is an unbox, so Tvalue must be the exact type of the field.
		/// </summary>
		public Tvalue ReadColumn<Tvalue>(DatabaseColumn<Tvalue> column)
		{
			Guard.VerifyArgumentNotNull(column, nameof(column));
			Func<Tdataobject, Object> del;
			if (_dbColumns2Delegate.TryGetValue(column, out del))
			{
				return (Tvalue)del(_dataObject);
			}
			else
			{
				throw new Exception(String.Format("Unsupported column: {0}", column));
			}
		}

		/// <summary>
		/// Converts the stored value with Convert.ChangeType. For example, a stored Int64 5 asked
		/// for as String gives "5" and true. A stored "abc" asked for as Int64 throws a
		/// FormatException inside the try, so the method returns false and 0. Any conversion
		/// failure is swallowed the same way.
		/// </summary>
		public bool TryGetValue<T>(String key, out T value)
		{
			Object valueAsObject;
			if (GetNameValuePairs().TryGetValue(key, out valueAsObject))
			{
				// Found it!  Try conversion...
				try
				{
					object aValue;

					// workaround: previously, tryGetValue tried to convert the incoming property to the requested value type
					// in the IItemID case we were trying to convert it into an itemID --- causing wf new client api to fail for ItemID not defined
					// on step properties.  we should have know what we're doing... obviously.
					if (typeof(T) == typeof(IItemID)) 
					{
					 	// Convert.ChangeType cannot target an interface, so IItemID requests
					 	// convert to the concrete ItemID type. A stored ItemID that is not
					 	// IConvertible passes because its type equals the target type.
					 	aValue = Convert.ChangeType(valueAsObject, typeof(ItemID));
					}
					else // leave this else here so that we dont change behavior with some conversions that may have been relying on the previous conversion
					{
						aValue = Convert.ChangeType(valueAsObject, typeof(T));
					}

					value = (T)aValue;
					return true;
				}
				catch
				{
				}
			}
			// Reached when the key is absent or conversion threw, so out always gets a value.
			value = default(T);
			return false;
		}

		/// <summary>
		/// Does no conversion. The key is matched ignoring case, but the stored object must already
		/// be an array of T. If not, the method gives null and false.
		/// </summary>
		private bool TryGetArrayValue<T>(String key, out T[] value)
		{
			Object valueAsObject;
			if (GetNameValuePairs().TryGetValue(key, out valueAsObject))
			{
				if (valueAsObject is T[])
				{
					value = (T[])valueAsObject;
					return true;
				}
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Lazily builds the name/value cache for every task in the scope on the first call, then
		/// returns the current task's dictionary.
		/// </summary>
		private IReadOnlyDictionary<String, Object> GetNameValuePairs()
		{
			if (_taskId2NameValuePairs == null)
			{
				var taskId2ConfigProperties = GetTaskId2ConfigurationPropertiesMap();
				var taskId2NameValuePairs = new Dictionary<Int64, Dictionary<String, Object>>();
				foreach (var taskId2Props in taskId2ConfigProperties)
				{
					var taskId = taskId2Props.Key;
					// The source is a dictionary, so each task id appears once. The check only
					// skips a repeated id.
					if (!taskId2NameValuePairs.ContainsKey(taskId))
					{
						// Property names are matched ignoring case. For example, "folder type"
						// finds a property stored as "Folder Type".
						var nameValuePairs = new Dictionary<String, Object>(StringComparer.InvariantCultureIgnoreCase);
						foreach (KeyValuePair<String, Object> property in (ConfigurationProperties)taskId2Props.Value)
						{
							// Avoid including reserved properties
							if (!TaskConfigurationHelper.IsPropertyNameReserved(property.Key))
							{
								// Only String, Int64, Boolean, ItemID and arrays of those four are
								// kept. Values of any other type, and null values, are dropped
								// silently, so a TryGetValue for them returns false.
								if (property.Value is String)
									nameValuePairs.Add(property.Key, (String)property.Value);
								else if (property.Value is Int64)
									nameValuePairs.Add(property.Key, (Int64)property.Value);
								else if (property.Value is Boolean)
									nameValuePairs.Add(property.Key, (Boolean)property.Value);
								else if (property.Value is ItemID)
									nameValuePairs.Add(property.Key, (ItemID)property.Value);
								else if (property.Value is String[])
									nameValuePairs.Add(property.Key, (String[])property.Value);
								else if (property.Value is Int64[])
									nameValuePairs.Add(property.Key, (Int64[])property.Value);
								else if (property.Value is Boolean[])
									nameValuePairs.Add(property.Key, (Boolean[])property.Value);
								else if (property.Value is ItemID[])
									nameValuePairs.Add(property.Key, (ItemID[])property.Value);
							}
						}
						taskId2NameValuePairs.Add(taskId, nameValuePairs);
					}
				}
				// Assigned only after the whole map is built, so a throw in the loop leaves the
				// cache null and the next call rebuilds it.
				_taskId2NameValuePairs = taskId2NameValuePairs;
			}
			Dictionary<String, Object> nameValuePairsForTask;
			// A task with no properties gets a new empty case-insensitive dictionary on every
			// call, and it is not cached.
			if (_taskId2NameValuePairs.TryGetValue(_taskId, out nameValuePairsForTask))
			{
				return nameValuePairsForTask;
			}
			else
			{
				return new Dictionary<String, Object>(StringComparer.InvariantCultureIgnoreCase);
			}
		}

		/// <summary>
		/// Both callers and the adapters always get a usable object. It is empty when the task has
		/// no entry in the scope's property map.
		/// </summary>
		private ConfigurationProperties GetTaskConfigurationProperties()
		{
			IConfigurationProperties configurationProperties;
			if (GetTaskId2ConfigurationPropertiesMap().TryGetValue(_taskId, out configurationProperties))
			{
				return (ConfigurationProperties)configurationProperties;
			}
			else
			{
				return new ConfigurationProperties();
			}
		}

		/// <summary>
		/// The provider cache keys this map by row type and scope, so action and rule tasks with
		/// the same id do not collide.
		/// </summary>
		private IReadOnlyDictionary<Int64, IConfigurationProperties> GetTaskId2ConfigurationPropertiesMap()
		{
			return _providerCache.GetTaskId2ConfigurationPropertiesMap<Tdataobject>(_scope);
		}

		private bool TryGetTaskCompressedXml(Int64 taskId, out Byte[] compressedXml)
		{
			return _providerCache.GetTaskCompressedXmlMap<Tdataobject>(_scope).TryGetValue(taskId, out compressedXml);
		}

		/// <summary>
		/// Returns an empty sequence for a task with no keyword rows. The adapters pass their own
		/// row number here rather than _taskId.
		/// </summary>
		private IEnumerable<IActionOrRulexKeywordType> GetTaskxKeyType(Int64 taskId)
		{
			List<IActionOrRulexKeywordType> result;
			if (GetTaskxKeyTypeMap().TryGetValue(taskId, out result))
			{
				return result;
			}
			else
			{
				return Enumerable.Empty<IActionOrRulexKeywordType>();
			}
		}

		private IReadOnlyDictionary<Int64, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeMap()
		{
			return _providerCache.GetTaskxKeyTypeMap<Tdataobject>(_scope);
		}

		/// <summary>
		/// Each keyword row belongs to the first or second set. This returns the keyword type ids
		/// of the requested set, in stored order.
		/// </summary>
		public IEnumerable<long> GetTaskxKeywordTypes(bool secondSet)
		{
			return GetTaskxKeyType(_taskId)
				.Where(o => o.SecondSet == secondSet)
				.Select(o => o.KeywordTypeID);
		}

		/// <summary>
		/// Keeps only rows whose NotBlank value is 2 and pairs each keyword type id with its stored
		/// character value.
		/// </summary>
		public IEnumerable<Tuple<long, string>> GetTaskxCheckKeywordValues()
		{
			return GetTaskxKeyType(_taskId)
				.Where(o => o.NotBlank == 2L)
				.Select(o => Tuple.Create(o.KeywordTypeID, o.KeyValueChar));
		}

		/// <summary>
		/// Panel fields exist only for actions. A rule reader throws, and an action with no panel
		/// fields gets an empty sequence.
		/// </summary>
		public IEnumerable<panelfield> GetPanelFields()
		{
			if (typeof(Tdataobject) != typeof(action))
				throw new NotSupportedException(String.Format("Panel fields are not supported for rule types"));

			IEnumerable<panelfield> result;
			if (!_providerCache.GetTaskId2PanelFieldsMap(_scope).TryGetValue(_taskId, out result))
				result = Enumerable.Empty<panelfield>();
			return result;
		}

		/// <summary>
		/// This method and the three below pass straight through to the provider cache. They do not
		/// depend on the current row or task id.
		/// </summary>
		public bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId)
		{
			return _providerCache.TryGetQueueLifeCycleID(queueId, out lifeCycleId);
		}

		public bool TryGetQueueLoadBalanceTypeAndMemberType(Int64 queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType)
		{
			return _providerCache.TryGetQueueLoadBalanceTypeAndMemberType(queueId, out loadBalanceType, out memberType);
		}

		public bool TryGetKeywordDataType(Int64 keywordTypeId, out Keywords.KeywordDataType dataType)
		{
			return _providerCache.TryGetKeywordDataType(keywordTypeId, out dataType);
		}

		public bool TryGetKeywordTypeName(Int64 keywordTypeId, out String name)
		{
			return _providerCache.TryGetKeywordTypeName(keywordTypeId, out name);
		}

		#region ITaskConfigurationReader Members

		public IConfigurationProperties ReadProperties()
		{
			return GetTaskConfigurationProperties();
		}

		/// <summary>
		/// Builds a new task configuration. It copies in the properties, then adds the related
		/// configuration from the adapter and the compressed XML, which may be null. SetDataObject
		/// must have run first.
		/// </summary>
		public Meldanix.Workflow.Tasks.ITaskConfiguration ReadAsTaskConfiguration()
		{
			ITaskConfigurationInternal result = new TaskConfigurationImpl();
			GetTaskConfigurationProperties().SetTaskConfiguration(result);
			result.RelatedConfiguration = GetRelatedConfiguration();
			result.CompressedXml = GetCompressedXml();
			return result;
		}
		#endregion

		/// <summary>
		/// Converts the current row to the concrete table type. SetDataObject only asks for the
		/// type that matches Tdataobject.
		/// </summary>
		private TCast GetDataObjectAs<TCast>() where TCast : LegacyDataObject
		{
			return WorkflowUtils.GetDataObjectAs<Tdataobject, TCast>(_dataObject);
		}
			
		#region Adapter Classes

		/// <summary>
		/// Lets SetDataObject choose the action or rule logic once, so GetRelatedConfiguration
		/// needs no type checks.
		/// </summary>
		private interface ITaskDataObjectAdapter
		{
			IRelatedTaskConfiguration GetRelatedConfiguration();
		}

		/// <summary>
		/// Works out the related configuration of an action from its flags and flags2 columns, its
		/// action type, its item type and the task's configuration properties.
		/// </summary>
		private class ActionDataObjectAdapter : ITaskDataObjectAdapter
		{
			private readonly action _dbAction;
			private readonly TaskTypeConfigurationInternalReader<action> _reader;
			private readonly TaskConfigurationDataAccess _dataAccess;
			private readonly IPortfolioRelationService _portfolioRelationService;
			private readonly IPortfolioRelationServiceCache _portfolioRelationServiceCache;

			public ActionDataObjectAdapter(action dataObject, TaskTypeConfigurationInternalReader<action> reader, TaskConfigurationDataAccess dataAccess, IPortfolioRelationService portfolioRelationService, IPortfolioRelationServiceCache portfolioRelationServiceCache)
			{
				this._dbAction = dataObject;
				this._reader = reader;
				this._dataAccess = dataAccess;
				this._portfolioRelationService = portfolioRelationService;
				this._portfolioRelationServiceCache = portfolioRelationServiceCache;
			}

			/// <summary>
			/// The portfolio flag wins over everything else. Next, an action of type 10000 with the
			/// RelatedDocumentSearch flag gets a document configuration. Other action types get one
			/// only if they are in the list below. For example, type 10000 without that flag falls
			/// through the switch and gets null.
			/// </summary>
			public IRelatedTaskConfiguration GetRelatedConfiguration()
			{
				if (_dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.RelatedPortfolio))
				{
					return GetRelatedPortfolioConfiguration();
				}
				else if (_dbAction.actiontype == 10000L && _dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.RelatedDocumentSearch))
				{
					return GetRelatedDocumentConfiguration();
				}
				switch (_dbAction.actiontype)
				{
					case 2L: case 7L: case 8L: case 10L: case 13L: case 15L:
					case 19L: case 23L: case 32L: case 33L: case 36L: case 37L: case 40L:
					case 46L: case 47L: case 57L:
					case 64L: case 66L: case 68L: case 69L: case 70L: case 72L:
					case 83L: case 87L: case 89L: case 91L: case 92L: case 104L:
					case 113L: case 115L: case 117L: case 120L: case 121L: case 122L: case 124L:
					case 126L: case 128L: case 129L: case 130L: case 131L: case 134L:
					case 142L: case 144L: case 151L: case 157L: case 161L: case 164L:
					case 166L: case 170L: case 176L:
						return GetRelatedDocumentConfiguration();
				}
				return null;
			}

		/// <summary>
		/// Chooses the document relation in this order: the relate-by-keyword flag, the
		/// keyword-query flag, a non-zero "Related Query Folder Type" property, a non-zero item
		/// type, and otherwise automatic or manual.
		/// </summary>
		private IRelatedDocumentTaskConfiguration GetRelatedDocumentConfiguration()
		{
			// A row with the portfolio flag gets no document configuration, even when its action
			// type is listed.
			if (_dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.RelatedPortfolio))
				return null; // Cannot have both portfolio AND document relation
			RelatedDocumentTaskConfigurationImpl result = new RelatedDocumentTaskConfigurationImpl();
			if (_dbAction.flags.IsFlagSet(ActionFlags.RelateByKeyword))
			{
				result.RelatedType = RelatedDocumentConfigurationType.SingleKeyword;
			}
			else if (_dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.UseKeywordQueryForRelated))
			{
				result.RelatedType = RelatedDocumentConfigurationType.KeywordQuery;
			}
			else
			{
				// Example: both flags clear and the property set to 12. The result is FolderType
				// with ItemID(FolderType, 12), and itemtypenum is not looked at. Common keyword
				// types are only filled in for the DocumentType case.
				Int64 folderType = _reader.GetTaskConfigurationProperties().GetPropertyAsLong("Related Query Folder Type", 0L);
				if (folderType != 0L)
				{
					result.RelatedType = RelatedDocumentConfigurationType.FolderType;
					result.FolderTypeID = new ItemID(RepositoryItemType.FolderType, folderType);
				}
				else if (_dbAction.itemtypenum != 0L)
				{
					result.RelatedType = RelatedDocumentConfigurationType.DocumentType;
					result.DocumentTypeID = new ItemID(RepositoryItemType.DocumentType, _dbAction.itemtypenum);
					var commonKeywordTypes = new List<CommonKeywordTypeImpl>();
					// Only first-set keyword rows become common keywords, each with its UseOr
					// setting. The rows are looked up by the action's own actionnum.
					foreach (var keywordTypeId in _reader.GetTaskxKeyType(_dbAction.actionnum).Where(o => o.SecondSet == false))
					{
						commonKeywordTypes.Add(new CommonKeywordTypeImpl(keywordTypeId.KeywordTypeID, keywordTypeId.UseOr));
					}
					result.CommonKeywordTypes = commonKeywordTypes;
				}
				else
				{
					result.RelatedType = RelatedDocumentConfigurationType.AutomaticOrManual; // Default is manual allowed
				}
			}

			// Requiring all common keywords applies only to document-type and folder-type
			// relations. Every other relation type forces false.
			if (result.RelatedType == RelatedDocumentConfigurationType.DocumentType || result.RelatedType == RelatedDocumentConfigurationType.FolderType)
				result.RequireAllCommonKeywords = _dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.RequireAllKeywords);
			else
				result.RequireAllCommonKeywords = false;

			// Taken from the RelateLockToParent flag whatever relation type was chosen.
			result.LockRelated = _dbAction.flags.IsFlagSet(ActionFlags.RelateLockToParent);

			return result;
		}

		/// <summary>
		/// Property presence decides the portfolio relation: a portfolio type id, then a relation
		/// id, then an ad hoc relation id. If none is present, RelatedType stays at its default
		/// value. The method returns null when the portfolio flag is clear.
		/// </summary>
		private IPortfolioTaskConfiguration GetRelatedPortfolioConfiguration()
		{
			PortfolioTaskConfigurationImpl result = null;
			if (_dbAction.flags2.IsFlagSet(Meldanix.Core.Workflow.Common.Flags.ActionFlags2.RelatedPortfolio))
			{
				result = new PortfolioTaskConfigurationImpl();
				var configProperties = _reader.GetTaskConfigurationProperties();
				if (configProperties.Contains("WF_Related_PortfolioTypeID"))
				{
					result.RelatedType = RelatedPortfolioConfigurationType.PortfolioType;
					result.PortfolioTypeID = configProperties.GetPropertyAsItemID("WF_Related_PortfolioTypeID", ItemID.None);
				}
				else if (configProperties.Contains("WF_Related_PortfolioRelationID"))
				{
					result.RelatedType = RelatedPortfolioConfigurationType.PortfolioRelation;
					result.PortfolioRelationID = configProperties.GetPropertyAsItemID("WF_Related_PortfolioRelationID", ItemID.None);
				}
				else if (configProperties.Contains("WF_Related_AdHocPortfolioRelationID"))
				{
					result.RelatedType = RelatedPortfolioConfigurationType.AdHocPortfolioRelation;
					var portfolioRelationID = configProperties.GetPropertyAsItemID("WF_Related_AdHocPortfolioRelationID", ItemID.None);
					// With the id missing or equal to ItemID.None there is no lookup, so
					// AdHocPortfolioRelation stays unset while RelatedType still says ad hoc.
					if (portfolioRelationID != ItemID.None)
					{
						IPortfolioRelation portfolioRelaction = _portfolioRelationService.GetPortfolioRelation(portfolioRelationID.DatabaseID, _portfolioRelationServiceCache);
						// A relation that is not found, or is not ad hoc, is ignored in the same
						// way rather than failing.
						if (portfolioRelaction != null && portfolioRelaction.IsAdHocPortfolioRelation)
						{
							result.AdHocPortfolioRelation = portfolioRelaction;
						}
					}
				}
				result.LockRelated = _dbAction.flags.IsFlagSet(ActionFlags.RelateLockToParent);
			}
			return result;
		}
		}

		/// <summary>
		/// Same decisions as the action adapter, but for rules. The flags come from the rule's
		/// single flags column. The keyword-query and require-all choices come from bits of the
		/// "RelDocQueryOptions" property.
		/// </summary>
		private class RuleDataObjectAdapter : ITaskDataObjectAdapter
		{
			private readonly ruletable _dbRule;
			private readonly TaskTypeConfigurationInternalReader<ruletable> _reader;
			private readonly TaskConfigurationDataAccess _dataAccess;
			private readonly IPortfolioRelationService _portfolioRelationService;
			private readonly IPortfolioRelationServiceCache _portfolioRelationServiceCache;

			public RuleDataObjectAdapter(ruletable dataObject, TaskTypeConfigurationInternalReader<ruletable> reader, TaskConfigurationDataAccess dataAccess, IPortfolioRelationService portfolioRelationService, IPortfolioRelationServiceCache portfolioRelationServiceCache)
			{
				this._dbRule = dataObject;
				this._reader = reader;
				this._dataAccess = dataAccess;
				this._portfolioRelationService = portfolioRelationService;
				this._portfolioRelationServiceCache = portfolioRelationServiceCache;
			}

			/// <summary>
			/// Order of checks: the portfolio flag, then rule type 10000 with the
			/// RelatedJavascriptAction flag, then the listed rule types. Every other rule gets
			/// null.
			/// </summary>
			public IRelatedTaskConfiguration GetRelatedConfiguration()
			{
				if (_dbRule.flags.IsFlagSet(RuleTableFlags.RelatedToPortfolio))
				{
					return GetRelatedPortfolioConfiguration();
				}
				else if (_dbRule.ruletype == 10000L && _dbRule.flags.IsFlagSet(RuleTableFlags.RelatedJavascriptAction))
				{
					return GetRelatedDocumentConfiguration();
				}
				switch (_dbRule.ruletype)
				{
					case 4L: case 5L: case 6L: case 13L: case 15L: case 16L: case 29L:
					case 31L: case 36L: case 38L: case 40L: case 55L: case 59L:
						return GetRelatedDocumentConfiguration();
				}
				return null;
			}

			private IRelatedDocumentTaskConfiguration GetRelatedDocumentConfiguration()
			{
				if (_dbRule.flags.IsFlagSet(RuleTableFlags.RelatedToPortfolio))
					return null; // Cannot have both!
				var result = new RelatedDocumentTaskConfigurationImpl();
				var configProperties = _reader.GetTaskConfigurationProperties();
				if (_dbRule.flags.IsFlagSet(RuleTableFlags.RelateByKeyword))
				{
					result.RelatedType = RelatedDocumentConfigurationType.SingleKeyword;
				}
				else if (configProperties.GetPropertyAsLong("RelDocQueryOptions", 0L).IsFlagSet(RuleTableFlags.RelatedDocKeywordQuery))
				{
					result.RelatedType = RelatedDocumentConfigurationType.KeywordQuery;
				}
				else
				{
					Int64 folderType = configProperties.GetPropertyAsLong("Related Query Folder Type", 0L);
					if (folderType != 0L)
					{
						result.RelatedType = RelatedDocumentConfigurationType.FolderType;
						result.FolderTypeID = new ItemID(RepositoryItemType.FolderType, folderType);
					}
					else if (_dbRule.itemtypenum != 0L)
					{
						result.RelatedType = RelatedDocumentConfigurationType.DocumentType;
						result.DocumentTypeID = new ItemID(RepositoryItemType.DocumentType, _dbRule.itemtypenum);
						var commonKeywordTypes = new List<CommonKeywordTypeImpl>();
						// Keyword rows are looked up by the rule's rulenum, and only first-set
						// rows become common keywords.
						foreach (var keywordTypeId in _reader.GetTaskxKeyType(_dbRule.rulenum).Where(o => o.SecondSet == false))
						{
							commonKeywordTypes.Add(new CommonKeywordTypeImpl(keywordTypeId.KeywordTypeID, keywordTypeId.UseOr));
						}
						result.CommonKeywordTypes = commonKeywordTypes;
					}
					else
					{
						result.RelatedType = RelatedDocumentConfigurationType.AutomaticOrManual;
					}
				}

				if (result.RelatedType == RelatedDocumentConfigurationType.DocumentType || result.RelatedType == RelatedDocumentConfigurationType.FolderType)
				{
					// The RelatedDocAll bit of the same options property decides AND versus OR
					// matching, but only for document-type and folder-type relations.
					Int64 relDocQueryOptions = configProperties.GetPropertyAsLong("RelDocQueryOptions", 0L);
					result.RequireAllCommonKeywords = relDocQueryOptions.IsFlagSet(RuleTableFlags.RelatedDocAll); // Query with AND
				}
				else
				{
					result.RequireAllCommonKeywords = false;
				}
				result.LockRelated = _dbRule.flags.IsFlagSet(RuleTableFlags.LockRelated); // Default to user choice
				return result;
			}

			/// <summary>
			/// Same property precedence and ad hoc relation check as the action version. The lock
			/// setting comes from the rule's LockRelated flag.
			/// </summary>
			private IPortfolioTaskConfiguration GetRelatedPortfolioConfiguration()
			{
				PortfolioTaskConfigurationImpl result = null;
				if (_dbRule.flags.IsFlagSet(RuleTableFlags.RelatedToPortfolio))
				{
					result = new PortfolioTaskConfigurationImpl();
					var configProperties = _reader.GetTaskConfigurationProperties();
					if (configProperties.Contains("WF_Related_PortfolioTypeID"))
					{
						result.RelatedType = RelatedPortfolioConfigurationType.PortfolioType;
						result.PortfolioTypeID = configProperties.GetPropertyAsItemID("WF_Related_PortfolioTypeID", ItemID.None);
					}
					else if (configProperties.Contains("WF_Related_PortfolioRelationID"))
					{
						result.RelatedType = RelatedPortfolioConfigurationType.PortfolioRelation;
						result.PortfolioRelationID = configProperties.GetPropertyAsItemID("WF_Related_PortfolioRelationID", ItemID.None);
					}
					else if (configProperties.Contains("WF_Related_AdHocPortfolioRelationID"))
					{
						result.RelatedType = RelatedPortfolioConfigurationType.AdHocPortfolioRelation;
						var portfolioRelationID = configProperties.GetPropertyAsItemID("WF_Related_AdHocPortfolioRelationID", ItemID.None);
						if (portfolioRelationID != ItemID.None)
						{
							IPortfolioRelation portfolioRelaction = _portfolioRelationService.GetPortfolioRelation(portfolioRelationID.DatabaseID, _portfolioRelationServiceCache);
							if (portfolioRelaction != null && portfolioRelaction.IsAdHocPortfolioRelation)
							{
								result.AdHocPortfolioRelation = portfolioRelaction;
							}
						}
					}
					result.LockRelated = _dbRule.flags.IsFlagSet(RuleTableFlags.LockRelated);
				}
				return result;
			}
		}

		#endregion
	}
}
