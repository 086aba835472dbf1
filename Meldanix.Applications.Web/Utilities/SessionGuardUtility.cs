/*
 * Gives the login contexts allowed for the retrieval window: the WebClient and PacketPop flags
 * combined.
 */
using Meldanix.Authentication;

namespace Meldanix.Applications.Web.Utilities
{
    public class SessionGuardUtility
    {
        // ================================== Public Methods ==================================

        public static Login.Context GetAllowedContextForRetrievalWindow()
        {
            return Login.Context.WebClient | Login.Context.PacketPop;
        }
    }
}
