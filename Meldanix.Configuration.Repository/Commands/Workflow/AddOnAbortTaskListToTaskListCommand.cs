using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
  /// <summary>
  /// Command to Add an On Abort TaskList to the specified TaskList.   This command does not return
  /// a value (nor does it support the IModifyLifeCycle interface).  If you need the updated TaskList, you will need to 
  /// call either GetTaskAsync() or GetTask() on the parent TaskList.
  /// This command supports shared tasks to the extent that the target parent TaskList, and the
  /// task that will be attached, are both currently part of the same LifeCycle.
  /// </summary>
  public class AddOnAbortTaskListToTaskListCommand : CommandBase, ICommandInternal
  {
    private WFTaskList _parentTaskList;
    private WFTaskList _onAbortTaskList;
    private bool _executeOnRepository;
    private ItemID _lifeCycleID;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parentTaskList">The TaskList that will have the OnAbort TaskList Added</param>
    /// <param name="onAbortTaskList">The OnAbort TaskList that will be added to the parentTaskList</param>
    /// <param name="executeOnRepository">
    /// If false, the command will not attempt to perform the action against the server.  This is useful if you 
    /// need to call RemoveTaskCommand before calling AddOnAbortTaskListToTaskListCommand.  Since the server 
    /// automatically deletes tasks (without notifying the client), doing this means the client tasklists will be out
    /// of synch (since it will still have an out-of-date copy of the lifecycle).
    /// CAUTION: This does not allow you to correct an error.  If you use this and something happens on the server (i.e.
    /// the LifeCycle is checked in), the server will not report an error.  It is up to you to verify that the OnAbortTaskList
    /// was added successfully.
    /// </param>
    public AddOnAbortTaskListToTaskListCommand(WFTaskList parentTaskList, WFTaskList onAbortTaskList, 
      bool executeOnRepository = true)
      : base(RepositoryCommandType.AddOnAbortTaskListToTaskList, CommandScope.LifeCycle)
    {
      _parentTaskList = parentTaskList;
      _onAbortTaskList = onAbortTaskList;
      _executeOnRepository = executeOnRepository;
    }

    /// <summary>
    /// The ID of the LifeCycle to which this command applies
    /// </summary>
    public override ItemID LifeCycleID
    {
      get { return _lifeCycleID; }
    }

    /// <inheritdoc/>
    public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
    {
      // Only the parent is reported dirty; the attached list is not reported on its own.
      return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
        return true;
      // Either list being deleted makes the command obsolete, as does deletion of the lifecycle.
      return (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID))
          || removeIDList.Contains(_onAbortTaskList.ID);
    }

    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
      // A task list with no lifecycle leaves _lifeCycleID null, so deleting a lifecycle never
      // removes this command.
      _lifeCycleID = lifeCycle != null ? lifeCycle.ID : null;
 
      // With _executeOnRepository false, only the lifecycle ID is recorded and nothing is attached
      // locally; the command is still serialized and reported.
      if (_executeOnRepository == true)
        await _parentTaskList.AttachOnAbortTaskListAsync(_onAbortTaskList, cancellation);
    }

    /// <inheritdoc/>
    public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      // Both lists are sent as IDs only, not data objects, because each one already exists and
      // this command only links them.
      command.SetProperty(CommandProperty.ParentTaskListID, Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
      command.SetProperty(CommandProperty.OnAbortTaskListID, Utility.GetItemIDAsPropertyValue(_onAbortTaskList.ID));
      return Task.FromResult(command);
    }

  }
}
