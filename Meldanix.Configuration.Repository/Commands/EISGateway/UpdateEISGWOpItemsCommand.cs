using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISGateway;

/// <summary>
/// Update a WebOperation Item definition.
/// </summary>
public class UpdateEISGWOpItemsCommand
  : UpdateCommandBase<EISGWOperation>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISGWOpItemsCommand"/> class.
  /// </summary>
  /// <param name="WebOperation">EIS GW Operation</param>
  public UpdateEISGWOpItemsCommand(EISGWOperation WebOperation) :
    base(RepositoryCommandType.UpdateEISGWWSOperationOpItems, WebOperation, true)
  {
  }
}
