/*
 * Contract exposing a settable ServiceClient and a method that returns a ServiceClient.
 */
using Meldanix.Types;

namespace Meldanix.Services
{
#pragma warning disable S1694
  public interface IGatewayServiceClass
#pragma warning restore S1694
  {
    Meldanix.Types.ServiceClient Client { get; set; }

    Meldanix.Types.ServiceClient NewServiceClient();
  }
}
