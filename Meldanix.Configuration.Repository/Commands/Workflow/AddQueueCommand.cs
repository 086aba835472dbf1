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
  /// Command to Add a Queue to the specified LifeCycle at the given location.
  /// There is an overload that takes the shape for the queue. 
  /// </summary>
  public class AddQueueCommand : CommandBase, ICommandInternal
  {
    string _name;
    WFLifeCycle _lifeCycle;
    QueueShapeType _shapeType;
    double _xLocation;
    double _yLocation;
    double? _width;
    double? _height;

    WFQueue _queue;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="lifeCycle">The LifeCycle that the new queue will be added to</param>
    /// <param name="name">The name of the new queue</param>
    /// <param name="xLocation">The X-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    /// <param name="yLocation">The Y-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    public AddQueueCommand(WFLifeCycle lifeCycle, string name,
      double xLocation = 10, double yLocation = 10)
      : this(lifeCycle, name, QueueShapeType.Rectangle, xLocation, yLocation) { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="lifeCycle">The LifeCycle that the new queue will be added to</param>
    /// <param name="name">The name of the new queue</param>
    /// <param name="shapeType">The shape type of the new queue</param>
    /// <param name="xLocation">The X-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    /// <param name="yLocation">The Y-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    public AddQueueCommand(WFLifeCycle lifeCycle, string name, QueueShapeType shapeType,
      double xLocation = 10, double yLocation = 10)
      : this(lifeCycle, name, shapeType, xLocation, yLocation, null, null) { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="lifeCycle">The LifeCycle that the new queue will be added to</param>
    /// <param name="name">The name of the new queue</param>
    /// <param name="shapeType">The shape type of the new queue</param>
    /// <param name="xLocation">The X-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    /// <param name="yLocation">The Y-coordinate (in inches) where the new queue shape will be placed inside the LifeCycle</param>
    /// <param name="width">The width (in inches) of the new queue shape</param>
    /// <param name="height">The height (in inches) of the new queue shape</param>
    public AddQueueCommand(WFLifeCycle lifeCycle, string name, QueueShapeType shapeType,
      double xLocation, double yLocation, double? width, double? height)
      : base(RepositoryCommandType.AddQueue, CommandScope.LifeCycle)
    {
      _lifeCycle = lifeCycle;
      _name = name;
      _shapeType = shapeType;
      _xLocation = xLocation;
      _yLocation = yLocation;
      _width = width;
      _height = height;
    }

    /// <summary>
    /// The created queue
    /// </summary>
    public WFQueue Queue { get { return _queue; } }

    /// <summary>
    /// The ID of the LifeCycle to which this command applies
    /// </summary>
    public override ItemID LifeCycleID
    {
      // This throws if the command was built with a null lifecycle.
      get { return _lifeCycle.ID; }
    }

    /// <inheritdoc/>
    public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
    {
      return ReturnItemAndParentsAsync(_queue, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
        return true;

      // _queue is null before execution, so only a deleted lifecycle can drop the command at that
      // point.
      if (_queue != null)
      {
        if(removeIDList.Contains(_queue.ID))
          return true;
      }
      return false;      
    }

    async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      // Create runs before the shape and size overrides, and attaching happens last, so the
      // lifecycle receives a queue that is already complete.
      _queue = await WFQueue.CreateAsync(repository, _lifeCycle, _name, _xLocation, _yLocation, cancellation);

      switch (_shapeType)
      {
        // A rectangle is the default layout, so no flag is set.
        case QueueShapeType.Rectangle:
          break;

        case QueueShapeType.Circle:
          _queue.IsCircleShapeInGraphicalLayout = true;
          break;

        case QueueShapeType.Diamond:
          _queue.IsDiamondShapeInGraphicalLayout = true;
          break;
      }


      // When width or height is null, the values chosen by CreateAsync are kept; the numbers are
      // in inches.
      if (_width.HasValue)
        _queue.Width = _width.Value;

      if (_height.HasValue)
        _queue.Height = _height.Value;

      // Attaching comes last so that a failure in an earlier step leaves the lifecycle unchanged.
      await _lifeCycle.AttachQueueAsync(_queue, cancellation);
    }

    /// <summary>
    /// The shape types for queues
    /// </summary>
    public enum QueueShapeType
    {
      /// <summary>
      /// Rectangle queue
      /// </summary>
      Rectangle,

      /// <summary>
      /// circle queue
      /// </summary>
      Circle,

      /// <summary>
      /// diamond queue
      /// </summary>
      Diamond
    }


    /// <inheritdoc/>
    public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      command.SetProperty(CommandProperty.LifeCycleID, _lifeCycle.ID.DatabaseID);
      // The content type is read from the queue's own lifecycle, which can only be read once the
      // queue has been created.
      command.SetProperty(CommandProperty.ContentType, (long)(await _queue.GetLifeCycleAsync()).ContentType);

      await command.AddDataObjectsAsync(_queue);

      // The system and user work task lists are sent under fixed keys, and only when they exist;
      // the server tells them apart by key.
      Items.WFTaskList systemWorkTaskList = await _queue.GetSystemWorkAsync(cancellation);
      if (systemWorkTaskList != null)
        command.AddDataObject(systemWorkTaskList.dataObject, "systemwork");
      
      Items.WFTaskList userWorkTaskList = await _queue.GetUserWorkAsync(cancellation);
      if (userWorkTaskList != null)
        command.AddDataObject(userWorkTaskList.dataObject, "userwork");
      return command;
    }
  }
}
