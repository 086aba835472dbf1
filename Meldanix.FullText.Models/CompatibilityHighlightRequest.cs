using Meldanix.Common.Core.IDOL;

using System;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A contract for use when doing a highlight document request.
	/// </summary>
	[Serializable]
	public class CompatibilityHighlightRequest
	{
		/// <summary>
		/// The library name.
		/// </summary>
		public string CAT;

		/// <summary>
		/// The full text unique identifier of the document.
		/// </summary>
		public string FullTextUID;

		/// <summary>
		/// The search string to highlight.
		/// </summary>
		public string FullTextSearchString;

		/// <summary>
		/// The page to render.
		/// </summary>
		public int? CurrentPage;

		/// <summary>
		/// The compression ratio.
		/// </summary>
		public int? Compression;

		/// <summary>
		/// When This highlight is represented as an image, the page number of the search string.
		/// </summary>
		public HighlightNavigation Navigation;

		/// <summary>
		/// Indicates this is the original display item and not the rendered document.
		/// </summary>
		public bool IsOriginal = true;
	}
}
