/*
 * Builds, caches and saves task configurations for two kinds of task data objects, action and
 * ruletable. The generic type parameter picks which maps are used. Two cache scopes share one
 * contract. DataSourceCacheScope fetches raw rows one scope at a time and keeps built
 * configurations in an injected data-source cache. CallerCacheScope loads whole tables for the
 * data source once, on first use, and keeps everything in its own fields. To read a task, the
 * provider finds its data object, takes that object's scope, and builds or reuses every
 * configuration in that scope under a lock on the cache. Saving runs a configuration writer inside
 * a database transaction, either opened here or supplied by the caller.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Configuration;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Services;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using ITaskTypeConfigurationService = Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService;

namespace Meldanix.Workflow.Core.Providers
{
    /// <summary>
    /// Holds no cache state of its own. Each dataSourceName overload creates a new
    /// DataSourceCacheScope, while CreateCache hands out a CallerCacheScope that the caller keeps
    /// and passes back to the cache overloads so loaded data is reused.
    /// </summary>
    internal class TaskConfigurationProviderDefaultStrategy : ITaskConfigurationProvider
    {
        #region Nested Types

        #region CacheScopeBase

        /// <summary>
        /// Holds what both cache scopes share: the data source name, the service provider and one
        /// reader per scope for each task object type. It implements both cache interfaces, so a
        /// reader built here can draw all of its data maps from the same scope object.
        /// </summary>
        private abstract class CacheScopeBase : ITaskConfigurationProviderCache, IPortfolioRelationServiceCache
        {
            #region Member Variables

            private readonly string _dataSourceName;
            /// <summary>
            /// Used only to construct readers; any constructor arguments beyond the explicit ones
            /// are resolved from it.
            /// </summary>
            private readonly IServiceProvider _serviceProvider;

            /// <summary>
            /// Readers are keyed by scope and reused across calls. CallerCacheScope removes a
            /// scope's reader when that scope's configurations are cached; DataSourceCacheScope
            /// keeps them for its lifetime.
            /// </summary>
            private readonly Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader> _scope2ActionReader = new Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader>();
            private readonly Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader> _scope2RuleReader = new Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader>();

            #endregion

            #region Constructors

            /// <summary>
            /// The data access argument is not kept at this level; each derived scope stores its
            /// own reference.
            /// </summary>
            public CacheScopeBase(string dataSourceName, TaskConfigurationDataAccess taskConfigurationDataAccess, IServiceProvider serviceProvider)
            {
                _dataSourceName = dataSourceName;
                _serviceProvider = serviceProvider;
            }

            #endregion

            #region ITaskConfigurationCache

            public string DataSourceName => _dataSourceName;

            public object SerializationContext => null;

            #region Get Task Configurations

            /// <summary>
            /// Lookup of the configurations already built for one scope, keyed by task id; false
            /// means the scope has not been built in this cache yet.
            /// </summary>
            public abstract bool TryGetTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration) where Tdataobject : DataObject;

            /// <summary>
            /// Stores a scope's built configurations; each implementation also discards the raw
            /// per-scope maps for that scope once the configurations exist.
            /// </summary>
            public abstract void CacheTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration) where Tdataobject : DataObject;

            #endregion

            #region Data Object Access

            /// <summary>
            /// Returns the reader for one scope, creating it on first request. ActivatorUtilities
            /// supplies the data source name, the scope and this object twice, then resolves any
            /// remaining constructor parameters from the service provider. The map is a plain
            /// dictionary; in this file the method is only called while
            /// GetTaskConfigurationsInScope holds the lock on the cache.
            /// </summary>
            public ITaskTypeConfigurationInternalReader GetReader<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject
            {
                Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader> scope2Reader = GetReaderMap<Tdataobject>();

                if (!scope2Reader.TryGetValue(scope, out ITaskTypeConfigurationInternalReader reader))
                {
                    reader = ActivatorUtilities.CreateInstance<TaskTypeConfigurationInternalReader<Tdataobject>>(_serviceProvider, _dataSourceName, scope, this, this);
                    scope2Reader.Add(scope, reader);
                }

                return reader;
            }

            /// <summary>
            /// The type test is an exact match. For example, Tdataobject = ruletable returns
            /// _scope2RuleReader, and any other type, including a subclass of action, throws.
            /// </summary>
            protected Dictionary<ScopeAndSubScope, ITaskTypeConfigurationInternalReader> GetReaderMap<Tdataobject>()
                where Tdataobject : DataObject
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return _scope2ActionReader;
                }
                else if (typeof(Tdataobject) == typeof(ruletable))
                {
                    return _scope2RuleReader;
                }
                else
                {
                    throw new Exception("Tdataobject must be action or ruletable");
                }
            }

            /// <summary>
            /// The maps returned here and by the next members are keyed by task id within the given
            /// scope, except the data object and portfolio maps, which cover the whole data source.
            /// </summary>
            public abstract IReadOnlyDictionary<long, IConfigurationProperties> GetTaskId2ConfigurationPropertiesMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;

            public abstract IReadOnlyDictionary<long, byte[]> GetTaskCompressedXmlMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;

            public abstract IReadOnlyDictionary<long, IEnumerable<panelfield>> GetTaskId2PanelFieldsMap(ScopeAndSubScope scope);

            public abstract IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;

            public abstract TaskDataObjectMapsCacheInfo<Tdataobject> GetDataObjectMaps<Tdataobject>() where Tdataobject : DataObject;

            public abstract IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap();

            public abstract IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap();

            #endregion

            #region Data Access

            /// <summary>
            /// Each Try method returns false and sets default out values when the id is not known
            /// to the data source.
            /// </summary>
            public abstract bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId);

            public abstract bool TryGetQueueLoadBalanceTypeAndMemberType(long queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType);

            public abstract bool TryGetKeywordDataType(long keywordTypeId, out KeywordDataType dataType);
            public abstract bool TryGetKeywordTypeName(long keywordTypeId, out string name);

            #endregion

            #endregion
        }

        #endregion

        #region DataSourceCacheScope

        /// <summary>
        /// Cache scope used by the dataSourceName overloads. Built configurations and the data
        /// object maps go through the injected IDataSourceCache under this data source name, so
        /// they are not tied to this instance. The raw property, XML and key type rows are fetched
        /// per scope and held only here. Every type that is not action is treated as a rule in this
        /// class.
        /// </summary>
        private class DataSourceCacheScope : CacheScopeBase
        {
            #region Member Variables

            /// <summary>
            /// Holds the same value that the base class exposes as DataSourceName.
            /// </summary>
            private readonly string _dataSourceName;
            private readonly IDataSourceCache _dataSourceCache;
            private TaskConfigurationDataAccess _taskConfigurationDataAccess;

            /// <summary>
            /// Per-scope memo maps: each scope is queried on its first request and kept until
            /// CacheTaskConfigurations releases it.
            /// </summary>
            private Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>> _scope2ActionId2TaskPropertiesMap = new();
            private Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>> _scope2RuleId2TaskPropertiesMap = new();

            private Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> _scope2ActionId2TaskXmlMap = new();
            private Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> _scope2RuleId2TaskXmlMap = new();

            private Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>> _scope2ActionId2KeyTypeMap = new();
            private Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>> _scope2RuleId2KeyTypeMap = new();

            /// <summary>
            /// Panel fields exist only for actions, so there is no rule counterpart.
            /// </summary>
            private Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, IEnumerable<panelfield>>> _scope2ActionIdToPanelFieldsMap = new();

            #endregion

            #region Constructors

            /// <summary>
            /// Called through ActivatorUtilities with only dataSourceName supplied; the data-source
            /// cache, the data access and the service provider come from the container.
            /// </summary>
            public DataSourceCacheScope(string dataSourceName, IDataSourceCache dataSourceCache, TaskConfigurationDataAccess taskConfigurationDataAccess, IServiceProvider serviceProvider)
                : base(dataSourceName, taskConfigurationDataAccess, serviceProvider)
            {
                _dataSourceName = dataSourceName;
                _dataSourceCache = dataSourceCache;
                _taskConfigurationDataAccess = taskConfigurationDataAccess;
            }

            #endregion

            #region CacheScopeBase

            /// <summary>
            /// Both the lookup and the store in the next method go to the shared data-source cache
            /// rather than to a field of this instance.
            /// </summary>
            public override bool TryGetTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
                => _dataSourceCache.TryGetTaskConfigurations<Tdataobject>(_dataSourceName, scope, out taskId2Configuration);

            /// <summary>
            /// After storing, the raw maps for the scope are dropped, so a later Get call for the
            /// same scope queries the database again. Any non-action type clears the rule maps.
            /// </summary>
            public override void CacheTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
            {
                _dataSourceCache.CacheTaskConfigurations<Tdataobject>(_dataSourceName, scope, taskId2Configuration);

                if (typeof(Tdataobject) == typeof(action))
                {
                    _scope2ActionId2TaskPropertiesMap.Remove(scope);
                    _scope2ActionId2TaskXmlMap.Remove(scope);
                    _scope2ActionId2KeyTypeMap.Remove(scope);
                }
                else
                {
                    _scope2RuleId2TaskPropertiesMap.Remove(scope);
                    _scope2RuleId2TaskXmlMap.Remove(scope);
                    _scope2RuleId2KeyTypeMap.Remove(scope);
                }
            }

            public override IReadOnlyDictionary<long, IConfigurationProperties> GetTaskId2ConfigurationPropertiesMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionId2ConfigurationPropertiesMap(scope);
                }
                else
                {
                    return GetRuleId2ConfigurationPropertiesMap(scope);
                }
            }

            /// <summary>
            /// On the first call for a scope, reads that scope's actionprops rows and groups them
            /// by actionnum. For example, rows with actionnum 5, 5 and 7 give two entries: 5 built
            /// from two rows and 7 from one. An empty result is stored as an empty map, so the
            /// scope is not queried again.
            /// </summary>
            private IReadOnlyDictionary<long, IConfigurationProperties> GetActionId2ConfigurationPropertiesMap(ScopeAndSubScope scope)
            {
                if (!_scope2ActionId2TaskPropertiesMap.TryGetValue(scope, out Dictionary<long, IConfigurationProperties> actionId2Props))
                {
                    actionId2Props = _taskConfigurationDataAccess.GetTaskPropertiesInScope<actionprops>(_dataSourceName, scope)
                    .GroupBy(o => o.actionnum)
                    .ToDictionary(o => o.Key, o => ConfigurationProperties.Create(o.ToList()));
                    _scope2ActionId2TaskPropertiesMap[scope] = actionId2Props;
                }

                return actionId2Props;
            }

            /// <summary>
            /// Same as the action version, but keyed by rulenum from ruleprops rows.
            /// </summary>
            private IReadOnlyDictionary<long, IConfigurationProperties> GetRuleId2ConfigurationPropertiesMap(ScopeAndSubScope scope)
            {
                if (!_scope2RuleId2TaskPropertiesMap.TryGetValue(scope, out Dictionary<long, IConfigurationProperties> ruleId2Configurations))
                {
                    ruleId2Configurations = _taskConfigurationDataAccess.GetTaskPropertiesInScope<ruleprops>(_dataSourceName, scope)
                        .GroupBy(o => o.rulenum)
                        .ToDictionary(o => o.Key, o => ConfigurationProperties.Create(o.ToList()));
                    _scope2RuleId2TaskPropertiesMap[scope] = ruleId2Configurations;
                }

                return ruleId2Configurations;
            }

            /// <summary>
            /// Maps each task id in the scope to its compressed XML bytes as returned by the data
            /// access; nothing is decompressed here.
            /// </summary>
            public override IReadOnlyDictionary<long, byte[]> GetTaskCompressedXmlMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionCompressedXmlMap(scope);
                }
                else
                {
                    return GetRuleCompressedXmlMap(scope);
                }
            }

            /// <summary>
            /// Memoizes per scope whatever the data access returns for actions in that scope.
            /// </summary>
            private IReadOnlyDictionary<long, byte[]> GetActionCompressedXmlMap(ScopeAndSubScope scope)
            {
                if (!_scope2ActionId2TaskXmlMap.TryGetValue(scope, out Dictionary<long, byte[]> inScope))
                {
                    inScope = _taskConfigurationDataAccess.GetTaskCompressedXmlConfiguration<action>(_dataSourceName, scope);
                    _scope2ActionId2TaskXmlMap[scope] = inScope;
                }

                return inScope;
            }

            /// <summary>
            /// Rule counterpart of the action XML map, memoized per scope in the same way.
            /// </summary>
            private IReadOnlyDictionary<long, byte[]> GetRuleCompressedXmlMap(ScopeAndSubScope scope)
            {
                if (!_scope2RuleId2TaskXmlMap.TryGetValue(scope, out Dictionary<long, byte[]> inScope))
                {
                    inScope = _taskConfigurationDataAccess.GetTaskCompressedXmlConfiguration<ruletable>(_dataSourceName, scope);
                    _scope2RuleId2TaskXmlMap[scope] = inScope;
                }

                return inScope;
            }

            /// <summary>
            /// Per-scope panel fields for actions, fetched once per scope.
            /// </summary>
            public override IReadOnlyDictionary<long, IEnumerable<panelfield>> GetTaskId2PanelFieldsMap(ScopeAndSubScope scope)
            {
                if (!_scope2ActionIdToPanelFieldsMap.TryGetValue(scope, out IReadOnlyDictionary<long, IEnumerable<panelfield>> panelFields))
                {
                    panelFields = _taskConfigurationDataAccess.GetPanelFieldsInScope(_dataSourceName, scope);
                    _scope2ActionIdToPanelFieldsMap[scope] = panelFields;
                }
                return panelFields;
            }

            /// <summary>
            /// Maps each task id to its keyword type links; the action or rule variant is chosen by
            /// Tdataobject.
            /// </summary>
            public override IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionxKeyTypeMap(scope);
                }
                else
                {
                    return GetRulexKeyTypeMap(scope);
                }
            }

            /// <summary>
            /// Memoizes per scope the action keyword type links from the data access.
            /// </summary>
            private IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetActionxKeyTypeMap(ScopeAndSubScope scope)
            {
                if (!_scope2ActionId2KeyTypeMap.TryGetValue(scope, out Dictionary<long, List<IActionOrRulexKeywordType>> xktMap))
                {
                    xktMap = _taskConfigurationDataAccess.GetTaskxKeyTypeInScope<action>(_dataSourceName, scope);
                    _scope2ActionId2KeyTypeMap[scope] = xktMap;
                }

                return xktMap;
            }

            /// <summary>
            /// Memoizes per scope the rule keyword type links from the data access.
            /// </summary>
            private IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetRulexKeyTypeMap(ScopeAndSubScope scope)
            {
                if (!_scope2RuleId2KeyTypeMap.TryGetValue(scope, out Dictionary<long, List<IActionOrRulexKeywordType>> xktMap))
                {
                    xktMap = _taskConfigurationDataAccess.GetTaskxKeyTypeInScope<ruletable>(_dataSourceName, scope);
                    _scope2RuleId2KeyTypeMap[scope] = xktMap;
                }

                return xktMap;
            }

            /// <summary>
            /// Read from the data-source cache on every call. The cast goes through object because
            /// the generic result type cannot be converted directly, and it only succeeds at run
            /// time when the returned maps match Tdataobject.
            /// </summary>
            public override TaskDataObjectMapsCacheInfo<Tdataobject> GetDataObjectMaps<Tdataobject>()
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return (TaskDataObjectMapsCacheInfo<Tdataobject>)(object)_dataSourceCache.GetActionDataObjects(_dataSourceName);
                }
                else
                {
                    return (TaskDataObjectMapsCacheInfo<Tdataobject>)(object)_dataSourceCache.GetRuleDataObjects(_dataSourceName);
                }
            }

            /// <summary>
            /// The portfolio relation maps come straight from the data-source cache for this data
            /// source on each call.
            /// </summary>
            public override IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap()
            {
                return _dataSourceCache.GetAdHocPortfolioRelationDataObjectMap(_dataSourceName);
            }

            public override IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap()
            {
                return _dataSourceCache.GetAdHocPortfolioRelationMappingDataObjectsMap(_dataSourceName);
            }

            /// <summary>
            /// Fetches the data source's queue list on each call and looks the id up. An unknown
            /// queue gives 0 and false.
            /// </summary>
            public override bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId)
            {
                ICoreObjectList<IQueue> queues = _dataSourceCache.GetQueues(_dataSourceName);
                IQueue queue = queues.Find(queueId);
                if (queue != null)
                {
                    lifeCycleId = queue.LifeCycleID;
                    return true;
                }
                lifeCycleId = 0;
                return false;
            }

            /// <summary>
            /// Returns the queue's stored load balance settings for any queue that is found; unlike
            /// CallerCacheScope, it does not check first whether the queue is load balanced.
            /// </summary>
            public override bool TryGetQueueLoadBalanceTypeAndMemberType(long queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType)
            {
                ICoreObjectList<IQueue> queues = _dataSourceCache.GetQueues(_dataSourceName);
                IQueue queue = queues.Find(queueId);
                if (queue != null)
                {
                    loadBalanceType = queue.LoadBalanceType;
                    memberType = queue.LoadBalanceMemberType;
                    return true;
                }
                loadBalanceType = 0;
                memberType = 0;
                return false;
            }

            /// <summary>
            /// Resolves the keyword type through KeywordType.FromID on every call; an unknown id
            /// gives 0 and false.
            /// </summary>
            public override bool TryGetKeywordDataType(long keywordTypeId, out KeywordDataType dataType)
            {
                KeywordType KT = KeywordType.FromID(_dataSourceName, keywordTypeId);
                if (KT != null)
                {
                    dataType = KT.DataType;
                    return true;
                }
                dataType = 0;
                return false;
            }

            /// <summary>
            /// On a miss the name is string.Empty here but null in CallerCacheScope, so callers
            /// should rely on the return value.
            /// </summary>
            public override bool TryGetKeywordTypeName(long keywordTypeId, out string name)
            {
                KeywordType KT = KeywordType.FromID(_dataSourceName, keywordTypeId);
                if (KT != null)
                {
                    name = KT.Name;
                    return true;
                }
                name = string.Empty;
                return false;
            }

            #endregion

            #region Utility Methods

            #endregion
        }

        #endregion

        #region CallerScope

        /// <summary>
        /// This cache scope is used when all the task configurations (actions and rules) are needed.  Instead of retrieving the configurations by their scope, 
        /// they are retrieved for the whole data source.  
        /// </summary>
        private class CallerCacheScope : CacheScopeBase
        {
            #region Member Variables

            /// <summary>
            /// The maps below start as null, meaning "not loaded". Each is filled from a
            /// whole-data-source query on its first request.
            /// </summary>
            private readonly string _dataSourceName;
            private readonly IActionDataAccess _actionDataAccess;
            private readonly IRuleDataAccess _ruleDataAccess;
            private readonly TaskConfigurationDataAccess _taskConfigurationDataAccess;

            /// <summary>
            /// Set on the first GetDataObjectMaps call for the type, then reused for every later
            /// call on this instance.
            /// </summary>
            private TaskDataObjectMapsCacheInfo<action> _actionObjects;
            private TaskDataObjectMapsCacheInfo<ruletable> _ruleObjects;

            /// <summary>
            /// Scope to task id to properties, covering every scope once loaded.
            /// CacheTaskConfigurations removes entries per scope. Because a reload happens only
            /// while the field is null, a removed scope is afterwards served as an empty map.
            /// </summary>
            private Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>> _scope2ActionId2Properties;
            private Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>> _scope2RuleId2Properties;

            /// <summary>
            /// Whole-data-source XML maps per scope; the same load-once and removal rules apply as
            /// for the property maps.
            /// </summary>
            private Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> _scope2ActionId2TaskXmlMap;
            private Dictionary<ScopeAndSubScope, Dictionary<long, byte[]>> _scope2RuleId2TaskXmlMap;

            /// <summary>
            /// Action panel fields per scope, loaded once for the whole data source.
            /// </summary>
            private Dictionary<ScopeAndSubScope, Dictionary<long, IEnumerable<panelfield>>> _scope2ActionId2PanelFieldsMap;

            /// <summary>
            /// Keyword type links per scope for actions and rules, loaded once each.
            /// </summary>
            private Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>> _scope2ActionId2TaskKeyTypeMap;
            private Dictionary<ScopeAndSubScope, Dictionary<long, List<IActionOrRulexKeywordType>>> _scope2RuleId2TaskKeyTypeMap;

            /// <summary>
            /// Portfolio relations and their mappings, each loaded on first request and never
            /// cleared.
            /// </summary>
            private IReadOnlyDictionary<long, portfoliorelation> _portfolioRelationId2AdHocRelationMap;
            private IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> _portfolioRelationId2AdHocRelationMappingsMap;

            /// <summary>
            /// Shared by both queue lookups; Item1 is read as the life cycle id and Item2 as the
            /// queue type value.
            /// </summary>
            private IReadOnlyDictionary<long, Tuple</*LifeCycleID*/ long, /*Queue Type*/long>> _queueId2LifeCycleIdAndQueueTypeMap;

            // Key types are always unique in a site, so dataSourceName isn't needed here
            private IReadOnlyDictionary<long, Tuple<KeywordDataType, string>> _keywordTypeId2DataTypeAndNameMap;

            /// <summary>
            /// Built configurations live only in this instance, so reuse is limited to callers that
            /// keep passing the same cache object.
            /// </summary>
            private readonly Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>> _scope2ActionConfigurationMap = new Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>>();
            private readonly Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>> _scope2RuleConfigurationMap = new Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>>();

            #endregion

            #region Constructors

            /// <summary>
            /// Created through ActivatorUtilities with only dataSourceName supplied; the data
            /// access objects and the service provider are resolved from the container.
            /// </summary>
            public CallerCacheScope(string dataSourceName, IActionDataAccess actionDataAccess, IRuleDataAccess ruleDataAccess, TaskConfigurationDataAccess taskConfigurationDataAccess, IServiceProvider serviceProvider)
                : base(dataSourceName, taskConfigurationDataAccess, serviceProvider)
            {
                _dataSourceName = dataSourceName;
                _actionDataAccess = actionDataAccess;
                _ruleDataAccess = ruleDataAccess;
                _taskConfigurationDataAccess = taskConfigurationDataAccess;
            }

            #endregion

            #region CacheScopeBase

            /// <summary>
            /// A plain lookup in this instance's own map; types other than action or ruletable
            /// throw in GetScope2TaskConfigurationMap.
            /// </summary>
            public override bool TryGetTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
                => GetScope2TaskConfigurationMap<Tdataobject>().TryGetValue(scope, out taskId2Configuration);

            /// <summary>
            /// Stores the configurations and drops the scope's reader and raw maps. The ?. operator
            /// skips maps that were never loaded. Any non-action type clears the rule maps.
            /// </summary>
            public override void CacheTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration)
            {
                GetScope2TaskConfigurationMap<Tdataobject>()[scope] = taskId2Configuration;
                GetReaderMap<Tdataobject>().Remove(scope);

                if (typeof(Tdataobject) == typeof(action))
                {
                    _scope2ActionId2Properties?.Remove(scope);
                    _scope2ActionId2TaskXmlMap?.Remove(scope);
                    _scope2ActionId2PanelFieldsMap?.Remove(scope);
                    _scope2ActionId2TaskKeyTypeMap?.Remove(scope);
                }
                else
                {
                    _scope2RuleId2TaskXmlMap?.Remove(scope);
                    _scope2RuleId2Properties?.Remove(scope);
                    _scope2RuleId2TaskKeyTypeMap?.Remove(scope);
                }
            }

            /// <summary>
            /// Dispatches on Tdataobject; the rule branch covers every non-action type.
            /// </summary>
            public override IReadOnlyDictionary<long, IConfigurationProperties> GetTaskId2ConfigurationPropertiesMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionId2ConfigurationPropertiesMap(scope);
                }
                else
                {
                    return GetRuleId2ConfigurationPropertiesMap(scope);
                }
            }

            /// <summary>
            /// The first call loads the action properties for all scopes, then groups each scope's
            /// rows by actionnum. A scope with no rows gets a new empty dictionary that is not
            /// stored. For example, scope A with rows for actions 1, 1 and 2 becomes A mapped to
            /// {1, 2}.
            /// </summary>
            private IReadOnlyDictionary<long, IConfigurationProperties> GetActionId2ConfigurationPropertiesMap(ScopeAndSubScope scope)
            {
                if (_scope2ActionId2Properties == null)
                {
                    Dictionary<ScopeAndSubScope, List<actionprops>> scope2Props = _taskConfigurationDataAccess.GetTaskProperties<actionprops>(_dataSourceName);
                    _scope2ActionId2Properties = new Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>>();
                    foreach (KeyValuePair<ScopeAndSubScope, List<actionprops>> scopeProps in scope2Props)
                    {
                        _scope2ActionId2Properties[scopeProps.Key] = scopeProps.Value
                            .GroupBy(o => o.actionnum)
                            .ToDictionary(o => o.Key, o => ConfigurationProperties.Create(o));
                    }
                }

                if (!_scope2ActionId2Properties.TryGetValue(scope, out Dictionary<long, IConfigurationProperties> actionId2Props))
                {
                    actionId2Props = new Dictionary<long, IConfigurationProperties>();
                }

                return actionId2Props;
            }

            /// <summary>
            /// Rule version of the action method: one load for the whole data source, grouped by
            /// rulenum within each scope, and an unstored empty map for unknown scopes.
            /// </summary>
            private IReadOnlyDictionary<long, IConfigurationProperties> GetRuleId2ConfigurationPropertiesMap(ScopeAndSubScope scope)
            {
                if (_scope2RuleId2Properties == null)
                {
                    Dictionary<ScopeAndSubScope, List<ruleprops>> scope2Props = _taskConfigurationDataAccess.GetTaskProperties<ruleprops>(_dataSourceName);
                    _scope2RuleId2Properties = new Dictionary<ScopeAndSubScope, Dictionary<long, IConfigurationProperties>>();
                    foreach (KeyValuePair<ScopeAndSubScope, List<ruleprops>> scopeProps in scope2Props)
                    {
                        Dictionary<long, IConfigurationProperties> ruleId2Props = scopeProps.Value
                            .GroupBy(o => o.rulenum)
                            .ToDictionary(o => o.Key, o => ConfigurationProperties.Create(o));
                        _scope2RuleId2Properties[scopeProps.Key] = ruleId2Props;
                    }
                }

                if (!_scope2RuleId2Properties.TryGetValue(scope, out Dictionary<long, IConfigurationProperties> ruleId2Configurations))
                {
                    ruleId2Configurations = new Dictionary<long, IConfigurationProperties>();
                }

                return ruleId2Configurations;
            }

            /// <summary>
            /// Dispatches on Tdataobject; the rule branch covers every non-action type.
            /// </summary>
            public override IReadOnlyDictionary<long, byte[]> GetTaskCompressedXmlMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionCompressedXmlMap(scope);
                }
                else
                {
                    return GetRuleCompressedXmlMap(scope);
                }
            }

            /// <summary>
            /// Loads action XML for all scopes once. A missing scope returns a new empty map on
            /// each call.
            /// </summary>
            private IReadOnlyDictionary<long, byte[]> GetActionCompressedXmlMap(ScopeAndSubScope scope)
            {
                if (_scope2ActionId2TaskXmlMap == null)
                {
                    _scope2ActionId2TaskXmlMap = _taskConfigurationDataAccess.GetTaskCompressedXmlConfiguration<action>(_dataSourceName);
                }

                if (!_scope2ActionId2TaskXmlMap.TryGetValue(scope, out Dictionary<long, byte[]> map))
                {
                    return new Dictionary<long, byte[]>();
                }

                return map;
            }

            /// <summary>
            /// Loads rule XML for all scopes once. A missing scope returns a new empty map on each
            /// call.
            /// </summary>
            private IReadOnlyDictionary<long, byte[]> GetRuleCompressedXmlMap(ScopeAndSubScope scope)
            {
                if (_scope2RuleId2TaskXmlMap == null)
                {
                    _scope2RuleId2TaskXmlMap = _taskConfigurationDataAccess.GetTaskCompressedXmlConfiguration<ruletable>(_dataSourceName);
                }

                if (!_scope2RuleId2TaskXmlMap.TryGetValue(scope, out Dictionary<long, byte[]> map))
                {
                    return new Dictionary<long, byte[]>();
                }

                return map;
            }

            /// <summary>
            /// Loads all action panel fields once; an unknown scope yields a new empty map that is
            /// not stored.
            /// </summary>
            public override IReadOnlyDictionary<long, IEnumerable<panelfield>> GetTaskId2PanelFieldsMap(ScopeAndSubScope scope)
            {
                if (_scope2ActionId2PanelFieldsMap == null)
                {
                    _scope2ActionId2PanelFieldsMap = _taskConfigurationDataAccess.GetPanelFields(_dataSourceName);
                }

                if (!_scope2ActionId2PanelFieldsMap.TryGetValue(scope, out Dictionary<long, IEnumerable<panelfield>> map))
                {
                    return new Dictionary<long, IEnumerable<panelfield>>();
                }

                return map;
            }

            /// <summary>
            /// Dispatches on Tdataobject; the rule branch covers every non-action type.
            /// </summary>
            public override IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeMap<Tdataobject>(ScopeAndSubScope scope)
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return GetActionxKeyTypeMap(scope);
                }
                else
                {
                    return GetRulexKeyTypeMap(scope);
                }
            }

            /// <summary>
            /// Loads action keyword type links for all scopes once; an unknown scope yields an
            /// empty map.
            /// </summary>
            private IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetActionxKeyTypeMap(ScopeAndSubScope scope)
            {
                if (_scope2ActionId2TaskKeyTypeMap == null)
                {
                    _scope2ActionId2TaskKeyTypeMap = _taskConfigurationDataAccess.GetTaskxKeyType<action>(_dataSourceName);
                }

                if (!_scope2ActionId2TaskKeyTypeMap.TryGetValue(scope, out Dictionary<long, List<IActionOrRulexKeywordType>> map))
                {
                    return new Dictionary<long, List<IActionOrRulexKeywordType>>();
                }

                return map;
            }

            /// <summary>
            /// Loads rule keyword type links for all scopes once; an unknown scope yields an empty
            /// map.
            /// </summary>
            private IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetRulexKeyTypeMap(ScopeAndSubScope scope)
            {
                if (_scope2RuleId2TaskKeyTypeMap == null)
                {
                    _scope2RuleId2TaskKeyTypeMap = _taskConfigurationDataAccess.GetTaskxKeyType<ruletable>(_dataSourceName);
                }

                if (!_scope2RuleId2TaskKeyTypeMap.TryGetValue(scope, out var map))
                {
                    return new Dictionary<long, List<IActionOrRulexKeywordType>>();
                }

                return map;
            }

            /// <summary>
            /// Exact type match, with the same throwing rule as GetReaderMap.
            /// </summary>
            private Dictionary<ScopeAndSubScope, IReadOnlyDictionary<long, ITaskTypeConfiguration>> GetScope2TaskConfigurationMap<Tdataobject>()
                where Tdataobject : DataObject
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return _scope2ActionConfigurationMap;
                }
                else if (typeof(Tdataobject) == typeof(ruletable))
                {
                    return _scope2RuleConfigurationMap;
                }
                else
                {
                    throw new Exception("Tdataobject must be action or ruletable");
                }
            }

            /// <summary>
            /// The cast goes through object; it is valid because each branch returns maps of the
            /// matching concrete type when Tdataobject is action or ruletable.
            /// </summary>
            public override TaskDataObjectMapsCacheInfo<Tdataobject> GetDataObjectMaps<Tdataobject>()
            {
                if (typeof(Tdataobject) == typeof(action))
                {
                    return (TaskDataObjectMapsCacheInfo<Tdataobject>)(object)GetActionDataObjectMaps();
                }
                else
                {
                    return (TaskDataObjectMapsCacheInfo<Tdataobject>)(object)GetRuleDataObjectMaps();
                }
            }

            /// <summary>
            /// Loads every action once and groups the actions by a ScopeAndSubScope built from each
            /// object's scope and subscope. For example, actions 1 (A,0), 2 (A,0) and 3 (B,1) give
            /// two keys, (A,0) with two actions and (B,1) with one.
            /// </summary>
            private TaskDataObjectMapsCacheInfo<action> GetActionDataObjectMaps()
            {
                if (_actionObjects == null)
                {
                    IReadOnlyDictionary<long, action> allActionDataObjects = _actionDataAccess.GetAllActionDataObjects(_dataSourceName);
                    IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<action>> scope2Actions = allActionDataObjects.GroupBy(o => new ScopeAndSubScope(o.Value.scope, o.Value.subscope)).ToDictionary(o => o.Key, o => o.Select(p => p.Value));
                    _actionObjects = new TaskDataObjectMapsCacheInfo<action>(allActionDataObjects, scope2Actions);
                }

                return _actionObjects;
            }

            /// <summary>
            /// Same as the action version: loads all rules once and groups them by scope and
            /// subscope.
            /// </summary>
            private TaskDataObjectMapsCacheInfo<ruletable> GetRuleDataObjectMaps()
            {
                if (_ruleObjects == null)
                {
                    IReadOnlyDictionary<long, ruletable> allRuleDataObjects = _ruleDataAccess.GetAllRuleDataObjects(_dataSourceName);
                    IReadOnlyDictionary<ScopeAndSubScope, IEnumerable<ruletable>> scope2Rules = allRuleDataObjects.GroupBy(o => new ScopeAndSubScope(o.Value.scope, o.Value.subscope)).ToDictionary(o => o.Key, o => o.Select(p => p.Value));
                    _ruleObjects = new TaskDataObjectMapsCacheInfo<ruletable>(allRuleDataObjects, scope2Rules);
                }

                return _ruleObjects;
            }

            /// <summary>
            /// Loaded on first request and kept for the life of this cache.
            /// </summary>
            public override IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap()
            {
                if (_portfolioRelationId2AdHocRelationMap == null)
                {
                    _portfolioRelationId2AdHocRelationMap = _taskConfigurationDataAccess.GetAdHocPortfolioRelationDataObjectMap(_dataSourceName);
                }

                return _portfolioRelationId2AdHocRelationMap;
            }

            /// <summary>
            /// Loaded on first request and kept for the life of this cache.
            /// </summary>
            public override IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap()
            {
                if (_portfolioRelationId2AdHocRelationMappingsMap == null)
                {
                    _portfolioRelationId2AdHocRelationMappingsMap = _taskConfigurationDataAccess.GetAdHocPortfolioRelationMappingDataObjectsMap(_dataSourceName);
                }

                return _portfolioRelationId2AdHocRelationMappingsMap;
            }

            /// <summary>
            /// Loads the queue map on first use of either queue method. Only Item1 is read here.
            /// </summary>
            public override bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId)
            {
                if (_queueId2LifeCycleIdAndQueueTypeMap == null)
                {
                    _queueId2LifeCycleIdAndQueueTypeMap = _taskConfigurationDataAccess.GetQueueId2ScopeAndQueueTypeMap(_dataSourceName);
                }

                if (_queueId2LifeCycleIdAndQueueTypeMap.TryGetValue(queueId, out Tuple<long, long> lifeCycleAndType))
                {
                    lifeCycleId = lifeCycleAndType.Item1;
                    return true;
                }

                lifeCycleId = 0;
                return false;
            }

            /// <summary>
            /// The out values are set to 0 first, so every false return leaves defaults. An unknown
            /// queue, or one whose type value is not load balanced, returns false. Otherwise both
            /// settings are decoded from the same type value.
            /// </summary>
            public override bool TryGetQueueLoadBalanceTypeAndMemberType(long queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType)
            {
                if (_queueId2LifeCycleIdAndQueueTypeMap == null)
                {
                    _queueId2LifeCycleIdAndQueueTypeMap = _taskConfigurationDataAccess.GetQueueId2ScopeAndQueueTypeMap(_dataSourceName);
                }

                loadBalanceType = 0;
                memberType = 0;

                long typeValue;
                if (_queueId2LifeCycleIdAndQueueTypeMap.TryGetValue(queueId, out Tuple<long, long> queueLifeCycleAndType))
                {
                    typeValue = queueLifeCycleAndType.Item2;
                }
                else
                {
                    return false;
                }

                if (!typeValue.IsQueueLoadBalanced())
                {
                    return false;
                }

                loadBalanceType = typeValue.GetQueueLoadBalanceType();
                memberType = typeValue.GetQueueLoadBalanceMemberType();

                return true;
            }

            /// <summary>
            /// One map serves both keyword lookups and is loaded on first use of either. A miss
            /// gives 0 and false.
            /// </summary>
            public override bool TryGetKeywordDataType(long keywordTypeId, out KeywordDataType dataType)
            {
                if (_keywordTypeId2DataTypeAndNameMap == null)
                {
                    _keywordTypeId2DataTypeAndNameMap = _taskConfigurationDataAccess.GetKeywordTypeId2DataTypeAndNameMap(_dataSourceName);
                }

                if (_keywordTypeId2DataTypeAndNameMap.TryGetValue(keywordTypeId, out Tuple<KeywordDataType, string> dataTypeAndName))
                {
                    dataType = dataTypeAndName.Item1;
                    return true;
                }

                dataType = 0;
                return false;
            }

            /// <summary>
            /// On a miss the name is null, which differs from DataSourceCacheScope's empty string.
            /// </summary>
            public override bool TryGetKeywordTypeName(long keywordTypeId, out string name)
            {
                if (_keywordTypeId2DataTypeAndNameMap == null)
                {
                    _keywordTypeId2DataTypeAndNameMap = _taskConfigurationDataAccess.GetKeywordTypeId2DataTypeAndNameMap(_dataSourceName);
                }

                if (_keywordTypeId2DataTypeAndNameMap.TryGetValue(keywordTypeId, out Tuple<KeywordDataType, string> dataTypeAndName))
                {
                    name = dataTypeAndName.Item2;
                    return true;
                }

                name = null;
                return false;
            }

            #endregion

            #region Utility Methods

            #endregion
        }

        #endregion

        #region TransactionDataAccess

        /// <summary>
        /// This class exists to give us access to the protected method in the backing DataAccessBase class that exposes
        /// a method to explicitly create and return a new TransactionScope
        /// </summary>
        private class TransactionDataAccess : Meldanix.Data.Legacy.DataAccessBase
        {
            #region Constructors

            /// <summary>
            /// Binds the legacy data access base to the named data source so that its transaction
            /// helper can be called.
            /// </summary>
            public TransactionDataAccess(string dataSourceName)
                : base(dataSourceName)
            {
            }

            #endregion

            #region Utility Methods

            /// <summary>
            /// Returns a new TransactionScope from the base class. The caller owns it and decides
            /// whether to commit and when to dispose it.
            /// </summary>
            public TransactionScope NewTransactionScope()
            {
                return this.ObtainTransactionScope();
            }

            #endregion
        }

        #endregion

        #endregion

        #region Member Variables

        /// <summary>
        /// Used to construct cache scopes, configuration objects, readers and writers, with
        /// unlisted constructor parameters resolved from the container.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Maps task type ids to their configuration services and names.
        /// </summary>
        private readonly ITaskManagerService _taskManagerService;

        #endregion

        #region Constructors

        /// <summary>
        /// Both dependencies are required; null for either is rejected by Guard.
        /// </summary>
        public TaskConfigurationProviderDefaultStrategy(IServiceProvider serviceProvider, ITaskManagerService taskManagerService)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            Guard.VerifyArgumentNotNull(taskManagerService, nameof(taskManagerService));

            _serviceProvider = serviceProvider;
            _taskManagerService = taskManagerService;
        }

        #endregion

        #region ITaskConfigurationProvider

        /// <summary>
        /// Returns a CallerCacheScope for repeated use. Only the configuration build path locks on
        /// this object; GetDataObjectMaps and the other cache calls made elsewhere run without that
        /// lock.
        /// </summary>
        public ITaskConfigurationProviderCache CreateCache(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            ITaskConfigurationProviderCache result = ActivatorUtilities.CreateInstance<CallerCacheScope>(_serviceProvider, dataSourceName);

            return result;
        }
        #region Data Access

        /// <summary>
        /// Builds a new DataSourceCacheScope for this call, resolves the configuration, and makes a
        /// found result read-only. A null result is returned unchanged.
        /// </summary>
        public ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId)
            where Tdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);

            ITaskConfigurationProviderCache cache = ActivatorUtilities.CreateInstance<DataSourceCacheScope>(_serviceProvider, dataSourceName);

            ITaskTypeConfiguration result = GetTaskConfiguration<Tdataobject>(cache, taskId);
            result?.MakeReadOnly();
            return result;
        }

        /// <summary>
        /// A taskId of 0 returns null without touching the cache. Otherwise it finds the task's
        /// data object in the whole-data-source map, takes its scope, builds or reuses all
        /// configurations in that scope, and picks this id. It returns null when the id is unknown
        /// or the task type was skipped during the build. For example, task 42 in scope S causes
        /// every task in S to be built, then 42 is returned.
        /// </summary>
        public ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(ITaskConfigurationProviderCache cache, long taskId) where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull(cache, nameof(cache));
            Guard.DoNotVerify(taskId);

            if (taskId == 0)
            {
                return null;
            }

            if (cache.GetDataObjectMaps<Tdataobject>().TaskId2TaskDataObject.TryGetValue(taskId, out Tdataobject dataObject))
            {
                ScopeAndSubScope dataObjectScope = dataObject.GetTaskScope();
                if (GetTaskConfigurationsInScope<Tdataobject>(cache, dataObjectScope).TryGetValue(taskId, out ITaskTypeConfiguration result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// A null options value becomes the default. The cast to TaskConfigurationImpl holds
        /// because the cache overload always returns one.
        /// </summary>
        public ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(string dataSourceName, long taskId, GetTaskConfigurationOptions options = null)
            where Tdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);
            Guard.DoNotVerify(options);

            if (options == null)
            {
                options = GetTaskConfigurationOptions.Default;
            }

            ITaskConfigurationProviderCache cache = ActivatorUtilities.CreateInstance<DataSourceCacheScope>(_serviceProvider, dataSourceName);
            ITaskConfiguration result = GetStudioTaskConfiguration<Tdataobject>(cache, taskId, options);

            ((TaskConfigurationImpl)result).IsReadOnly = true;

            return result;
        }

        /// <summary>
        /// Always returns a new TaskConfigurationImpl, which stays empty when the task is not found
        /// or its configuration does not implement IStudioTaskConfigurationConversion.
        /// </summary>
        public ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(ITaskConfigurationProviderCache cache, long taskId, GetTaskConfigurationOptions options = null)
            where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull(cache, nameof(cache));
            Guard.DoNotVerify(taskId);
            Guard.DoNotVerify(options);

            if (options == null)
            {
                options = GetTaskConfigurationOptions.Default;
            }

            TaskConfigurationImpl result = new TaskConfigurationImpl();

            try
            {
                ITaskTypeConfiguration taskConfiguration = GetTaskConfiguration<Tdataobject>(cache, taskId);
                if (taskConfiguration != null)
                {
                    (taskConfiguration as IStudioTaskConfigurationConversion)?.ConvertToStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, result);
                }
            }
            catch (Exception e)
            {
                if (options.ThrowOnTaskLoadFailure)
                {
                    throw;
                }
                else
                {
                    ErrorViewerWriter.Write(-1, $"Failed to load configuration for task {taskId}", LogLevel.Error);
                    ErrorViewerWriter.Write(e, null, LogLevel.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds every configuration in one scope at once and stores the whole map in the cache,
        /// so later requests for any task in that scope skip the build.
        /// </summary>
        private IReadOnlyDictionary<long, ITaskTypeConfiguration> GetTaskConfigurationsInScope<Tdataobject>(ITaskConfigurationProviderCache cache, ScopeAndSubScope scope)
            where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull(cache, nameof(cache));
            Guard.DoNotVerify(scope);

            // The first lookup is also made under the lock, since a cache may hold its
            // configurations in a plain dictionary; on a miss the lookup is repeated under the lock
            // so only one caller builds a scope's configurations while others wait and then reuse
            // the cached result.
            IReadOnlyDictionary<long, ITaskTypeConfiguration> result;
            bool found;
            lock (cache)
            {
                found = cache.TryGetTaskConfigurations<Tdataobject>(scope, out result);
            }
            if (!found)
            {
                lock (cache)
                {
                    if (!cache.TryGetTaskConfigurations<Tdataobject>(scope, out result))
                    {
                        // The trace reports task types that lack a usable configuration type.
                        IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace();

                        // Each task type without a usable configuration type is reported once per
                        // build, however many of its tasks appear in the scope.
                        HashSet<Guid> taskTypesMissingServices = new();
                        Dictionary<long, ITaskTypeConfiguration> dict = new();
                        // A scope with no data objects still caches an empty map, so it is not
                        // rebuilt on the next request.
                        if (cache.GetDataObjectMaps<Tdataobject>().Scope2TaskDataObjects.TryGetValue(scope, out IEnumerable<Tdataobject> dataObjects))
                        {
                            // One reader serves the whole scope and is repointed at each data
                            // object in turn. The cast relies on the cache returning the concrete
                            // reader type that CacheScopeBase.GetReader creates.
                            TaskTypeConfigurationInternalReader<Tdataobject> dataObjectReader = (TaskTypeConfigurationInternalReader<Tdataobject>)cache.GetReader<Tdataobject>(scope);
                            foreach (Tdataobject dataObject in dataObjects)
                            {
                                Guid taskType = dataObject.GetTaskType<Tdataobject>();
                                // A task type for which no service is found is skipped without any
                                // trace, and its tasks are left out of the map.
                                if (_taskManagerService.TryGetServiceForTaskType(taskType, out ITaskTypeConfigurationService service))
                                {
                                    if ((service == null) || (service.ConfigurationType == null))
                                    {
                                        if (!taskTypesMissingServices.Contains(taskType))
                                        {
                                            taskTypesMissingServices.Add(taskType);
                                            string name = "Unknown";
                                            if (_taskManagerService.TryGetTaskTypeService(taskType, out ITaskTypeService taskTypeService))
                                            {
                                                name = taskTypeService.Name;
                                            }
                                            trace.WriteAlways($"Task type [{taskType}] {name} does not support loading task configuration by scope");
                                        }
                                        continue;
                                    }

                                    long taskId = dataObject.GetTaskId<Tdataobject>();
                                    // If two data objects share a task id, only the first is built
                                    // and kept.
                                    if (!dict.ContainsKey(taskId))
                                    {
                                        // An instance that does not implement
                                        // ITaskTypeConfiguration is dropped silently.
                                        if (ActivatorUtilities.CreateInstance(_serviceProvider, service.ConfigurationType) is ITaskTypeConfiguration taskConfiguration)
                                        {
                                            // None of the task configuration types have a default constructor, so the TaskConfiguration object is null in the constructor
                                            // As a result, any instantiation of *Configuration types, which use the create task configuration, is throwing a NRE. 
                                            // Instead, I'm creating a TaskConfiguration object, if one doesn't already exist, and assigning it to its GenericTaskConfigurationBase. 
                                            if (taskConfiguration is GenericTaskConfigurationBase genericConfiguration)
                                            {
                                                genericConfiguration.TaskConfiguration = new TaskConfigurationImpl();
                                            }

                                            // Must come before Read so that the shared reader
                                            // answers for this data object and not the previous
                                            // one.
                                            dataObjectReader.SetDataObject(dataObject);
                                            try
                                            {
                                                taskConfiguration.Read(TaskConfigurationSerializationContext.Instance, dataObjectReader);
                                            }
                                            catch (Exception ex)
                                            {
                                                string taskName = dataObject.GetTaskName<Tdataobject>();
                                                WorkflowTrace.GetWorkflowTrace().WriteAlways($"Unable to load task configuration [{taskId}] {taskName} : {ex}");
                                            }
                                            dict.Add(taskId, taskConfiguration);
                                        }
                                    }
                                }
                            }
                        }

                        // Storing the map also makes the cache release the raw maps for this
                        // scope, so the build must finish before this call.
                        cache.CacheTaskConfigurations<Tdataobject>(scope, dict);
                        result = dict;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens a transaction on the named data source and commits only after the save returns. If
        /// the save throws, Commit is skipped and the scope is disposed by the using block.
        /// </summary>
        public void SetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration)
            where Tdataobject : DataObject
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            var transactionDataAccess = new TransactionDataAccess(dataSourceName);
            using (TransactionScope dbTransaction = transactionDataAccess.NewTransactionScope())
            {
                SetTaskConfiguration(dbTransaction, taskId, taskType, dataObject, configuration);
                dbTransaction.Commit();
            }
        }

        /// <summary>
        /// The purpose of this overload is to be able to save a task configuration inside calling code that has already started a transaction
        /// </summary>
        /// <param name="dbTransaction">The database transaction to use when saving the task configuration.  This must be of type Meldanix.Data.TransactionScope</param>
        public void SetTaskConfiguration<Tdataobject>(IDisposable dbTransaction, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration)
            where Tdataobject : DataObject
        {
            // Saves within a transaction supplied by the caller; committing is left to the caller.
            // A system task returns before the transaction type is checked.
            Guard.VerifyArgumentNotNull(dbTransaction, nameof(dbTransaction));
            Guard.DoNotVerify(taskId);
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // System tasks don't need to save their configurations
            if (taskType == Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.SystemTask))
            {
                return;
            }

            // Any IDisposable other than TransactionScope, for example a System.Transactions
            // scope, is rejected by the throw below.
            TransactionScope transactionScope = dbTransaction as TransactionScope;
            if (transactionScope == null)
            {
                throw new Exception("Unable to save task configuration.  A valid database transaction is required");
            }

            // A service must exist and declare a configuration type; otherwise the save throws and
            // names the task type when it can.
            bool serviceExists = false;
            if (_taskManagerService.TryGetServiceForTaskType(taskType, out ITaskTypeConfigurationService service))
            {
                serviceExists = (service != null) && (service.ConfigurationType != null);
            }

            if (!serviceExists)
            {
                string name = "Unknown";
                if (_taskManagerService.TryGetTaskTypeService(taskType, out ITaskTypeService taskTypeService))
                {
                    name = taskTypeService.Name;
                }
                throw new Exception($"Task type [{taskType}] {name} does not support loading task configuration by scope");
            }

            // The writer is bound to the data object. Write fills it from the configuration, and
            // SaveToDatabase then persists it inside the caller's transaction.
            TaskTypeConfigurationInternalWriter<Tdataobject> dataObjectWriter = ActivatorUtilities.CreateInstance<TaskTypeConfigurationInternalWriter<Tdataobject>>(_serviceProvider, dataObject);
            configuration.Write(TaskConfigurationSerializationContext.Instance, dataObjectWriter);
            dataObjectWriter.SaveToDatabase(transactionScope);
        }

        #endregion

        #endregion
    }
}
