using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Update a EIS serialization mapping definition
/// </summary>
public class UpdateEISMsgTypeMappingCommand
  : UpdateCommandBase<EISMsgTypeMapping>
{
  /// <summary>
  /// Key names the server reads; they must match its side exactly.
  /// </summary>
  const string AddBlobBufferPropName = "_newBlobData";
  const string DeleteBlobBufferPropName = "_deleteBlobData";

  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISMsgTypeMappingCommand"/> class.
  /// </summary>
  /// <param name="mapping">The EIS Serialization Type Mapping.</param>
  public UpdateEISMsgTypeMappingCommand(EISMsgTypeMapping mapping) :
    base(RepositoryCommandType.UpdateEisMsgTypeMapping, mapping, true)
  {
  }

  /// <summary>
  /// Override to handle blob data
  /// </summary>
  /// <param name="command"></param>
  /// <param name="mapping"></param>
  /// <param name="cancellation"></param>
  /// <returns></returns>
  protected override Task SerializeOverrideAsync(
    RepositoryCommandData command,
    EISMsgTypeMapping mapping,
    CancellationToken cancellation)
  {
    var clientCommand = command as ClientRepositoryCommandData;
    // Null, empty or whitespace-only upload data sends nothing, leaving the stored blob as it is.
    if (!string.IsNullOrWhiteSpace(mapping.UploadBlobData))
    {
      using var stream = Utility.StreamFromString(mapping.UploadBlobData);
      clientCommand.AddBlob(AddBlobBufferPropName, stream);
      // A new upload is always paired with the delete flag, so the server receives both the
      // replacement and the request to drop the previous blob.
      command.SetProperty(DeleteBlobBufferPropName, true);
    }

    return Task.CompletedTask;
  }
}
