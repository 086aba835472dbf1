/*
 * For a system event ID, returns the event record and dictionaries of its task lists, task-list
 * links, actions and rules, each keyed by a long.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ISystemEventAnalyzerDataAccess
  {
    wfevent GetSystemEvent(long systemEventId);

    IReadOnlyDictionary<long, tasklist> GetTaskLists(long systemEventId);

    IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long systemEventId);

    IReadOnlyDictionary<long, action> GetActions(long systemEventId);

    IReadOnlyDictionary<long, ruletable> GetRules(long systemEventId);
  }
}
