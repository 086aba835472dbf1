/*
 * Holds the Keyset objects that Keyset.GetKeysets loads and returns.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class KeysetList : DataObjectList<Keyset>
	{
        public KeysetList() : base()
        { }
    }
}
