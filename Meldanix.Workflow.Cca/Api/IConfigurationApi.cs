using Meldanix.Workflow.Cca.Api.Models;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Api
{
  /// <summary>
  /// Creates, links and deletes configuration items; each delete has a second overload that joins a
  /// caller-supplied transaction.
  /// </summary>
  public interface IConfigurationApi
  {
    /// <summary>
    /// Creates a new system task.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <returns>The object representing the created system task.</returns>
    SystemTaskModel CreateSystemTask(CreateSystemTaskModel model);

    /// <summary>
    /// Creates a new action within a system task.
    /// </summary>
    /// <param name="systemTaskId">The system task ID.</param>
    /// <param name="model">The model.</param>
    /// <returns>The object representing the created action.</returns>
    ActionModel CreateActionInSystemTask(long systemTaskId, CreateActionModel model);

    /// <summary>
    /// Creates a new rule within a system task.
    /// </summary>
    /// <param name="systemTaskId">The system task ID.</param>
    /// <param name="model">The model.</param>
    /// <returns>The object representing the created rule.</returns>
    RuleModel CreateRuleInSystemTask(long systemTaskId, CreateRuleModel model);

    /// <summary>
    /// Creates a new task list within a system task.
    /// </summary>
    /// <param name="systemTaskId">The system task ID.</param>
    /// <param name="model">The model.</param>
    /// <returns>The object representing the created task list.</returns>
    TaskListModel CreateTaskListInSystemTask(long systemTaskId, CreateTaskListModel model);

    /// <summary>
    /// Adds an existing action to an existing task list.
    /// </summary>
    /// <param name="actionId">The action ID to add to the task list.</param>
    /// <param name="taskListId">The task list ID that will receive the action.</param>
    void AddActionToTaskList(long actionId, long taskListId);

    /// <summary>
    /// Adds an existing rule to an existing task list.
    /// </summary>
    /// <param name="ruleId">The rule ID to add to the task list.</param>
    /// <param name="taskListId">The task list ID that will receive the rule.</param>
    void AddRuleToTaskList(long ruleId, long taskListId);

    /// <summary>
    /// Adds an existing task list to an existing task list.
    /// </summary>
    /// <param name="taskListId">The task list ID to add to the other task list.</param>
    /// <param name="toTaskListId">The task list ID that will receive the task list.</param>
    void AddTaskListToTaskList(long taskListId, long toTaskListId);
    
    /// <summary>
    /// Deletes an action.
    /// </summary>
    /// <param name="id">The action ID to delete.</param>
    void DeleteAction(long id);

    /// <summary>
    /// Deletes an action.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The action ID to delete.</param>
    void DeleteAction(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a rule.
    /// </summary>
    /// <param name="id">The rule ID to delete.</param>
    void DeleteRule(long id);

    /// <summary>
    /// Deletes a rule.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The rule ID to delete.</param>
    void DeleteRule(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a task list.
    /// </summary>
    /// <param name="id">The task list ID to delete.</param>
    /// <returns><c>true</c> if the task list was deleted; otherwise <c>false</c>.</returns>
    bool DeleteTaskList(long id);

    /// <summary>
    /// Deletes a task list.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The task list ID to delete.</param>
    /// <returns><c>true</c> if the task list was deleted; otherwise <c>false</c>.</returns>
    bool DeleteTaskList(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a timer.
    /// </summary>
    /// <param name="id">The timer ID to delete.</param>
    void DeleteTimer(long id);

    /// <summary>
    /// Deletes a timer.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The timer ID to delete.</param>
    void DeleteTimer(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a life cycle.
    /// </summary>
    /// <param name="id">The life cycle ID to delete.</param>
    void DeleteLifeCycle(long id);

    /// <summary>
    /// Deletes a life cycle.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The life cycle ID to delete.</param>
    void DeleteLifeCycle(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a queue.
    /// </summary>
    /// <param name="id">The queue ID to delete.</param>
    void DeleteQueue(long id);

    /// <summary>
    /// Deletes a queue.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The queue ID to delete.</param>
    void DeleteQueue(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a system task.
    /// </summary>
    /// <param name="id">The system task ID to delete.</param>
    void DeleteSystemTask(long id);

    /// <summary>
    /// Deletes a system task.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The system task ID to delete.</param>
    void DeleteSystemTask(DbTransaction transaction, long id);

    /// <summary>
    /// Deletes a system event.
    /// </summary>
    /// <param name="id">The system event ID to delete.</param>
    void DeleteSystemEvent(long id);

    /// <summary>
    /// Deletes a system event.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The system event ID to delete.</param>
    void DeleteSystemEvent(DbTransaction transaction, long id);
    
    /// <summary>
    /// Deletes an API task.
    /// </summary>
    /// <param name="id">The API task ID to delete.</param>
    void DeleteApiTask(long id);

    /// <summary>
    /// Deletes an API task.
    /// </summary>
    /// <param name="transaction">The database transaction used for the operation.</param>
    /// <param name="id">The API task ID to delete.</param>
    void DeleteApiTask(DbTransaction transaction, long id);
  }
}
