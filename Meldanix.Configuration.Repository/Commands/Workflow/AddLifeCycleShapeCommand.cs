using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
  /// <summary>
  /// Command to Add a LifeCycle Shape of a specified type to a specific location
  /// </summary>
  /// <typeparam name="T">The type of LifeCycle shape that is to be added</typeparam>
  public class AddLifeCycleShapeCommand<T> : CommandBase, ICommandInternal where T : LifeCycleShapeBase
  {
    T _shape;

    private WFLifeCycle _lifeCycle;
    private LifeCycleShapeType _shapeType;
    private double _x;
    private double _y;


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="lifeCycle">The LifeCycle that the new shape will be added to</param>
    /// <param name="shapeType">The shape type </param>
    /// <param name="x">The X-coordinate (in inches) where the new shape will be placed inside the LifeCycle</param>
    /// <param name="y">The Y-coordinate (in inches) where the new shape will be placed inside the LifeCycle</param>
    public AddLifeCycleShapeCommand(WFLifeCycle lifeCycle, LifeCycleShapeType shapeType,
      double x, double y)
       : base(RepositoryCommandType.AddLifeCycleShape, CommandScope.LifeCycle)
    {
      _lifeCycle = lifeCycle;
      _shapeType = shapeType;
      _x = x;
      _y = y;
    }

    /// <summary>
    /// The shape that was created
    /// </summary>
    public T Shape {  get { return _shape; } }

    /// <summary>
    /// The ID of the LifeCycle to which this command applies
    /// </summary>
    public override ItemID LifeCycleID
    {
      get { return _lifeCycle.ID; }
    }

    /// <inheritdoc/>
    public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
    {
      return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      // The command is dropped only when its lifecycle is deleted; the new shape's own ID is not
      // checked.
      return removeIDList.Contains(_lifeCycle.ID);
    }

    Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      // Pool is the only shape type handled; every other type throws before anything is added to
      // the lifecycle.
      if (_shapeType == LifeCycleShapeType.Pool)
      {
        // Coordinates are stored in hundredths of an inch, truncated toward zero: x = 1.257
        // becomes xpos 125. The default size 20000 by 10000 is 200 by 100 inches in the same
        // units.
        var dataObj = new lifecycleshape()
        {
          lcshapenum = _lifeCycle.Repository.AllocateNewID(RepositoryItemType.LifeCycleShape),
          xpos = (long)(_x * 100),
          ypos = (long)(_y * 100),
          width = 20000,
          height = 10000
        };
        // The as-cast yields null if T is not PoolShape or a base of it, so Shape would be null
        // for any other T.
        _shape = new PoolShape(_lifeCycle, dataObj, null) as T;
      }
      else
        throw new Exception("Unknown shape type");
      // The shape is added to the lifecycle only after it has been fully built, so a failed build
      // leaves the lifecycle unchanged.
      _lifeCycle.AddShape(_shape);
      return Task.CompletedTask;
    }

    /// <inheritdoc/>
    public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      // Shape is set only by ExecuteAsync, so serializing before execution dereferences null.
      command.AddDataObject(_shape.DataObject);
      command.SetProperty(CommandProperty.LifeCycleID, _lifeCycle.ID.DatabaseID);
      return Task.FromResult(command);
    }
  }
}
