/*
 * A list of OaServer records with no members beyond DataObjectList's.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class OaServerList : DataObjectList<OaServer>
    {
    }
}
