using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISGateway;

/// <summary>
/// Update a Web Service definition.
/// </summary>
public class UpdateEISGWWebServiceCommand
  : UpdateCommandBase<EISGWWebService>
{
  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateEISGWWebServiceCommand"/> class.
  /// </summary>
  /// <param name="WebService">The Web Service</param>
  public UpdateEISGWWebServiceCommand(EISGWWebService WebService) :
    base(RepositoryCommandType.UpdateEISGWWebService, WebService, true)
  {
  }
}
