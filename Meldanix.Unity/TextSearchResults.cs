namespace Meldanix.Unity
{
	/// <summary>
	/// A collection of TextSearchItem objects which contain the
	/// information about the text search results.
	/// This class in particular provides more context about where
	/// the text search results came from in the document searched.
	/// </summary>
	public sealed class TextSearchResults : IndexedList<TextSearchItem>
	{
		/// <summary>
		/// Results are filled internally; callers only read them.
		/// </summary>
		internal TextSearchResults() { }
	}
}
