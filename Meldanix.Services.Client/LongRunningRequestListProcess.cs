using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// <see cref="ClientProcess"/> derived class that should be used for executing work 
    /// on the server that should potentially run without timing out.
    /// </summary>
    /// <remarks>This currently is just a collection of Requests</remarks>
    public sealed class LongRunningRequestListProcess : LongRunningRequestProcessBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LongRunningRequestListProcess(ServiceConnection connection, RequestList requestList)
            : base(connection, requestList)
        { }

        /// <summary>
        /// Implements the <see cref="ClientProcess.Process"/> method.
        /// </summary>
        /// <remarks>Sets response to null and then calls ExecuteWithoutTimeout</remarks>
        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            // Clears the old result first, so if ExecuteWithoutTimeout throws, no stale list from
            // an earlier run is left behind.
            ResponseList = null;
            ResponseList = ExecuteWithoutTimeout();
        }

        /// <summary>
        /// The response list.
        /// </summary>
        public ResponseList ResponseList { get; private set; }
    }
}
