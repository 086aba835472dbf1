using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Update a Serialization Type Operation Definition
/// </summary>
public class UpdateEISSerializationTypeOperationCommand
  : UpdateCommandBase<EISSerializationTypeOperation>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISSerializationTypeOperationCommand"/> class.
  /// </summary>
  /// <param name="_eisSerializationTypeOperation">The EIS Serialiation Type to update.</param>
  public UpdateEISSerializationTypeOperationCommand(EISSerializationTypeOperation _eisSerializationTypeOperation) :
    base((RepositoryCommandType)308, _eisSerializationTypeOperation, true)
  {
  }
}
