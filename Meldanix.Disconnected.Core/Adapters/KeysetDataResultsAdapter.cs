/*
 * Presents keyset data results as a sequence of KeysetDataAdapter instances.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class KeysetDataResultsAdapter : KeysetDataResultsAdapterBase<KeySetDataResults>
	{
		public KeysetDataResultsAdapter(KeySetDataResults results) : base(results)
		{
		}

		public override IEnumerator<IKeysetDataAdapter> GetEnumerator()
		{
			// Select is lazy, so each adapter is created only as the enumerator advances, and a
			// new one on every pass.
			return DataObject.Select(x => new KeysetDataAdapter(x)).GetEnumerator();
		}
	}
}
