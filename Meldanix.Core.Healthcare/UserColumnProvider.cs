/*
 * Implements IUserColumnProvider by passing the session, columns and context type straight to
 * UserColumn.UpdateUserColumns, which saves them for the session's user.
 */
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare
{
    public class UserColumnProvider : IUserColumnProvider
    {
        public void UpdateUserColumns(Session session, DisplayColumnCollection displayColumns, UIContextType contextType)
        {
            UserColumn.UpdateUserColumns(session, displayColumns, contextType);
        }
    }
}
