/*
 * Implementers hand out the handler that receives admin events.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public interface IAdminListener
    {
        AdminEventHandler GetAdminEventHandler();
    }
}
