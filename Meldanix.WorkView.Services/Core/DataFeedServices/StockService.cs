using System.Threading.Tasks;
using System;
using Meldanix.WorkView.Services.DataFeedServices;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    /// <summary>
    /// Liveness check for the data feed. It touches no session and no license.
    /// </summary>
    public class StockService : IStockService
    {
        public StockService()
        {

        }

        /// <summary>
        /// Always returns true with an async executor
        /// </summary>
        /// <returns>returns true</returns>
        public async Task<bool> Ping()
        {
            //WorkView requires async functions. So we create a Task and return a value.
            return await Task.Run(() =>
            {
                // Pure constant; no state is read, so this only shows the service is reachable.
                return true;
            });
        }
    }
}
