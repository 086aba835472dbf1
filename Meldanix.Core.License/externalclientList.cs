/*
 * List type for externalclient rows; all behavior is inherited from DataObjectList.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
    public class externalclientList : DataObjectList<externalclient>
    {
    }
}
