/*
 * For an API task ID, returns the task record and dictionaries of its task lists, task-list links,
 * actions and rules, each keyed by a long.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IApiTaskAnalyzerDataAccess
  {
    wfapitask GetApiTask(long apiTaskId);

    IReadOnlyDictionary<long, tasklist> GetTaskLists(long apiTaskId);

    IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long apiTaskId);

    IReadOnlyDictionary<long, action> GetActions(long apiTaskId);

    IReadOnlyDictionary<long, ruletable> GetRules(long apiTaskId);
  }
}
