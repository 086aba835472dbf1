using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISGateway;

/// <summary>
/// Update a Web Operation definition.
/// </summary>
public class UpdateEISGWWebOperationCommand
  : UpdateCommandBase<EISGWOperation>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISGWWebOperationCommand"/> class.
  /// </summary>
  /// <param name="WebOperation">EIS GW Operation</param>
  public UpdateEISGWWebOperationCommand(EISGWOperation WebOperation) :
    base(RepositoryCommandType.UpdateEISGWWebSvcOperation, WebOperation, true)
  {
  }
}
