using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Workflow;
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
  /// Command to Add an Event to the specified Queue.  You can then use AddLifeCycleTransitionCommand to add a transition
  /// to add the event to another LifeCycle shape on the same LifeCycle (for example, a transition from one queue to another)
  /// </summary>
  public class AddQueueEventCommand : CommandBase, ICommandInternal
  {
    private WFQueue _queue;
    private string _eventName;
    private QueueWorkflowEventCategory _eventCategory;

    private WFEvent _wfEvent;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="queue">The queue which the event will be added</param>
    /// <param name="name">The name of the event</param>
    /// <param name="eventcategory">The <see cref="QueueWorkflowEventCategory"/> object queue event category to be added to the queue event</param>
    public AddQueueEventCommand(WFQueue queue, string name, QueueWorkflowEventCategory eventcategory)
      : base(RepositoryCommandType.AddQueueEvent, CommandScope.LifeCycle)
    {
      _queue = queue;
      _eventName = name;
      _eventCategory = eventcategory;
    }

    /// <summary>
    /// The resulting event object that was created
    /// </summary>
    public WFEvent WorkflowEvent { get { return _wfEvent; } }

    /// <summary>
    /// The ID of the LifeCycle to which this command applies
    /// </summary>
    public override ItemID LifeCycleID
    {
      // The lifecycle ID comes from the queue, so it is available even before execution.
      get { return _queue.LifeCycleID; }
    }

    /// <inheritdoc/>
    public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
    {
      return ReturnItemAndParentsAsync(_wfEvent, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      // Deletion of the event, the queue or the lifecycle drops the command.
      return (_wfEvent != null && removeIDList.Contains(_wfEvent.ID))
        || (_queue != null && (removeIDList.Contains(_queue.ID) || removeIDList.Contains(_queue.LifeCycleID)));
    }

    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      // A null queue skips creation, which leaves _wfEvent null; dirty items and serialization
      // then have no event to work with.
      if (_queue != null)
      {
        // The category is passed as its integer value.
        _wfEvent = await WFEvent.CreateQueueEventAsync(repository, _eventName, (int)_eventCategory, _queue, cancellation);
      }
    }

    /// <inheritdoc/>
    public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      await command.AddDataObjectsAsync(_wfEvent);
      command.SetProperty(CommandProperty.QueueID, _queue.ID.DatabaseID);

      // The event's task list, if there is one, is sent without a key, after the event itself.
      Items.WFTaskList preProcessingTasklist = await _wfEvent.GetTaskAsync(cancellation);
      if (preProcessingTasklist != null)
        command.AddDataObject(preProcessingTasklist.dataObject);

      return command;
    }
  }
}
