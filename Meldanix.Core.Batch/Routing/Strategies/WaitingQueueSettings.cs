/*
 * Reads waiting-queue options from step settings. The two flags come from whether ActionSettings
 * contains 1 and 2, and the two minimum counts come from named MiscSettings entries.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing.Strategies
{
	class WaitingQueueSettings
	{
		public bool CombineBatches { get; private set; }
		public bool WaitForNewImports { get; private set; }
		public uint? MinimumBatchCount { get; private set; }
		public uint? MinimumDocumentCount { get; private set; }

		public static WaitingQueueSettings FromStepSettings( BatchDocumentStepSettings settings )
		{
			var retVal = new WaitingQueueSettings()
			{
				CombineBatches = settings.ActionSettings.Contains( 1 ),
				WaitForNewImports = settings.ActionSettings.Contains( 2 ),
			};

			object min;
			if ( settings.MiscSettings.TryGetValue( "MinimumBatchCount", out min ) )
			{
				// The as cast gives null unless the stored object is a boxed uint, so a value of
				// any other type leaves no minimum.
				retVal.MinimumBatchCount = min as uint?;
			}

			if ( settings.MiscSettings.TryGetValue( "MinimumDocumentCount", out min ) )
			{
				retVal.MinimumDocumentCount = min as uint?;
			}

			return retVal;
		}
	}
}
