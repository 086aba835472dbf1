/*
 * Turns one client-side markup model into an image modification that the storage layer can burn
 * into a page. Convert first builds a modification holding the page, a pixel metric and a bounding
 * rectangle from the model's geometry. A switch on the markup type then sets the flavor and the
 * type-specific properties, such as color, pen width, font fields or an image stream. The session
 * is used only for looking up redaction bitmaps, and a markup type the switch does not handle
 * throws InvalidOperationException.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Common.Core.Markup.Model;
using Meldanix.Data;
using Meldanix.Drawing;
using System;
using System.Drawing;
using System.IO;
using ImageMarkupType = Meldanix.Common.Core.ImageMarkupType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Foundation.Services
{
	/// <summary>
	/// Keeps the session for redaction bitmap lookups; DocumentSaveModule reuses one instance for
	/// every markup it converts.
	/// </summary>
	internal class ImageMarkupToModificationConverter
	{
		private readonly Session _session;

		public ImageMarkupToModificationConverter( Session session )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );

			_session = session;
		}

		/// <summary>
		/// The modification comes from ImageModification.GetModification, is filled by
		/// CreateModification with the shared geometry, then finished by the handler for its markup
		/// type.
		/// </summary>
		public IImageModification Convert( VirtualImageMarkupModel model )
		{
			var modification = CreateModification( model );

			switch( model.MarkupType )
			{
				case ImageMarkupType.Line:
					return HandleLineMarkup( model, modification );

				case ImageMarkupType.RevisionStamp:
					return HandleRevisionMarkup( model, modification );

				case ImageMarkupType.Highlight:
					return HandleHighlightMarkup( model, modification );

				case ImageMarkupType.Ellipse:
					return HandleEllipseMarkup( model, modification );

				case ImageMarkupType.Arrow:
					return HandlerArrowMarkup( model, modification );

				case ImageMarkupType.Text:
					return HandleTextMarkup( model, modification );

				case ImageMarkupType.RedactionBitmap:
					return HandleRedactionBitmapsMarkup( model, modification );

				case ImageMarkupType.Freehand:
					return HandleFreehandMarkup( model, modification );

				case ImageMarkupType.Checkmark:
					return HandleCheckmarkMarkup( model, modification );

				case ImageMarkupType.Signature:
					return HandleSignatureMarkup( model, modification );
				case ImageMarkupType.Rectangle:
					return HandleRectangle( model, modification );
			}

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Each coordinate is rounded by Convert.ToInt32, which rounds halves to even, and then
		/// doubled; revision stamps double width and height once more. Example: ActualLeft 10.4,
		/// ActualTop 5, ActualWidth 30, ActualHeight 12 give left 20, top 10, width 60, height 24,
		/// so right 80 and bottom 34; as a revision stamp width 120 and height 48, so right 140 and
		/// bottom 58.
		/// </summary>
		private IImageModification CreateModification( VirtualImageMarkupModel model )
		{
			var modification = ImageModification.GetModification();

			modification.Properties.Page = model.PageId;
			modification.Properties.Metric = RedactionMetric.Pixels;

			var left = System.Convert.ToInt32( model.ActualLeft ) * 2;
			var top = System.Convert.ToInt32( model.ActualTop ) * 2;
			var width = System.Convert.ToInt32( model.ActualWidth ) * 2;
			var height = System.Convert.ToInt32( model.ActualHeight ) * 2;

			if( model.MarkupType == ImageMarkupType.RevisionStamp )
			{
				width *= 2;
				height *= 2;
			}

			var bottom = top + height;
			var right = left + width;

			// For arrows and lines the rectangle carries direction. Example: top 10 and height 24
			// sloping upward give bottom 10 and top 34. Backwards is set when the line does not
			// slope rightward.
			if( model.MarkupType == ImageMarkupType.Arrow || model.MarkupType == ImageMarkupType.Line )
			{
				if( !model.DownwardSlope )
				{
					// For Up-sloping lines, we have to invert the top to point to the bottom of the rectangle
					bottom = top;
					top += height;	// Top is shifted to be at the bottom of the rectangle
				}

				modification.Properties.Backwards = !model.RightwardSlope;
			}

			// FromLTRB keeps the swapped values, so an upward line ends up with a negative height
			// instead of being normalized.
			var rect = Rectangle.FromLTRB( left, top, right, bottom );
			modification.Properties.Location = rect;

			return modification;
		}

		private static IImageModification HandleLineMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.FreehandLine;
			modification.Properties.MarkupColor = Utils.ConvertHexToColorRef( model.Color );
			// If a line markup is only one pixel thick, it will not be saved, so always add 1 to the corresponding ModifyProperty.
			modification.Properties.PenWidth = System.Convert.ToInt32( model.ActualThickness ) + 1;

			return modification;
		}

		/// <summary>
		/// Fills all the text and font fields first, then overrides Flavor to RevisionStamp and
		/// stores the text again as MarkupRevision.
		/// </summary>
		private static IImageModification HandleRevisionMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			HandleTextMarkup( model, modification );

			modification.Properties.Flavor = RedactionFlavor.RevisionStamp;
			modification.Properties.MarkupRevision = model.Text;

			return modification;
		}

		private static IImageModification HandleHighlightMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Highlight;
			modification.Properties.MarkupColor = Utils.ConvertHexToColorRef( model.Color );

			return modification;
		}

		private static IImageModification HandleEllipseMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Ellipse;
			modification.Properties.MarkupColor = Utils.ConvertHexToColorRef( model.Color );
			// Thickness is rounded here without the extra pixel that lines receive.
			modification.Properties.PenWidth = System.Convert.ToInt32( model.ActualThickness );

			return modification;
		}

		private static IImageModification HandlerArrowMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Arrow;
			modification.Properties.MarkupColor = Utils.ConvertHexToColorRef( model.Color );
			modification.Properties.PenWidth = System.Convert.ToInt32( model.ActualThickness );

			return modification;
		}

		/// <summary>
		/// Every font field is set explicitly; weight is 700 when FontBold is set and 400
		/// otherwise, and FontSize is rounded into the font height.
		/// </summary>
		private static IImageModification HandleTextMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Text;
			modification.Properties.MarkupText = model.Text;
			modification.Properties.MarkupTextFontColor = Utils.ConvertHexToColorRef( model.Color );
			modification.Properties.MarkupTextFontHeight = System.Convert.ToInt32( model.FontSize );
			modification.Properties.MarkupTextFontWeight = model.FontBold ? 700 : 400;
			modification.Properties.MarkupTextFontItalic = System.Convert.ToByte( model.FontItalic );
			modification.Properties.MarkupTextFontUnderline = System.Convert.ToByte( model.FontUnderline );
			modification.Properties.MarkupTextFontItalic = System.Convert.ToByte( model.FontItalic );
			modification.Properties.MarkupTextFontName = model.FontFamily;
			modification.Properties.MarkupTextFontWidth = 0;
			modification.Properties.MarkupTextFontEscapement = 0;
			modification.Properties.MarkupTextFontOrientation = 0;
			modification.Properties.MarkupTextFontStrikeout = System.Convert.ToByte( false );
			modification.Properties.MarkupTextFontCharSet = 1;
			modification.Properties.MarkupTextFontOutPrecision = 0;
			modification.Properties.MarkupTextFontClipPrecision = 0;
			modification.Properties.MarkupTextFontQuality = 0;
			modification.Properties.MarkupTextFontPitchAndFamily = 0;

			return modification;
		}

		/// <summary>
		/// Loads the session's redaction bitmaps and throws when BitmapSourceId is not among them;
		/// the found bitmap's stream becomes the markup stream.
		/// </summary>
		private IImageModification HandleRedactionBitmapsMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Normal;

			var redactionBitmaps = RedactionBitmap.GetRedactionBitmaps( _session );
			var redactionBitmapId = model.BitmapSourceId;

			if( !redactionBitmaps.ContainsID( redactionBitmapId ) )
			{
				throw new InvalidOperationException( "Redaction bitmap with specified ID not found." );
			}

			var redactionBitmap = redactionBitmaps.Find( redactionBitmapId );
			modification.MarkupStream = redactionBitmap.Stream;

			return modification;
		}

		/// <summary>
		/// Here Text carries base64 image data; text that is not valid base64 makes
		/// FromBase64String throw FormatException.
		/// </summary>
		private static IImageModification HandleFreehandMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Freehand;

			var stream = new MemoryStream( System.Convert.FromBase64String( model.Text ) );
			modification.MarkupStream = stream;

			return modification;
		}

		private IImageModification HandleCheckmarkMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Checkmark;

			var stream = new MemoryStream( System.Convert.FromBase64String( model.Text ) );
			modification.MarkupStream = stream;

			return modification;
		}

		/// <summary>
		/// Uses the Normal flavor like redaction bitmaps, but takes its image from the base64 in
		/// Text instead of a stored bitmap.
		/// </summary>
		private IImageModification HandleSignatureMarkup( VirtualImageMarkupModel model, IImageModification modification )
		{
			modification.Properties.Flavor = RedactionFlavor.Normal;

			var stream = new MemoryStream( System.Convert.FromBase64String( model.Text ) );
			modification.MarkupStream = stream;

			return modification;
		}

		/// <summary>
		/// We need to convert the Rectangle Markup Model to an Image Modification
		/// </summary>
		/// <param name="model">Common model to convert the values from</param>
		/// <returns>modification to be used in image modification processes</returns>
		private IImageModification HandleRectangle( VirtualImageMarkupModel model, IImageModification modification )
		{
			// Only flavor and color are set; unlike ellipses and arrows, no pen width is assigned.
			modification.Properties.Flavor = RedactionFlavor.Rectangle;
			modification.Properties.MarkupColor = Utils.ConvertHexToColorRef( model.Color );
			return modification;
		}
	}
}
