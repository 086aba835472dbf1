using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.CaptureProcessDesigner;

/// <summary>
/// Removes the document type batch class this scan queue from the server,
/// and removes the reference to this scan queue from the document type settings.
/// </summary>
internal class RemoveDocumentTypeFromScanQueueRepositoryCommand
  : CommandBase
{
  private RepositoryItem _repositoryItem;
  private DocumentType _documentType;

  /// <param name="repositoryItem">Scan queue configuration.</param>
  /// <param name="commandRepositoryItemType">Scan queue item type.</param>
  /// <param name="documentType">Document type configuration.</param>
  public RemoveDocumentTypeFromScanQueueRepositoryCommand(
    RepositoryItemType commandRepositoryItemType,
    RepositoryItem repositoryItem,
    DocumentType documentType)
      : base(commandRepositoryItemType, RepositoryCommandType.RemoveDocumentTypeFromScanQueueConfiguration, CommandScope.None)
  {
    _repositoryItem = repositoryItem;
    _documentType = documentType;
  }

  /// <summary>
  /// Gets the set of the dirty items in conflict.
  /// </summary>
  /// <returns></returns>
  public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
  {
    // Conflicts are checked against the scan queue item and its parents, not against the document
    // type.
    return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
  }

  /// <summary>
  /// Always false: the command is kept even when its scan queue or document type is in the deleted
  /// list.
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
    // Same key layout as the add command; the command type alone tells the server to remove rather
    // than add.
    result.SetProperty("ID", Utility.GetItemIDAsInt64PropertyValue(_repositoryItem.ID));
    result.SetProperty("DocumentTypeID", Utility.GetItemIDAsInt64PropertyValue(_documentType.ID));
    return Task.FromResult(result);
  }
}
