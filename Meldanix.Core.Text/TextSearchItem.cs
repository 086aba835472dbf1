/*
 * Represents one search hit: zero-based page and line, the index and length within the line, the
 * line text, and a pixel position and size. CreateTextSearchItem sets up a fixed-pitch
 * TextPageRenderer from the document type's page geometry and font. It measures the text before
 * the hit and the hit itself, and when an overlay is active it rescales both to the overlay
 * image's margins. Items made without a session or document type properties, or whose index lies
 * past the characters-per-line width, carry zero position and an empty size.
 */
using System;
using System.Drawing;
using Meldanix.Drawing;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// An item of text found by <c>TextSearchResults</c>
	/// </summary>
	public class TextSearchItem : ITextSearchItem
	{
		internal TextSearchItem (long page, long line, long lineIndex, long length, string text)
			: this (page, line, lineIndex, length, text, 0, 0, Size.Empty)
		{ }
		
		internal static TextSearchItem CreateTextSearchItem (Session session, long foundIndex, long length, string textLine,
			long currentPage, long currentLine, DocumentTypeProperties docTypeProps, TextSearchProperties textSearchProps, 
			string hit)
		{
			TextSearchItem item;
			// Page and line arrive one-based and are stored zero-based, so currentPage 3 becomes
			// Page 2.
			if (docTypeProps == null || session == null)
                item = new TextSearchItem(currentPage - 1, currentLine - 1, foundIndex, length, textLine, 0, 0, Size.Empty);
            else
			{
				using (TextPageRenderer renderer = new TextPageRenderer())
				{
					renderer.LinesPerPage = (int)docTypeProps.LinesPerPage;
					renderer.CharactersPerLine = (int)docTypeProps.CharactersPerLine;
					renderer.ForceFixedPitch = true;
					
					// The overlay counts only when page properties exist and overlay is on; when
					// AutoDisplayOverlayFirst is set, it counts only on page 1.
					bool applyOverlay = (textSearchProps.GetPageProperties != null &&
						textSearchProps.GetPageProperties.OverlayProperties.OverlaySettings == Meldanix.Core.OverlaySetting.OverlayOn &&
						(!docTypeProps.AutoDisplayOverlayFirst || currentPage == 1));
					
					// The overlay font needs an active overlay, UseOverlayFont and a positive
					// OverlayFontID; otherwise the document type's FontID is used, falling back to
					// font 1 when that is not positive.
					bool overlaidFont = applyOverlay &&
						textSearchProps.GetPageProperties.TextProperties.UseOverlayFont &&
						textSearchProps.Rendition.Document.OverlayFontID > 0;
					
					renderer.FontSetting = FontUtility.GetFontInfo(session.DataSourceName,
						(overlaidFont ? textSearchProps.Rendition.Document.OverlayFontID :
							(docTypeProps.FontID > 0 ? docTypeProps.FontID : 1L)));
					
					// Measuring for an overlay uses the search's YDPI; the saved value is put back
					// once the overlay scaling is done.
					long savedDPI = renderer.DPI;
					if (applyOverlay)
						renderer.DPI = textSearchProps.YDPI;
					// Only hits starting within the line width get coordinates; the Substring
					// below also requires foundIndex to be no greater than textLine.Length.
					if (foundIndex <= renderer.CharactersPerLine)
					{
						long calculatedX, calculatedY;
						Size size = scaleStrCommon (currentLine, renderer, hit, 
                            textLine.Substring(0, (int)foundIndex), out calculatedX, out calculatedY);
	
						if (applyOverlay)
						{
							size.Width  = scaleOverlaid (textSearchProps.ImageWidth, textSearchProps.LeftMargin,
								textSearchProps.RightMargin, size.Width, ref calculatedX);
							size.Height = scaleOverlaid (textSearchProps.ImageHeight, textSearchProps.TopMargin,
								textSearchProps.BottomMargin, size.Height, ref calculatedY);
							
							// restore the rendering dpi to the correct value so that other renderings will occur properly
							renderer.DPI = savedDPI;
						}
						item = new TextSearchItem(currentPage - 1, currentLine - 1, foundIndex, length, textLine, calculatedX, 
							calculatedY, size);
					}
					else
						item = new TextSearchItem (currentPage - 1, currentLine - 1, foundIndex, length, textLine, 0, 0, Size.Empty);
				} // using renderer
			} // if !null
			return item;
        }
		
		/// <summary>
		/// Shifts pos by the left margin, then scales pos and the hit size by (width - right) /
		/// width, adding .5 before truncating. Example: width 1000, left 50, right 100, pos 200,
		/// hitSize 40 gives adjust 0.9, pos 250 then 225, and a size of 36.
		/// </summary>
		private static int scaleOverlaid (long width, long left, long right, int hitSize, ref long pos)
		{
            double adjust = (double)(width - right) / width;
			pos += left;
			pos = (long) ((pos * adjust) + .5);
			return (int) (hitSize * adjust + .5);
		}
		
		/// <summary>
		/// Positions by character cells: X is fontWidth times the index and width is length cells;
		/// Y matches scaleStrCommon. Example: fontWidth 8, index 5, length 3 gives X 40 and width
		/// 24.
		/// </summary>
		private static Size scaleCommon (long foundIndex, long length, long currentLine, TextPageRenderer renderer,
			out long xPos, out long yPos)
		{
			long fontHeight = renderer.FontHeight;
			long fontWidth = renderer.FontWidth;
			double spacing = renderer.Spacing;
			
			xPos = fontWidth * foundIndex;
            yPos = System.Convert.ToInt64((currentLine - 1) * System.Convert.ToDouble(fontHeight * spacing));
			return new Size(
                System.Convert.ToInt32(length * fontWidth), 
                System.Convert.ToInt32(fontHeight));
		}
		
		private static Size scaleStrCommon(long currentLine, TextPageRenderer renderer, string s, string upToS,
			out long xPos, out long yPos)
		{
			long fontHeight = renderer.FontHeight;
			double spacing = renderer.Spacing;
			xPos = renderer.StringWidth (upToS);
            yPos = System.Convert.ToInt64((currentLine - 1) * System.Convert.ToDouble(fontHeight * spacing));
            return new Size(
                System.Convert.ToInt32(renderer.StringWidth(s)),
                System.Convert.ToInt32(fontHeight));
		}
		
		/// <summary>
		/// Counts the extra columns that tabs before foundIndex add when tabs expand to stops every
		/// 8 columns. Each tab at index i adds 7 - ((i + padding) % 8), because the tab itself
		/// already occupies one column. Example: for "a\tb" with foundIndex 2, the tab at 1 adds 6,
		/// so b lands in column 8.
		/// </summary>
		private static int tabPadding (long foundIndex, string line)
		{
			int remainingIndex = (int)foundIndex;
			int tabPadding = 0;
			for (int i = 0; remainingIndex - i < line.Length; ++i)
			{
				i = line.IndexOf ('\t', i, (remainingIndex - i));
				if (i < 0)
					break;
				tabPadding += (7 - ((i + tabPadding) % 8));
			}
			return tabPadding;
		}
	
		internal TextSearchItem (long page, long line, long lineIndex, long length, string text, long xPos, long yPos, Size size)
		{
			_page = page;
			_line = line;
			_lineIndex = lineIndex;
			_length = length;
			_text = text;
			_xPos = xPos;
			_yPos = yPos;
			_size = size;
		}
		
		public long? Page
		{
			get {return _page;}
		}
		
		public long? Line
		{
			get {return _line;}
		}
		
		public long? LineIndex
		{
			get {return _lineIndex;}
		}
		
		public long? Length
		{
			get {return _length;}
		}
		
		public string LineText
		{
			get {return _text;}
		}
		
		public long? XPos
		{
			get {return _xPos;}
		}
		
		public long? YPos
		{
			get {return _yPos;}
		}
		
		/// <summary>
		/// Width and height are widened from the int Size, so items without geometry report 0 here.
		/// </summary>
		public long? SizeX
		{
			get {return _size.Width;}
		}
		
		public long? SizeY
		{
			get {return _size.Height;}
		}

		#region Fields
		long _page;
		long _line;
		long _lineIndex;
		long _length;
		string _text;
		long _xPos;
		long _yPos;
		Size _size;
		#endregion
	}
}
