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
/// When adding a Batch class to a scan queue configuration item,
/// this command should be used instead of <see cref="CreateCommand"/>
/// so that the document type's settings pointing to the scan queue are updated as well.
/// </summary>
public class AddDocumentTypeToScanQueueRepositoryCommand
  : CommandBase
{
  private RepositoryItem _repositoryItem;
  private DocumentType _documentType;

  /// <param name="repositoryItem">Scan queue configuration.</param>
  /// <param name="commandRepositoryItemType">Scan queue item type.</param>
  /// <param name="documentType">Document type.</param>
  public AddDocumentTypeToScanQueueRepositoryCommand(
    RepositoryItemType commandRepositoryItemType,
    RepositoryItem repositoryItem,
    DocumentType documentType)
      : base(commandRepositoryItemType, RepositoryCommandType.AddDocumentTypeToScanQueueConfiguration, CommandScope.None)
  {
    _repositoryItem = repositoryItem;
    _documentType = documentType;
  }

  /// <summary>
  /// Gets the list of the dirty items in conflict.
  /// </summary>
  public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
  {
    // Reports the scan queue item and its parents, so conflicts on any of them are detected.
    return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
  }

  public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
  {
    // If the scan queue item is being deleted, this command drops out, since the addition has
    // nothing left to apply to.
    if (removeIDList.Contains(_repositoryItem.ID))
    {
      // The document type being deleted does not drop the command here; only the scan queue ID is
      // checked.
      return true;
    }

    return false;
  }

  /// <summary>
  /// Serializes the command data for transport to the server.
  /// </summary>
  public override Task<ClientRepositoryCommandData> SerializeAsync(
    CancellationToken cancellation)
  {
    var result = new ClientRepositoryCommandData(CommandType);
    // Both IDs are sent as Int64 values; the server reads them under the "ID" and "DocumentTypeID"
    // keys.
    result.SetProperty("ID", Utility.GetItemIDAsInt64PropertyValue(_repositoryItem.ID));
    result.SetProperty("DocumentTypeID", Utility.GetItemIDAsInt64PropertyValue(_documentType.ID));
    return Task.FromResult(result);
  }
}
