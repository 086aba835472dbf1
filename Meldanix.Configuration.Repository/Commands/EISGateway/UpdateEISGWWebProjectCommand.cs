using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISGateway;

/// <summary>
/// Update a Web Project definition.
/// </summary>
public class UpdateEISGWWebProjectCommand
  : UpdateCommandBase<EISGWWebProject>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISGWWebProjectCommand"/> class.
  /// </summary>
  /// <param name="WebProject">EIS GW WebProject.</param>
  public UpdateEISGWWebProjectCommand(EISGWWebProject WebProject) :
    base(RepositoryCommandType.UpdateEISGWWebProject, WebProject, true)
  {
  }
}
