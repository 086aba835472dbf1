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
  /// Command to Add a new On Abort TaskList to a specified Task List. 
  /// </summary>
  public class AddOnAbortTaskListCommand : CommandBase, ICommandInternal
  {
    private readonly WFTaskList _parentTaskList;
    private readonly string _name;

    private WFTaskList _onAbortTaskList;
    private ItemID _lifeCycleID;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parentTaskList">The TaskList that will have the OnAbort TaskList Added</param>
    /// <param name="name">The name of the OnAbort TaskList</param>
    public AddOnAbortTaskListCommand(WFTaskList parentTaskList, string name)
      : base(RepositoryCommandType.AddOnAbortTaskList, CommandScope.LifeCycle)
    {
      _parentTaskList = parentTaskList;
      _name = name;
    }

    /// <summary>
    /// Gets OnAbort task that was added to the specified task list.
    /// </summary>
    public WFTaskList OnAbortTaskList { get { return _onAbortTaskList; } }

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
      return ReturnItemAndParentsAsync(_onAbortTaskList, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
        return true;
      // The OnAbort list is null until execution, so this check throws if it is reached before
      // ExecuteAsync.
      return (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID))
          || removeIDList.Contains(_onAbortTaskList.ID);
    }

    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
      // A task list with no lifecycle leaves _lifeCycleID null, which turns off the lifecycle
      // check in RemoveDeletedItems.
      _lifeCycleID = lifeCycle != null ? lifeCycle.ID : null;

      //calling this just to ensure the task hasn't been modified by other commands
      await _parentTaskList.GetApiTaskAsync(cancellation);

      // Creation runs only once; if ExecuteAsync runs again, the existing OnAbort list is reused
      // rather than created a second time.
      if (_onAbortTaskList == null)
      {
        _onAbortTaskList = await WFTaskList.CreateOnAbortTaskListAsync(_parentTaskList.Repository,
          _parentTaskList, cancellation);
        // The name is set before the list is attached, so the parent sees the named list.
        _onAbortTaskList.Name = _name;

        await _parentTaskList.AttachOnAbortTaskListAsync(_onAbortTaskList, cancellation);
      }
    }

    /// <inheritdoc/>
    public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      await command.AddDataObjectsAsync(_onAbortTaskList);
      // Only the parent's database ID is sent; the new list travels as data objects.
      command.SetProperty(CommandProperty.ParentTaskListID, _parentTaskList.ID.DatabaseID);
      return command;
    }
  }
}
