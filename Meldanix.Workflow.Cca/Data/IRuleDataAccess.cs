/*
 * Reads and writes workflow rules: creating one with its true and false task lists, deleting,
 * checking names per system task, and managing task-list membership.
 */
using FenteLor;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IRuleDataAccess
  {
    Rule CreateRule(ruletable dataObject, tasklist dbOnTrue, tasklist dbOnFalse);

    void Delete(long id);

    void Delete(DbTransaction transaction, long id);

    bool IsSystemTaskRuleNameInUse(long systemTaskId, string name);

    Rule GetRuleById(long id);

    void AddRuleToTaskList(long ruleId, long taskListId);

    bool IsRuleInTaskList(long ruleId, long taskListId);
  }
}
