using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.LoadBalancer;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// This is an internal interface to only be used by WF components that implement new task types.
/// It is not to be used by any client writing a remote-deployable task.
/// </summary>
public interface ITaskTypeConfigurationInternalReader : ITaskTypeConfigurationReader
{
  /// <summary>
  /// Reads one typed database column of the task's stored configuration.
  /// </summary>
  Tvalue ReadColumn<Tvalue>(DatabaseColumn<Tvalue> column);

  /// <summary>
  /// secondSet picks which of the two keyword type sets is read.
  /// </summary>
  IEnumerable<long> GetTaskxKeywordTypes(bool secondSet);

  IEnumerable<Tuple<long, string>> GetTaskxCheckKeywordValues();

  IEnumerable<panelfield> GetPanelFields();

  /// <summary>
  /// The TryGet members return false when the queue or keyword type cannot be resolved.
  /// </summary>
  bool TryGetQueueLifeCycleID(long queueId, out long lifeCycleId);

  bool TryGetQueueLoadBalanceTypeAndMemberType(long queueId, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType memberType);

  bool TryGetKeywordDataType(long keywordTypeId, out KeywordDataType dataType);

  bool TryGetKeywordTypeName(long keywordTypeId, out string name);

  /// <summary>
  /// Returns the stored task type as Tresult, for example ActionType or RuleType.
  /// </summary>
  Tresult GetTaskType<Tresult>();

  IConfigurationProperties ReadProperties();

  /// <summary>
  /// Exposes the stored configuration as an ITaskConfiguration.
  /// </summary>
  ITaskConfiguration ReadAsTaskConfiguration();
}
