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
  /// Command to Add a new Load Balancing Work TaskList to the specified Queue
  /// </summary>
  public class AddLoadBalancingWorkTaskListCommand : CommandBase, ICommandInternal
  {
    private WFQueue _queue;
    private WFTaskList _taskList;
    private ItemID _lifeCycleID;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="queue">The Queue to which the TaskList will be added</param>
    public AddLoadBalancingWorkTaskListCommand(WFQueue queue)
      : base(RepositoryCommandType.AddLoadBalancingWorkTaskList, CommandScope.LifeCycle)
    {
      _queue = queue;
    }

    /// <summary>
    /// The TaskList that was created
    /// </summary>
    public WFTaskList TaskList { get { return _taskList; } }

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
      // Before execution _taskList is null, so dirty items are only meaningful after ExecuteAsync.
      return ReturnItemAndParentsAsync(_taskList, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
        return true;
      // _taskList is null before execution, so this throws unless the lifecycle check above has
      // already returned.
      return removeIDList.Contains(_taskList.ID)
        || _queue != null && removeIDList.Contains(_queue.ID);
    }

    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      // The lifecycle ID is captured at execution time because the queue is the only input; until
      // then LifeCycleID is null.
      _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
      _taskList = await _queue.AddLoadBalancingWorkTaskListAsync(cancellation).ConfigureAwait(false);
    }

    /// <inheritdoc/>
    public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      await command.AddDataObjectsAsync(_taskList);
      // The server is told the owning queue's database ID; the task list data goes with it as data
      // objects.
      command.SetProperty(CommandProperty.QueueID, _queue.ID.DatabaseID);
      return command;
    }
  }
}
