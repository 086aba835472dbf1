namespace Meldanix.Unity
{
	/// <summary>
	/// A class that represents a single text search result.
	/// This class in particular also provides information
	/// about the context of the text search result, specifically
	/// the area of a page where this text search result was found.
	/// </summary>
	public sealed class TextSearchItem
	{
		/// <summary>
		/// Instances are built internally, and properties stay null when the search reports no
		/// value for them.
		/// </summary>
		internal TextSearchItem() { }

		/// <summary>
		/// The length of the matching word or phrase.
		/// </summary>
		public long? Length { get; internal set; }

		/// <summary>
		/// Line number within a line matching a term.
		/// The line number counts from zero.
		/// </summary>
		public long? Line { get; internal set; }

		/// <summary>
		/// Index within a line matching a term.
		/// The index counts from 0.
		/// </summary>
		public long? LineIndex { get; internal set; }

		/// <summary>
		/// When a page search matches a term, LineText contains the
		/// entire line of text.  For example, if the term is located
		/// in the middle of a page, LineText is the entire line of the
		/// page containing the term.
		/// </summary>
		public string LineText { get; internal set; }

		/// <summary>
		/// Page number for a document containing a term.
		/// The page number counts from 1.
		/// </summary>
		public long? Page { get; internal set; }

		/// <summary>
		/// The width (in the image coordinate system) of the
		/// matching word or phrase.
		/// </summary>
		public long? SizeX { get; internal set; }

		/// <summary>
		/// The height (in the image coordinate system) of
		/// the matching word or phrase.
		/// </summary>
		public long? SizeY { get; internal set; }

		/// <summary>
		/// Page X coordinate at the start of a word matching a term.
		/// The XPos, YPos, SizeX, and SizeY are relative to the
		/// image coordinate system.
		/// </summary>
		public long? XPos { get; internal set; }

		/// <summary>
		/// Page Y coordinate at the start of a word matching a term.
		/// The XPos, YPos, SizeX, and SizeY are relative to the
		/// image coordinate system.
		/// </summary>
		public long? YPos { get; internal set; }
	}
}
