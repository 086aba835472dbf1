using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Update a EIS serialization type definition.
/// </summary>
public class UpdateEISSerializationTypeCommand
  : UpdateCommandBase<EISSerializationType>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISSerializationTypeCommand"/> class.
  /// </summary>
  /// <param name="eisMessagingType">The EIS Serialization Type.</param>
  public UpdateEISSerializationTypeCommand(EISSerializationType eisMessagingType) :
    base((RepositoryCommandType)269, eisMessagingType, true)
  {
  }

  /// <summary>
  /// Override; no additional content is serialized for this item.
  /// </summary>
  /// <param name="command"></param>
  /// <param name="repositoryItem"></param>
  /// <param name="cancellation"></param>
  /// <returns></returns>
  protected override Task SerializeOverrideAsync(
    RepositoryCommandData command,
    EISSerializationType repositoryItem,
    CancellationToken cancellation)
  {
    // Only the base update data is sent; this item has no blob or file content.
    return Task.CompletedTask;
  }
}
