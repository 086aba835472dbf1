using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks;

/// <summary>
/// This is an internal interface to only be used by WF components that implement new task types.
/// It is not to be used by any client writing a remote-deployable task.
/// </summary>
public interface ITaskTypeConfigurationInternalWriter : ITaskTypeConfigurationWriter
{
  /// <summary>
  /// Writes one typed database column of the task's stored configuration.
  /// </summary>
  void WriteColumn<Tvalue>(DatabaseColumn<Tvalue> column, Tvalue value);

  /// <summary>
  /// secondSet picks which of the two keyword type sets is written.
  /// </summary>
  void SetTaskxKeywordTypes(IEnumerable<long> keywordTypeIds, bool secondSet);

  void SetRulexCheckKeywordValues(long keywordTypeId, IEnumerable<string> keywordValues);

  void SetPanelFields(IEnumerable<panelfield> panelFields);

  /// <summary>
  /// The two overloads store the task type as either an action or a rule.
  /// </summary>
  void SetTaskType(ActionType actionType);

  void SetTaskType(RuleType ruleType);

  /// <summary>
  /// Names in excludePropertyNames are not written.
  /// </summary>
  void WriteFromTaskConfiguration(ITaskConfiguration configuration, IEnumerable<string> excludePropertyNames);
}
