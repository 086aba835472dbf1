/*
 * Wraps a list of KeySetValue items in the common list adapter base and adds no members of its
 * own.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
	class KeysetValueListAdapter : KeysetValueListAdapterBase<IList<KeySetValue>>
	{
		public KeysetValueListAdapter(IList<KeySetValue> list) : base(list)
		{
		}
	}
}
