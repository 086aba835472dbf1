/*
 * List type for lminfo2 rows; all behavior is inherited from DataObjectList.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.License
{
    public class lminfo2List : DataObjectList<lminfo2>
    {

    }
}
