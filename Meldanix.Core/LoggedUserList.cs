/*
 * Typed list of LoggedUser records, the type GetAllLoggedInUsers returns.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class LoggedUserList: DataObjectList<LoggedUser>
    {
        public LoggedUserList():base()
        {
        }
    }
}
