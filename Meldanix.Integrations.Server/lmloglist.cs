/*
 * Typed list class for lmlog objects, built on DataObjectList.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.Server
{
    public class lmloglist : DataObjectList<lmlog>
    {
    }
}
