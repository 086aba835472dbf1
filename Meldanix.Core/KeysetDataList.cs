/*
 * Typed list holding KeysetData rows, built on the generic data object list.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class KeysetDataList : DataObjectList<KeysetData>
    {
        public KeysetDataList() : base() { }
    }
}
