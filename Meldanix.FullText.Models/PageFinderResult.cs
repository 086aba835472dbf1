namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The popoutput class for the page and if a hit was found on it.
	/// </summary>
	internal class PageFinderResult 
	{
		/// <summary>
		/// The page number.
		/// </summary>
		internal long Page;

		/// <summary>
		/// A flag indicating with the page has a hit or not.
		/// </summary>
		internal bool HasHit;
	}
}
