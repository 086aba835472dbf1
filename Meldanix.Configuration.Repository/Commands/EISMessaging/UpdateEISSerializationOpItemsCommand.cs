using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Update a EIS serialization operation item definition
/// </summary>
public class UpdateEISSerializationOpItemsCommand
  : UpdateCommandBase<EISSerializationTypeOperation>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISSerializationOpItemsCommand"/> class.
  /// </summary>
  /// <param name="MsgOperation">EIS Serialization Operation</param>
  public UpdateEISSerializationOpItemsCommand(EISSerializationTypeOperation MsgOperation) :
    base((RepositoryCommandType)309, MsgOperation, true)
  {
  }
}
