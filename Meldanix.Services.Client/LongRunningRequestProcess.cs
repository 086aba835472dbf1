using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// <see cref="ClientProcess"/> derived class that should be used for executing work 
    /// on the server that should potentially run without timing out.
    /// </summary>
    /// <remarks>This takes in a single Request</remarks>
    public sealed class LongRunningRequestProcess : LongRunningRequestProcessBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LongRunningRequestProcess(ServiceConnection connection, Request request) : base(connection, request)
        { }

        /// <summary>
        /// Implements the <see cref="ClientProcess.Process"/> method.
        /// </summary>
        /// <remarks>Sets response to null, then calls ExecuteWithoutTimeout and takes the only response</remarks>
        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            // Cleared first, so a failed or empty run leaves Response null instead of keeping the
            // earlier one.
            Response = null;
            ResponseList responseList = ExecuteWithoutTimeout();
            // Only the first response is kept; any others in the list are ignored.
            if (responseList != null && responseList.Count > 0)
            {
                Response = responseList[0] as Response;
            }
        }

        /// <summary>
        /// The response from the request
        /// </summary>
        public Response Response { get; private set; }
    }
}
