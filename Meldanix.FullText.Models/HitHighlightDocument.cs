using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The collective ownership that is stored relative to the unrendered document being indexed and cached relative to the search string
	/// at the server level in <see cref="Utilities.HitHighlightDocumentCache"/>
	/// </summary>
	public class HitHighlightDocument
	{
		/// <summary>
		/// The pages that have the current hit.
		/// </summary>
		public List<int> PagesWithHits { get; set; }

		/// <summary>
		/// The rectangles that are relative to the rendered page that was output from the image converter.
		/// </summary>
		public Dictionary<long, List<Rectangle>> HitRectangles { get; set; }
	}
}
