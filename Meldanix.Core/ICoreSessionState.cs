/*
 * Session state that also carries a settable Core Session.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public interface ICoreSessionState: ISessionState
    {
        Session Session { get; set; }
    }
}
