using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.DataAccessAdapter
{
	/// <summary>
	/// This class is to be used by anyone that needs a keyword type from the ID.
	/// </summary>
	public class KeywordTypeCache // Not sealed for Mocking.
	{
		/// <summary>
		/// Virtual so tests can replace the static KeywordType lookup.
		/// </summary>
		public virtual KeywordType FromID(string dataSourceName, long keywordTypeID)
		{
			return KeywordType.FromID(dataSourceName, keywordTypeID);
		}
	}
}
