/*
 * Wraps a single KeySetData item so callers read its keyset values through the common adapter.
 */
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class KeysetDataAdapter : KeysetDataAdapterBase<KeySetData>
	{
		public KeysetDataAdapter(KeySetData keysetdata) : base(keysetdata)
		{
		}

		public override Meldanix.Common.Core.KeysetValueSkeletonList KeysetValues
		{
			get { return DataObject.KeysetValues; }
		}
	}
}
