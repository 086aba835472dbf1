/*
 * Supports moving workflow items into sub-scopes: it reports whether anything needs migrating,
 * loads all actions, rules, task lists and their links, assigns items to a system task or event,
 * duplicates items under one, and rewrites references from an old ID to a new one.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IScopeMigrationDataAccess
  {
    bool HasItemsToMigrate();

    IReadOnlyDictionary<long, action> GetActions();

    IReadOnlyDictionary<long, ruletable> GetRules();

    IReadOnlyDictionary<long, tasklist> GetTaskLists();

    IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListxTaskLinks();
    
    void SetTaskListsSubScope(long sysTaskOrEventId, IEnumerable<long> taskListIds);
    
    void SetActionsSubScope(long sysTaskOrEventId, IEnumerable<long> actionIds);
    
    void SetRulesSubScope(long sysTaskOrEventId, IEnumerable<long> ruleIds);

    /// <summary>
    /// The returned row's ID can then be passed as the new ID to the Update methods below, which
    /// swap the old ID in one referencing item.
    /// </summary>
    tasklist DuplicateTaskList(long taskListId, long sysTaskOrEventId);
    
    action DuplicateAction(long actionId, long sysTaskOrEventId);
    
    ruletable DuplicateRule(long ruleId, long sysTaskOrEventId);

    void UpdateTaskListTaskListReference(long tasklistId, long oldTaskListId, long newTaskListId);

    void UpdateTaskListActionReference(long tasklistId, long oldActionId, long newActionId); 

    void UpdateTaskListRuleReference(long tasklistId, long oldRuleId, long newRuleId); 

    void UpdatePreActionTestRuleReference(long actionId, long oldRuleId, long newRuleId); 

    void UpdateRuleOnTrueAndFalseTaskListReference(long ruleId, long oldTaskListId, long newTaskListId);
  }
}
