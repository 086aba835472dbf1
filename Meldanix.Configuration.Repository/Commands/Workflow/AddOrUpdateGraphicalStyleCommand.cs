/*
 * Records a graphical style change for a repository item, or for one shape drawn for it. Executing
 * the command changes nothing locally; the change exists only in the data that SerializeAsync
 * sends. The constructor looks for the owning LifeCycle when the item is one or exposes one, and
 * only then raises the scope from None to LifeCycle. LifeCycleID, RemoveDeletedItems and
 * SerializeAsync all branch on whether that LifeCycle was found. IsEqualTo matches commands on the
 * same item and style, and AllowMultiple returns false.
 */
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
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
  /// Command to Add or Update an item's graphical style (ex. color) in the specified LifeCycle
  /// </summary>
  public class AddOrUpdateGraphicalStyleCommand : CommandBase, ICommandInternal
  {
    RepositoryItem _repositoryItem;
    GfxStyle _graphicalStyle;
    LifeCycleShapeBase _shape;
    WFLifeCycle _lifeCycle;
    
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="repositoryItem">The item or shape the graphical style will apply to.</param>
    /// <param name="graphicalStyle">The graphical style to apply to the item</param>
    /// <param name="shape">The LifeCycle shape that will have its style changed</param>
    public AddOrUpdateGraphicalStyleCommand(RepositoryItem repositoryItem, GfxStyle graphicalStyle, LifeCycleShapeBase shape = null)
      : base(RepositoryCommandType.AddOrUpdateGraphicalStyle, CommandScope.None)
    {
      _repositoryItem = repositoryItem;
      _graphicalStyle = graphicalStyle;
      _shape = shape;

      // A WFLifeCycle becomes its own LifeCycle. Any other item keeps scope None and a null
      // _lifeCycle unless it implements ILifeCycleScope.
      if (_repositoryItem is WFLifeCycle)
      {
        _lifeCycle = (WFLifeCycle)_repositoryItem;
        Scope = CommandScope.LifeCycle;
      }
      else if (_repositoryItem is ILifeCycleScope)
      {
        ILifeCycleScope scope = (ILifeCycleScope)_repositoryItem;
        _lifeCycle = scope.LifeCycle;
        Scope = CommandScope.LifeCycle;
      }
    }

    /// <summary>
    /// The ID of the LifeCycle to which this command applies
    /// </summary>
    public override ItemID LifeCycleID
    {
      // This is null when the item has no LifeCycle, which matches a scope of None.
      get { return _lifeCycle?.ID; }
    }

    /// <inheritdoc/>
    public override bool AllowMultiple
    {
      get { return false; }
    }

    /// <inheritdoc/>
    public override bool IsEqualTo(ICommand command)
    {
      AddOrUpdateGraphicalStyleCommand graphicalStyle = command as AddOrUpdateGraphicalStyleCommand;
 
      // The as cast makes null or any other command type give false, so only a command of this
      // type targeting the same item and style matches.
      return graphicalStyle != null && graphicalStyle._repositoryItem == _repositoryItem && graphicalStyle._graphicalStyle == _graphicalStyle;
    }

    /// <inheritdoc/>
    public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
    {
      return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
    }

    /// <inheritdoc/>
    public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
    {
      // Deleting the owning LifeCycle or the item itself drops the command; deleting only the
      // shape does not.
      if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
        return true;
      return removeIDList.Contains(_repositoryItem.ID);
    }

    Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
    {
      // Nothing changes in memory, so the style reaches the server only through SerializeAsync.
      return Task.CompletedTask;
    }

    /// <inheritdoc/>
    public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
    {
      var command = new ClientRepositoryCommandData(CommandType);
      // The item's type and ID together identify the target, and ShapeID narrows it to one shape
      // when a shape was given.
      command.SetProperty(CommandProperty.ScopeType, (long)_repositoryItem.ID.Type);
      command.SetProperty(CommandProperty.Scope, Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));

      if (_shape != null)
        command.SetProperty(CommandProperty.ShapeID, Utility.GetItemIDAsPropertyValue(_shape.ID));

      command.AddDataObject(_graphicalStyle.DataObject);
      // The LifeCycle's data object is sent only when the constructor found a LifeCycle.
      if (_lifeCycle != null)
        command.AddDataObject(_lifeCycle.dataObject);
      return Task.FromResult(command);

    }

  }
}
