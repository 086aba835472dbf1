namespace Meldanix.FullText.Models
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A response of the highlighted search results as an image of a set page.
	/// </summary>
	[Serializable]
	public class CompatibilityHighlightResult
	{
		/// <summary>
		/// The DisplayType of the rendering.
		/// </summary>
		public DisplayType DisplayType;

		/// <summary>
		/// The requested or adjusted rendered page number.
		/// </summary>
		public int RenderedPage;

		/// <summary>
		/// The image of the rendered highlight.
		/// </summary>
		public byte[] RenderedFile;

		/// <summary>
		/// The first Page that had a hit.
		/// </summary>
		public int? FirstPageWithHit;

		/// <summary>
		/// The last page that had a hit.
		/// </summary>
		public int? LastPageWithHit;

		/// <summary>
		/// Gets the total pages with hits.
		/// </summary>
		public int? TotalPagesWithHits;

		/// <summary>
		/// Gets the total pages of the document.
		/// </summary>
		public int TotalPages;
	}

	/// <summary>
	/// The pages of a document that have hits.
	/// </summary>
	[Serializable]
	public class CompatibilityPagesWithHits
	{
		/// <summary>
		/// The list of the pages with the first page being 1.
		/// </summary>
		public List<int> Pages = new List<int>();

		/// <summary>
		/// A flag indicating if hits were found.
		/// </summary>
		public bool HitsFound;
	}
}
