/*
 * Orders queue properties by ascending DefaultPosition, with equal positions comparing as 0.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
	public class QueuePropertiesComparer : IComparer<QueueProperties>
	{
		public int Compare(QueueProperties x, QueueProperties y)
		{
			// The explicit comparisons return -1, 0 or 1 for any long values, which subtracting
			// and casting to int could not guarantee; a null argument throws.
			if (x.DefaultPosition < y.DefaultPosition)
			{
				return -1;
			}
			else if (x.DefaultPosition > y.DefaultPosition)
			{
				return 1;
			}
			return 0;
		}
	}
}
