/*
 * Typed DataObjectList of Organization items with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class OrganizationList : DataObjectList<Organization>
    {
    }
}
