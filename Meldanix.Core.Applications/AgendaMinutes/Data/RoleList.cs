/*
 * Typed DataObjectList of Role items with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class RoleList : DataObjectList<Role>
    {
    }
}
