/*
 * Combines argument hash codes in order: start at 1009, then hash = hash * 9176 + next.
 */
namespace Meldanix.PlatterManagement.Utility
{
	public static class HashCodeCombiner
	{
		public static int CombineHashCodes(params object[] args)
		{
			int hash = 1009;
			int multiplier = 9176;

			foreach (object arg in args)
			{
				hash = hash * multiplier + arg.GetHashCode();
			}

			return hash;
		}
	}
}
