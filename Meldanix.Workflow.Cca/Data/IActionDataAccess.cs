/*
 * Reads and writes workflow actions: creating one from a data object, deleting with or without a
 * caller's transaction, and checking or adding task-list membership.
 */
using FenteLor;
using System;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IActionDataAccess
  {
    Action CreateAction(action dataObject);

    void Delete(long id);

    void Delete(DbTransaction transaction, long id);

    bool IsSystemTaskActionNameInUse(long systemTaskId, string name);

    Action GetActionById(long id);

    void AddActionToTaskList(long actionId, long taskListId);

    bool IsActionInTaskList(long actionId, long taskListId);
  }
}
