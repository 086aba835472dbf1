/*
 * Sends one request through a local service client by wrapping it in a single-entry list and
 * returning the first response.
 */
using Meldanix.Common.Core.ProcessMonitor;
using System.ServiceModel;
using Meldanix.Services.Common;
using Meldanix.Types;

namespace Meldanix.Services
{
  public class LocalHeartbeatChannel : HeartbeatChannel
  {
    LocalServiceClient client = new LocalServiceClient();

    public override Response Execute(Request r)
    {
      RequestList rl = new RequestList();
      rl.Add(r);
      return (client.Execute(rl) as ResponseList)[0] as Response;
    }
  }
}
