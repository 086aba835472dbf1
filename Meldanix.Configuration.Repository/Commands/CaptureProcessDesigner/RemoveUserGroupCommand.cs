using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.CaptureProcessDesigner;

/// <summary>
/// Removes the user group from the server,
/// and removes the references to the user group everywhere it may be referrenced.
/// </summary>
public class RemoveUserGroupCommand
  : CommandBase
{
  private RepositoryItem _repositoryItem;
  private UserGroup _userGroup;

  /// <param name="repositoryItem">Configuration of item that user group is being removed from.</param>
  /// <param name="commandRepositoryItemType">Type of configuration item that user group is being removed from.</param>
  /// <param name="userGroup">User group configuration.</param>
  public RemoveUserGroupCommand(
    RepositoryItemType commandRepositoryItemType,
    RepositoryItem repositoryItem,
    UserGroup userGroup)
      : base(commandRepositoryItemType, RepositoryCommandType.RemoveUserGroup, CommandScope.None)
  {
    _repositoryItem = repositoryItem;
    _userGroup = userGroup;
  }

  /// <summary>
  /// Gets the set of the dirty items in conflict.
  /// </summary>
  /// <returns></returns>
  public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
  {
    // Conflicts are tracked on the item the group is removed from and its parents, not on the
    // group itself.
    return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
  }

  /// <summary>
  /// Always false: this command stays queued even if the item or user group is deleted first.
  /// </summary>
  public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
  {
    return false;
  }

  /// <summary>
  /// Serializes the command data for transport to the server.
  /// </summary>
  /// <returns></returns>
  public override Task<ClientRepositoryCommandData> SerializeAsync(
    CancellationToken cancellation)
  {
    var result = new ClientRepositoryCommandData(CommandType);
    // "ID" holds the item the group is removed from, and "UserGroupID" the group; both are sent as
    // Int64 values.
    result.SetProperty("ID", Utility.GetItemIDAsInt64PropertyValue(_repositoryItem.ID));
    result.SetProperty("UserGroupID", Utility.GetItemIDAsInt64PropertyValue(_userGroup.ID));
    return Task.FromResult(result);
  }
}
