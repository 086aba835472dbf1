using System.IO;
using System.Security;

namespace Meldanix.PDF
{
	/// <summary>
	/// The attributes that can be used to apply watermark to documents.
	/// </summary>
	public class WatermarkAttributes
	{
		/// <summary>
		/// Specifies any restrictions on which pages to watermark.
		/// </summary>
		public enum PageRangeOptions
		{
			/// <summary>
			///  Apply the watermark to every page in the range.
			/// </summary>
			All, 
			
			/// <summary>
			/// Apply the watermark only to odd pages in the range.
			/// </summary>
			Odd,

			/// <summary>
			/// Apply the watermark only to even pages in the range.
			/// </summary>
			Even,

			/// <summary>
			/// Apply the watermark to the pages of the range itself (StartPage to EndPage), as All.
			/// </summary>
			CurrentPage
		}

		/// <summary>
		/// Specifies the horizontal placement relative to the page's edges.
		/// </summary>
		public enum AlignHorizontalOptions
		{
			/// <summary>
			/// Place the watermark's left edge at the provided distance away from the page's left edge.
			/// </summary>
			Left, 

			/// <summary>
			/// Center the watermark horizontally at the provided distance away from the page's left edge.
			/// </summary>
			Center, 
			
			/// <summary>
			/// Place the watermark's right edge at the provided distance away from the page's right edge.
			/// </summary>
			Right
		}

		/// <summary>
		/// Specifies the vertical placement relative to the page's edges.
		/// </summary>
		public enum AlignVerticalOptions
		{
			/// <summary>
			/// Place the watermark's top edge at the provided distance away from the page's top edge.
			/// </summary>
			Top, 
			
			/// <summary>
			/// Center the watermark vertically at the provided distance away from the page's top edge.
			/// </summary>
			Center, 

			/// <summary>
			/// The same as Center.
			/// </summary>
			Middle = Center, 
			
			/// <summary>
			/// Place the watermark's bottom edge at the provided distance away from the page's bottom edge.
			/// </summary>
			Bottom
		}

		/// <summary>
		/// Gets or sets the watermark text.
		/// </summary>
		public string Text {get;set;}

		/// <summary>
		/// Gets or sets the watermark text's color (red).
		/// </summary>
		public double TextColorRed {get;set;}

		/// <summary>
		/// Gets or sets the watermark text's color (green).
		/// </summary>
		public double TextColorGreen {get;set;}

		/// <summary>
		/// Gets or sets the watermark text's color (blue).
		/// </summary>
		public double TextColorBlue {get;set;}

		/// <summary>
		/// Specifies the alignment of the watermark text if the text has multiple lines.
		/// </summary>
		public Meldanix.PDF.WatermarkAttributes.AlignTextOptions TextAlignment {get;set;}

		/// <summary>
		/// Gets or sets the watermark font name.
		/// </summary>
		public string FontName {get;set;}

		/// <summary>
		/// Gets or sets the watermark text's font size.
		/// </summary>
		public int FontSize {get;set;}

		/// <summary>
		/// Gets or sets the watermark's horizontal placement.
		/// </summary>
		public Meldanix.PDF.WatermarkAttributes.AlignHorizontalOptions HorizontalAlignment {get;set;}

		/// <summary>
		/// Gets or sets the watermark's vertical placement.
		/// </summary>
		public Meldanix.PDF.WatermarkAttributes.AlignVerticalOptions VerticalAlignment {get;set;}

		/// <summary>
		/// Gets or sets the watermark's horizontal offset distance.
		/// </summary>
		public float HorizontalValue {get;set;}

		/// <summary>
		/// Gets or sets the watermark's vertical offset distance.
		/// </summary>
		public float VerticalValue {get;set;}

		/// <summary>
		/// Gets or sets the watermark's page range minimum.
		/// </summary>
		public int StartPage {get;set;}

		/// <summary>
		/// Gets or sets the watermark's page range maximum.
		/// </summary>
		public int EndPage {get;set;}

		/// <summary>
		/// Gets or sets whether to apply additional restrictions on which pages to watermark.
		/// </summary>
		public Meldanix.PDF.WatermarkAttributes.PageRangeOptions Pages {get;set;}

		/// <summary>
		/// Gets or sets the watermark's opacity.
		/// </summary>
		public float Opacity {get;set;}

		/// <summary>
		/// Gets or sets the watermark's rotation.
		/// </summary>
		public float Rotation {get;set;}

		/// <summary>
		/// Gets or sets the watermark's scale.
		/// </summary>
		public float Scale {get;set;}

		/// <summary>
		/// Gets or sets whether this watermark will be created on top of existing content (true) or behind it (false).
		/// </summary>
		public bool PlaceOnTop {get;set;}

		/// <summary>
		/// Gets or sets whether this watermark will be applied when the document is printed.
		/// </summary>
		public bool ShowOnPrint {get;set;}

		/// <summary>
		/// Gets or sets whether this watermark will be applied when the document is viewed on the screen.
		/// </summary>
		public bool ShowOnScreen {get;set;}

		/// <summary>
		/// Gets or sets whether the watermark's distance and offset values should be interpreted as percentages of the page's height and width.
		/// </summary>
		public bool UsePercentageValues {get;set;}

		/// <summary>
		/// Gets or sets whether this watermark should use the same print size on different page sizes.
		/// If false, then the watermark will resize automatically to fit each page it is placed upon.
		/// </summary>
		public bool FixedPrintSize {get;set;}

		/// <summary>
		///  Gets or sets which enum to use for text alignment.
		/// </summary>
		public enum AlignTextOptions
		{
			/// <summary>
			/// Align the text with the left edge.
			/// </summary>
			Left,
			/// <summary>
			/// Align the text with the center.
			/// </summary>
			Center,
			/// <summary>
			/// Align the text with the right edge.
			/// </summary>
			Right
		}

		/// <summary>
		/// Gets or sets whether this watermark is an image.
		/// </summary>
		public bool IsImageWatermark {get;set;}

		/// <summary>
		/// Gets or sets the image stream. 
		/// </summary>
		public Stream WatermarkStream {get;set;}

		/// <summary>
		/// Gets or sets the replacement text that should be added to the watermark, in place
		/// of the current page's number (1-based page index)
		/// </summary>
		public string CurrentPageNumberReplacementText { get; set; }

		/// <summary>
		///  Gets or sets the replacement text that should be added to the watermark, in place
		///  of the total page count.
		/// </summary>
		public string TotalPageCountReplacementText { get; set; }

		/// <summary>
		/// Gets or sets the replacement text that should be added to the watermark, in place
		/// of the document's original page count
		/// </summary>
		public string DocumentPageCountReplacementText { get; set; }
	}
}
