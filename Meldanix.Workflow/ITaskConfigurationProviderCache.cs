/*
 * Declares a cache that task-configuration providers share. Most of its entries are keyed by data
 * object type and ScopeAndSubScope, and it holds task configurations, compressed XML,
 * configuration properties, panel fields and keyword-type links. It also answers lookups of queue
 * life cycle, load-balance and keyword-type metadata. The Try members report a miss through their
 * bool result. CacheTaskConfigurations stores the kind of map that TryGetTaskConfigurations later
 * reads for the same type and scope.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface to centralize workflow data caching between task data management providers.
  /// </summary>
  public interface ITaskConfigurationProviderCache {
    string DataSourceName { get; }
    object SerializationContext { get; }

    TaskDataObjectMapsCacheInfo<Tdataobject> GetDataObjectMaps<Tdataobject>() where Tdataobject : DataObject;

    /// <summary>
    /// As with the other Try members, the out value means something only when the call returns
    /// true.
    /// </summary>
    bool TryGetTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, out IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration) where Tdataobject : DataObject;
    void CacheTaskConfigurations<Tdataobject>(ScopeAndSubScope scope, IReadOnlyDictionary<long, ITaskTypeConfiguration> taskId2Configuration) where Tdataobject : DataObject;

    IReadOnlyDictionary<long, byte[]> GetTaskCompressedXmlMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;
    IReadOnlyDictionary<long, IConfigurationProperties> GetTaskId2ConfigurationPropertiesMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;
    /// <summary>
    /// Unlike the other maps, this one takes only a scope and no data object type parameter.
    /// </summary>
    IReadOnlyDictionary<long, IEnumerable<panelfield>> GetTaskId2PanelFieldsMap(ScopeAndSubScope scope);
    IReadOnlyDictionary<long, List<IActionOrRulexKeywordType>> GetTaskxKeyTypeMap<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;

    ITaskTypeConfigurationInternalReader GetReader<Tdataobject>(ScopeAndSubScope scope) where Tdataobject : DataObject;

    bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId);
    bool TryGetQueueLoadBalanceTypeAndMemberType(long queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType);
    bool TryGetKeywordDataType(long keywordTypeId, out Keywords.KeywordDataType dataType);
    bool TryGetKeywordTypeName(long keywordTypeId, out string name);
  }
}
