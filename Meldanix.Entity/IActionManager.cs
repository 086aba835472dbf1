/*
 * Runs a named action for a session, passing and returning Element data.
 */
using Meldanix.Types;

namespace Meldanix.Entity
{
    public interface IActionManager
    {
        Element PerformAction(Meldanix.Core.Session session, string actionName, Element parameters);
    }
}
