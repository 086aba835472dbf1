/*
 * Contract for a single asynchronous check that returns a bool.
 */
using System.Threading.Tasks;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IHeartbeatService
    {
        Task<bool> Heartbeat();
    }
}
