/*
 * A service connection with no session: SessionID always reads null and ignores assignments, a
 * lost session asks for a disconnect, and reconnecting, pre-execution and request preparation do
 * nothing.
 */
using Meldanix.Types;
namespace Meldanix.Services.Client
{
    public class UnauthenticatedServiceConnection : ServiceConnectionBase
    {
        public override string SessionID
        {
            get
            {
                return null;
            }
            internal set
            {
            }
        }

        internal override void Reconnect()
        {
        }

        internal override SessionAction OnSessionLost()
        {
            return SessionAction.Disconnect;
        }

        protected override void BeforeExecute()
        {
        }

        internal override void PrepareRequest(RequestList requestList)
        {
        }
    }
}
