using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Logging;
using Meldanix.Rendering.Annotations;
using Meldanix.Common;
using Microsoft.Extensions.Logging;
using IAnnotation = Meldanix.Rendering.Annotations.IAnnotation;
using IAnnotationCollection = Meldanix.Rendering.Annotations.IAnnotationCollection;
using IAnnotationRenderer = Meldanix.Rendering.Annotations.IAnnotationRenderer;
using RenderEngine = Meldanix.Rendering.RenderEngine;
using DTTextFormat = Meldanix.Drawing.DTTextFormat;
using IImage = Meldanix.Drawing.IImage;
using PDFPage = Meldanix.PDF.PDFPage;
using TextPageRenderer = Meldanix.Drawing.TextPageRenderer;

namespace Meldanix.Core
{
	/// <summary>
	/// Renders notes onto PDF pages or page images, and prints note text as separate fixed-pitch
	/// text pages.
	/// </summary>
	public static class NoteDrawer
	{
		private const int BASE_DPI = 72;
		private const int NOTE_TEXT_DEFAULT_DPI = 96;
		public const int DEFAULT_ICON_ID = 0;
		public const int STAPLE_ICON_ID = 8;
		public const int BACKSTAPLE_ICON_ID = 9;

		/// <summary>
		/// The annotation collection and the renderer are disposed once the rendered page is
		/// returned.
		/// </summary>
		public static PDFPage RenderNotes(PDFPage pdfPage, INoteList notes, TransformProperties transformProps,
			bool renderAnnotation, bool renderText, int dpi)
		{
			PDFNoteSetup setup = new PDFNoteSetup(pdfPage, notes, transformProps, renderAnnotation, renderText, dpi);

			using (IAnnotationCollection annotations = setup.AnnotationCollection)
			using (IAnnotationRenderer annotationRenderer = RenderEngine.GetAnnotationRenderer(false))
			{
				return annotationRenderer.RenderPDF(annotations);
			}
		}

		public static IImage RenderNotes(IImage documentImage, INoteList notes, TransformProperties transformProps,
			bool renderAnnotation, bool renderText)
		{
			ImageNoteSetup setup = new ImageNoteSetup(documentImage, notes, transformProps, renderAnnotation, renderText);

			using (IAnnotationCollection annotations = setup.AnnotationCollection)
			using (IAnnotationRenderer annotationRenderer = RenderEngine.GetAnnotationRenderer(true))
			{
				return annotationRenderer.RenderImage(annotations);
			}
		}

		private class ImageNoteSetup : NoteSetup
		{
			private Drawing.BITMAPINFOHEADER _header;
			public override double GetFontSizeMultiplier
			{
				get
				{
					// A header with no resolution (zero or less) keeps fonts at their unscaled
					// size.
					if (_header.YPelsPerMeter > 0)
					{
						// Scales fonts relative to 72 DPI, so a value of 144 doubles the font size
						// and 72 leaves it unchanged.
						return _header.YPelsPerMeter / (double)BASE_DPI;
					}

					return 1.0;
				}
			}

			public ImageNoteSetup(IImage documentImage, INoteList notes, TransformProperties transformProps,
				bool renderAnnotation, bool renderNoteText)
				: base(notes, renderAnnotation, transformProps, renderNoteText)
			{
				_header = documentImage.GetBitmapInfoHeader();
				AnnotationCollection.TargetImage = documentImage;
				// isColorBitmapRequired changes RenderAnnotation and RenderNoteText per note, so
				// the caller's values are saved here and restored afterwards.
				bool renderA = RenderAnnotation;
				bool renderT = RenderNoteText;
				AnnotationCollection.RequireColorBitmap = isColorBitmapRequired();
				RenderAnnotation = renderA;
				RenderNoteText = renderT;
				// Must run after TargetImage and RequireColorBitmap are set, and with the restored
				// render flags.
				convertNotesToAnnotations();
			}

			public override bool IsLegacyResizeRequired(NoteDisplayFlags flags)
			{
				// do not resize when rendering document text
				if (TransformProperties.IsTextPage)
				{
					return false;
				}

				// if doc text is overlaid, always perform resize
				if (TransformProperties.OverlayOption != OverlayType.None)
				{
					return true;
				}

				// Halving applies only to images with more than one bit per pixel that are not
				// flagged as the black-and-white version.
				if (_header.BitCount > 1 && !flags.IsFlagSet(NoteDisplayFlags.BlackWhiteVersion))
				{
					return true;
				}

				return false;
			}

			public override void UpdateAnnotationImage(IAnnotation annotation)
			{
				if (annotation.SourceImage != null)
				{
					// A header with no resolution falls back to 72 DPI on either axis.
					annotation.SourceImage.SetDPI(_header.XPelsPerMeter > 0 ? _header.XPelsPerMeter : BASE_DPI,
						_header.YPelsPerMeter > 0 ? _header.YPelsPerMeter : BASE_DPI);
					Drawing.BITMAPINFOHEADER header = annotation.SourceImage.GetBitmapInfoHeader();
					System.Drawing.Rectangle bounds = annotation.Properties.BoundingBox;
					// The bounding box keeps its position but takes the stamp image's own pixel
					// size.
					bounds.Width = header.Width;
					bounds.Height = header.Height;
					annotation.Properties.BoundingBox = bounds;
				}
			}

			/// <summary>
			/// Determines if a color bitmap is required
			/// </summary>
			/// <returns>True if a color bitmap is required otherwise false</returns>
			private bool isColorBitmapRequired()
			{
				// Returns true on the first printable note that would draw an annotation once the
				// per-note overrides are applied.
				foreach (var note in NoteList.GetPrintableNotes())
				{
					shouldRenderNoteTextOrAnnotationForNote(note);
					
					if (RenderAnnotation)
					{
						return true;
					}
				}
				return false;
			}
		}

		private class PDFNoteSetup : NoteSetup
		{
			public override int DPI { get; set; }
			/// <summary>
			/// PDF output draws fonts at their stored size.
			/// </summary>
			public override double GetFontSizeMultiplier => 1.0;

			public PDFNoteSetup(PDFPage pdfPage, INoteList notes, TransformProperties transformProps,
				bool renderAnnotation, bool renderNoteText, int dpi)
				: base(notes, renderAnnotation, transformProps, renderNoteText)
			{
				AnnotationCollection.TargetPDFPage = pdfPage;
				// Set before convertNotesToAnnotations, because SetGeneralProperties copies DPI
				// onto each annotation.
				DPI = dpi;
				convertNotesToAnnotations();
			}

			public override bool IsLegacyResizeRequired(NoteDisplayFlags flags)
			{
				// PDF pages never use the halved legacy positions.
				return false;
			}

			public override void UpdateAnnotationImage(IAnnotation annotation)
			{
				if (annotation.SourceImage != null)
				{
					// PDF stamps are always placed at 72 DPI, whatever the page resolution.
					annotation.SourceImage.SetDPI(BASE_DPI, BASE_DPI);
					Drawing.BITMAPINFOHEADER header = annotation.SourceImage.GetBitmapInfoHeader();
					System.Drawing.Rectangle bounds = annotation.Properties.BoundingBox;
					bounds.Width = header.Width;
					bounds.Height = header.Height;
					annotation.Properties.BoundingBox = bounds;
				}
			}
		}

		private abstract class NoteSetup
		{
			public TransformProperties TransformProperties { get; set; }
			public INoteList NoteList { get; set; }
			public bool RenderAnnotation { get; set;}
			public bool RenderNoteText { get; set;}
			public virtual int DPI { get; set; }
			public IAnnotationCollection AnnotationCollection { get; set; } = Meldanix.Rendering.Annotations.AnnotationCollection.GetAnnotationCollection();

			public abstract double GetFontSizeMultiplier { get; }
			public abstract bool IsLegacyResizeRequired(NoteDisplayFlags flags);

			public abstract void UpdateAnnotationImage(IAnnotation annotation);

			protected NoteSetup(INoteList notes, bool renderAnnotation, TransformProperties transformProps, bool renderNoteText)
			{
				TransformProperties = transformProps;
				RenderAnnotation = renderAnnotation;
				RenderNoteText = renderNoteText;
				NoteList = notes;
			}

			/// <summary>
			/// Converts Notes into Annotations
			/// </summary>
			protected void convertNotesToAnnotations()
			{
				StringBuilder sb = null;
				// shouldRenderNoteTextOrAnnotationForNote changes the render flags for each note,
				// so they are reset after every note to stop one note's overrides leaking into the
				// next.
				bool renderAnnotationInitVal = RenderAnnotation;
				bool renderNoteTextInitVal = RenderNoteText;

				foreach (Note note in NoteList.GetPrintableNotes())
				{
					shouldRenderNoteTextOrAnnotationForNote(note);
					
					if (RenderAnnotation || RenderNoteText)
					{
						IAnnotation annotation = Annotation.GetAnnotation();
						// The order matters: the bounding box must be set before
						// SetAnnotationProperties, which tests it for zero size and may halve it.
						UpdateOpacity(note, annotation);
						CalculateNoteBoundingBox(annotation, note);
						// The same StringBuilder is reused across notes.
						UpdateNoteText(note, sb, annotation, RenderNoteText);
						SetGeneralProperties(note, annotation);
						SetAnnotationProperties(note, annotation);
						AnnotationCollection.Annotations.Add(annotation);
					}

					RenderAnnotation = renderAnnotationInitVal;
					RenderNoteText = renderNoteTextInitVal;
				}
			}

			public virtual void SetGeneralProperties(Note note, IAnnotation annotation)
			{
				annotation.Properties.Author = note.DisplayName;
				annotation.Properties.Timestamp = note.CreationDateTime;
				// Reads the per-note value before it is reset at the end of the loop.
				annotation.Properties.ShouldRenderAnnotation = RenderAnnotation;
				annotation.Properties.DPI = DPI;
			}

			private void SetAnnotationProperties(Note note, IAnnotation annotation)
			{
				NoteTypeFlavor noteFlavor = note.NoteType.NoteFlavor;

				// Arrow1 is excluded because its box may have a zero or negative size and is left
				// unnormalized.
				bool hasNoSize = noteFlavor != NoteTypeFlavor.Arrow1
					&& annotation.Properties.BoundingBox.Width == 0
					&& annotation.Properties.BoundingBox.Height == 0;
				bool isMissingInfoFlavor = noteFlavor == NoteTypeFlavor.MedRecDocSigInfo
					|| noteFlavor == NoteTypeFlavor.MedRecSigVerify
					|| noteFlavor == NoteTypeFlavor.MedRecSigCancel
					|| noteFlavor == NoteTypeFlavor.MedRecMissingInfo;

				// Zero-size and medical-records signature or missing-info notes become stamps,
				// unless they are AnnotationText or Sticky notes.
				if ((hasNoSize || isMissingInfoFlavor)
					&& noteFlavor != NoteTypeFlavor.AnnotationText
					&& noteFlavor != NoteTypeFlavor.Sticky)
				{
					// A missing-info note with the default icon uses the built-in image, and every
					// other one uses the note's own image.
					if (noteFlavor == NoteTypeFlavor.MedRecMissingInfo && note.NoteType.IconID == DEFAULT_ICON_ID)
					{
						setMissingInfoDefaultProperties(note, annotation);
					}
					else
					{
						setMissingInfoProperties(note, annotation);
					}

					return;
				}

				switch (note.NoteType.NoteFlavor)
				{
					case NoteTypeFlavor.AnnotationText:
					case NoteTypeFlavor.AnnotationRedaction:
					case NoteTypeFlavor.AnnotationHighlight:
					case NoteTypeFlavor.AnnotationArrow:
					case NoteTypeFlavor.AnnotationEllipse:
					case NoteTypeFlavor.Sticky:
						setDeficiencyProperties(note, annotation);
						break;

					case NoteTypeFlavor.MedRecSigInfo:
						setMedicalRecordsMissingInfoSignedProperties(note, annotation);
						break;

					case NoteTypeFlavor.PDFText:
					case NoteTypeFlavor.Redaction:
					case NoteTypeFlavor.NoTransformRedaction:
					case NoteTypeFlavor.Highlight:
					case NoteTypeFlavor.Arrow:
					case NoteTypeFlavor.Ellipse:
					case NoteTypeFlavor.SignaturePDFText:
						// no further action
						break;

					case NoteTypeFlavor.OverlappedText:
						setOverlappedTextProperties(note, annotation);
						break;

					case NoteTypeFlavor.Highlight1:
						setHighlightProperties(annotation);
						break;

					case NoteTypeFlavor.Redaction1:
						setRedactionProperties(annotation);
						break;

					case NoteTypeFlavor.Arrow1:
						setArrowProperties(annotation);
						break;

					case NoteTypeFlavor.Ellipse1:
						setEllipseProperties(annotation);
						break;

					case NoteTypeFlavor.IconStamp:
						setIconStampProperties(note, annotation);
						break;
				}
			}

			/// <summary>
			/// Checks for AlwaysPrint note attribute handling and determines if accompanying note text and/or
			/// annotation should be rendered. The rendering validation is checked on all notes.
			/// </summary>
			protected void shouldRenderNoteTextOrAnnotationForNote(Note note)
			{
				bool isGifNote = NoteTypeFlavor.GifIcon == note.NoteType.NoteFlavor;

				// Remove note text on gif note
				if (this.RenderNoteText & isGifNote)
				{
					this.RenderAnnotation = true;
					this.RenderNoteText = false;
				}

				if (note.AlwaysPrint)
				{
					// Always render icon if this flag is set.
					this.RenderAnnotation = true;
					if (note.AlwaysPrintIconOnly)
					{
						// Do not render note text
						this.RenderNoteText = false;
					}
					else
					{
						// Render note text, unless this is a gif note (above check handles removal of not text on gif and switches
						// render icon setting)
						this.RenderNoteText = !isGifNote && !note.NoteType.IsMedicalRecordsSignature;
					}
				}
			}

			private void UpdateNoteText(Note note, StringBuilder sb, IAnnotation annotation, bool renderThisNoteText)
			{
				string noteText = generateNoteText(renderThisNoteText, note, sb, out DTTextFormat noteTextFormat);

				annotation.Properties.ShouldRenderText = renderThisNoteText;
				if (renderThisNoteText)
				{
					annotation.Properties.Font = note.GenerateFontForNote(GetFontSizeMultiplier);
					annotation.Properties.DTTextFormat = noteTextFormat;
					annotation.Properties.Text = noteText;
				}
			}

			private string generateNoteText(bool renderNoteText, Note note, StringBuilder sb, out DTTextFormat textFormat)
			{
				textFormat = DTTextFormat.DT_AUTO_DETECT;

				string noteText = string.Empty;
				// Medical-records notes leave their text empty unless the text is being rendered.
				if (!note.NoteType.IsMedicalRecords || renderNoteText)
				{
					if (note.NoteType.NoteFlavor == NoteTypeFlavor.MedRecSigInfo)
					{
						noteText = note.GetMedRecordsMissingInfoText();
					}
					else
					{
						noteText = note.Text;
					}
				}

				if (renderNoteText)
				{
					if (note.NoteType.IsMedicalRecords)
					{
						// Escape the ampersand
						noteText = noteText.Replace("&", "&&");
					}
					else
					{
						// Lazily Construct the StringBuilder;
						if (sb == null)
						{
							sb = new StringBuilder(100);
						}

						// Produces "Title Author Timestamp", then a line break, then the note
						// text; the timestamp follows the current culture.
						sb.Append(note.Title).
							Append(" ").
							Append(note.DisplayName).
							Append(" ").
							Append(note.CreationDateTime.ToString(CultureInfo.CurrentCulture)).
							AppendLine().
							Append(noteText);

						// Escape the ampersand
						sb.Replace("&", "&&");
						noteText = sb.ToString();
						// Cleared after each use so the next note starts empty.
						sb.Clear();

						textFormat |= DTTextFormat.DT_WORDBREAK;
					}
				}

				return noteText;
			}

			private void CalculateNoteBoundingBox(IAnnotation annotation, Note note)
			{
				// Maps note coordinates to output pixels; for example, X=100 with XScale 2 and
				// XOffset 10 gives 210.
				int x = Convert.ToInt32((Convert.ToDouble(note.Position.X) * TransformProperties.XScale) + TransformProperties.XOffset);
				int y = Convert.ToInt32((Convert.ToDouble(note.Position.Y) * TransformProperties.YScale) + TransformProperties.YOffset);
				System.Drawing.Point location = new System.Drawing.Point(x, y);

				// According to the spec, the first line of the page is actually line 1 not line 0
				if (!note.DisplayOnAllPages && TransformProperties.FontSettings != null)
				{
					// Lines count from 1, so FirstLineInPage 4 with YScale 12 moves the note up by
					// 60.
					location.Y -= (int)(TransformProperties.YScale * (TransformProperties.FirstLineInPage + 1));
				}

				int width = Convert.ToInt32(Convert.ToDouble(note.Size.Width) * TransformProperties.XScale);
				int height = Convert.ToInt32(Convert.ToDouble(note.Size.Height) * TransformProperties.YScale);
				System.Drawing.Size size = new System.Drawing.Size(width, height);

				System.Drawing.Rectangle noteRectangle = new System.Drawing.Rectangle(location, size);

				if (note.NoteType.NoteFlavor != NoteTypeFlavor.Arrow1)
				{
					// A negative width or height is flipped so the rectangle keeps its drawn area
					// with the origin at the top left.
					if (noteRectangle.Left > noteRectangle.Right)
					{
						noteRectangle.X = noteRectangle.Right;
						noteRectangle.Width = -noteRectangle.Width;
					}

					if (noteRectangle.Top > noteRectangle.Bottom)
					{
						noteRectangle.Y = noteRectangle.Bottom;
						noteRectangle.Height = -noteRectangle.Height;
					}
				}

				if (note.NoteType.NoteFlavor == NoteTypeFlavor.LongForm1)
				{
					// LongForm1 gets a zero size, which sends it down the zero-size stamp path in
					// SetAnnotationProperties.
					noteRectangle.Width = 0;
					noteRectangle.Height = 0;
				}

				annotation.Properties.BoundingBox = noteRectangle;
			}

			private void UpdateOpacity(Note note, IAnnotation annotation)
			{
				// Black opaque takes priority over white, and the note type's color is used only
				// when neither flag is set.
				if (note.NoteFlags.IsFlagSet(NoteDisplayFlags.BlackOpaque)
				    || note.NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.BlackOpaque))
				{
					annotation.Properties.IsOpaque = true;
					annotation.Properties.Color = System.Drawing.Color.Black;
				}
				else if (note.NoteFlags.IsFlagSet(NoteDisplayFlags.WhiteOpaque)
				         || note.NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.WhiteOpaque))
				{
					annotation.Properties.IsOpaque = true;
					annotation.Properties.Color = System.Drawing.Color.White;
				}
				else
				{
					// NoteColor is read as a Win32 COLORREF value.
					annotation.Properties.Color = System.Drawing.ColorTranslator.FromWin32(Convert.ToInt32(note.NoteType.NoteColor));
				}
			}

			#region "Annotation Type-Specific Property Methods"

			private void setMissingInfoDefaultProperties(Note note, IAnnotation annotation)
			{
				if (IsLegacyResizeRequired(note.NoteFlags))
				{
					System.Drawing.Rectangle tempRange = annotation.Properties.BoundingBox;
					// The legacy resize halves only the position; the size is replaced by the
					// stamp image's size afterwards.
					tempRange.X /= 2;
					tempRange.Y /= 2;
					annotation.Properties.BoundingBox = tempRange;
				}

				System.Drawing.Bitmap stampImage = Properties.Resources.DefaultNoteImage32;
				annotation.Properties.Type = AnnotationType.Stamp;
				IntPtr hBitmap = stampImage.GetHbitmap();
				annotation.SourceImage = Drawing.Image.FromBitmap(hBitmap);
				UpdateAnnotationImage(annotation);
			}

			private void setMissingInfoProperties(Note note, IAnnotation annotation)
			{
				annotation.Properties.Type = AnnotationType.Stamp;
				annotation.SourceImage = note.GetNoteImage(Meldanix.PageRotation.None);
			}

			private void setDeficiencyProperties(Note note, IAnnotation annotation)
			{
				annotation.Properties.IsRotated = note.NoteFlags.IsFlagSet(NoteDisplayFlags.Rotated);

				if (note.NoteType.NoteFlavor == NoteTypeFlavor.Sticky ||
					note.NoteType.NoteFlavor == NoteTypeFlavor.AnnotationText)
				{

					if (IsLegacyResizeRequired(note.NoteFlags))
					{
						System.Drawing.Rectangle tempRange = annotation.Properties.BoundingBox;
						tempRange.X /= 2;
						tempRange.Y /= 2;
						annotation.Properties.BoundingBox = tempRange;
					}
				}

				if (note.NoteType.NoteFlavor == NoteTypeFlavor.AnnotationHighlight ||
				    note.NoteType.NoteFlavor == NoteTypeFlavor.Sticky ||
				    note.NoteType.NoteFlavor == NoteTypeFlavor.AnnotationArrow)
				{
					annotation.Properties.Color = System.Drawing.Color.DarkBlue;
				}
				else
				{
					annotation.Properties.Color = System.Drawing.Color.DarkRed;
				}

				annotation.Properties.Type = AnnotationType.Annotation;
				annotation.Properties.Text = note.Text;
			}

			private void setRedactionProperties(IAnnotation annotation)
			{
				annotation.Properties.Type = AnnotationType.Redaction;
			}

			private void setHighlightProperties(IAnnotation annotation)
			{
				annotation.Properties.Type = AnnotationType.Highlight;
			}

			private void setArrowProperties(IAnnotation annotation)
			{
				annotation.Properties.Type = AnnotationType.Arrow;
			}

			private void setEllipseProperties(IAnnotation annotation)
			{
				annotation.Properties.Type = AnnotationType.Ellipse;
			}

			private void setMedicalRecordsMissingInfoSignedProperties(Note note, IAnnotation annotation)
			{
				if (IsLegacyResizeRequired(note.NoteFlags))
				{
					System.Drawing.Rectangle tempRange = annotation.Properties.BoundingBox;
					// This path halves both the size and the position.
					tempRange.Width /= 2;
					tempRange.Height /= 2;
					tempRange.X /= 2;
					tempRange.Y /= 2;
					annotation.Properties.BoundingBox = tempRange;
				}

				annotation.Properties.Font = note.GenerateFontForNote(GetFontSizeMultiplier);
				annotation.Properties.Type = AnnotationType.Text;
				annotation.Properties.Text = note.GetMedRecordsMissingInfoText();
			}

			private void setOverlappedTextProperties(Note note, IAnnotation annotation)
			{
				annotation.Properties.Font = note.GenerateFontForNote(GetFontSizeMultiplier);
				annotation.Properties.Type = AnnotationType.Text;
				annotation.Properties.Text = note.Text;
			}

			private void setIconStampProperties(Note note, IAnnotation annotation)
			{
				// The lowest two flag bits are shifted left by four to form the rotation value, so
				// flags 1 become 16.
				Meldanix.PageRotation rotation = (Meldanix.PageRotation)(((long)note.NoteFlags & 0x3) << 4);
				annotation.Properties.Type = AnnotationType.IconStamp;
				annotation.SourceImage = note.GetNoteImage(rotation);
				// A Win32 raster operation code is stored, chosen by the MergePaint display flag.
				annotation.Properties.RasterOp = note.NoteType.NoteTypeDisplayFlag
					.IsFlagSet(NoteTypeDisplayFlag.MergePaintRasterOperation) ? 0xBB0226u : 0xCC0020u;
			}

			#endregion
		}

		/// <summary>
		/// Returns a string containing the note title fields formatted for printing.
		/// </summary>
		/// <param name="note">Note from which the title fields will be formatted.</param>
		/// <returns>The title fields formatted for printing.</returns>
		public static string GetNoteTitleTextForPrinting(Note note)
		{
			// Note pages are stored zero-based and shown one-based.
			string pageString = "On Page: " + (note.Page + 1);

			//If this note is on all pages, change the match string.
			if (note.DisplayOnAllPages)
			{
				pageString = "On All Pages";
			}

			return string.Format("{0} - {1} - {2} - {3} - {4}",
				note.NoteType.NameLocalized, note.NameLocalized, note.DisplayName,
				note.CreationDateTime, pageString);
		}

		/// <summary>
		/// Takes notes from the supplied rendition and creates an bitmap image from the note's text including the
		/// associated note title information, then returns that image.
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="rendition">The rendition entity containing the notes to render.</param>
		/// <param name="pageRangeSet">Set of pages used to select the printable notes.</param>
		/// <param name="props">
		/// When this parameter supplies resize information, each image is resized and its DPI is taken from
		/// these properties.  Otherwise the DPI resolution is 96.
		/// </param>
		/// <returns>An image of the note's text.</returns>
		public static List<IImage> RenderNoteTextAsSeparateImage(Session session, Rendition rendition,
			PageRangeSet pageRangeSet, IGetDocumentProperties props = null)
		{
			const char HORIZONTAL_LINE = '-';
			// Must match LINES_PER_PAGE in noteTextAsImage, or counted page breaks will not line
			// up with rendered pages.
			const int MAXLINES_PER_PAGE = 66;

			List<IImage> noteTextImageList = new List<IImage>();
			string noteLineToPrint = string.Empty;

			try
			{
				Guard.VerifyArgumentNotNull(session, "session");
				Guard.VerifyArgumentNotNull(rendition, "rendition");

				int lineCountPerPage = 0;
				// The sequence number shown before each note, starting at 1.
				int lineCountOfHorzRuns = 1;
				string notesHeaderString = Localization.Strings.GetString("STR_RC_NOTES_ON_DOCUMENT");
				string docDesc = $"{rendition.Document.DocumentType.NameLocalized} - {rendition.Document.DocumentDate.Date}";
				StringBuilder noteText = new StringBuilder(128);
				NoteList notes = rendition.Notes;
				bool renderLineTwoOfHeader = true;

				// Build the notes to be printed.
				foreach (Note note in notes.GetPrintableNotes(pageRangeSet))
				{
					// If we need to render the first time.  Seperate out the first line of notes on the page
					// from the rest.
					if (renderLineTwoOfHeader)
					{
						renderLineTwoOfHeader = false;

						noteText.AppendLine($"{new string(HORIZONTAL_LINE, 100)}")
							.AppendLine(" " + notesHeaderString)
							.AppendLine(" " + docDesc)
							.AppendLine($"{new string(HORIZONTAL_LINE, 100)}");

						// The four header lines appear only on the first sheet.
						lineCountPerPage += 4;
					}

					// Build the string containing all of the note's title fields.  This will show up as a horizontal
					// list of fields on its own line in the print out.
					noteLineToPrint = $"{lineCountOfHorzRuns}) {GetNoteTitleTextForPrinting(note)}";
					noteLineToPrint = printLine(noteLineToPrint);

					// Build the string containing the note text, and then process it through 'printLine' to once again
					// count the number of lines it takes to show up in the printout and then add that amount to the
					// lineCountPerPage variable above.
					noteLineToPrint = $"{noteLineToPrint}\r\n";

					noteLineToPrint += printLine(note.Text);
					noteLineToPrint += $"\r\n" +
									   $"{new string(HORIZONTAL_LINE, 100)}" +
									   $"\r\n";

					// Count the number of carriage returns that is to be rendered
					int currentLineCount = noteLineToPrint.Count(f => (f == '\r'));

					// Check if we continue to render to the current page, or if we gotta make a new sheet.
					if (lineCountPerPage + currentLineCount <= MAXLINES_PER_PAGE)
					{
						// We are staying on the same sheet, just count the lines and render to the same page
						lineCountPerPage += currentLineCount;
						noteText.Append($"{noteLineToPrint}");
					}
					else
					{
						// We gotta make a new sheet, render this one, and add a new one to the collection.
						IImage imageToStoreInCollection = noteTextAsImage(session, noteText.ToString(), props);

						noteTextImageList.Add(imageToStoreInCollection);
						// The new sheet's dash line is not counted here.
						lineCountPerPage = currentLineCount;

						// All sheets have a header on the first line.
						noteText.Clear();
						noteText.Append($"{new string(HORIZONTAL_LINE, 100)}" +
										$"\r\n");

						noteText.Append($"{noteLineToPrint}");
					}

					lineCountOfHorzRuns++;
				}

				// Convert any remaining notes (largely it will only be one)
				if (noteText.Length > 0 && lineCountPerPage > 0)
				{
					// Lets render what's on our current sheet and add it to the collection.
					IImage imageToStoreInCollection = noteTextAsImage(session, noteText.ToString(), props);

					noteTextImageList.Add(imageToStoreInCollection);
				}
			}
			catch (ArgumentNullException ex)
			{
				// Errors are logged and not rethrown, so on failure the caller gets the images
				// made so far, or an empty list.
				ErrorViewerWriter.Write(0,
					$"NoteDrawer.PrintNoteTextAfterDoc() is missing required input parameters. \r\n" +
					$"{ex.ToString()}", LogLevel.Error);

			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(0,
					$"Failed to generate note text for document ID ({rendition.DocumentID.ToString()}) \r\n" +
					$"{ex.ToString()}", LogLevel.Error);
			}

			return noteTextImageList;
		}

		/// <summary>
		/// Returns an IImage of the supplied string.
		/// </summary>
		/// <param name="session">Used for the font settings.</param>
		/// <param name="props">
		/// When this parameter supplies resize information, the image is resized and its DPI is taken from
		/// these properties.  Otherwise the DPI resolution is 96.
		/// </param>
		private static IImage noteTextAsImage(Session session, string noteText, IGetDocumentProperties props)
		{
			const long LINES_PER_PAGE = 66;
			const long CHARACTERUS_PER_LINE = 100;

			const int DEFAULT_HEADER_RESOLUTION = 96;

			IImage retVal = null;

			using (TextPageRenderer renderer = new TextPageRenderer())
			{
				// The whole string is passed as the character count for one page.
				int charsPerPage = noteText.Length;

				renderer.LinesPerPage = LINES_PER_PAGE;
				renderer.CharactersPerLine = CHARACTERUS_PER_LINE;
				renderer.ForceFixedPitch = true;
				renderer.FontSetting = FontUtility.GetFontInfo(session.DataSourceName, 1L);

				if (!string.IsNullOrEmpty(noteText))
				{
					try
					{
						retVal = renderer.Render(noteText, charsPerPage);
						renderer.Dispose();

						// Determine if we need to resize the image being generated, or not.
						if (props?.ResizeInformation != null)
						{
							// If the caller wants to resize the generated images, then add 'ResizeInformation'
							// to the view properties for each sheet rendered in the following line
							retVal.ResizeOnStyle(props.ResizeInformation);
							retVal.SetDPI(props.DotsPerInch, props.DotsPerInch);
						}
						else
						{
							// If not, lets set the DPI to the default value of 96 for both X and Y
							// to get a higher quality print out.
							retVal.SetXDPI(DEFAULT_HEADER_RESOLUTION);
							retVal.SetYDPI(DEFAULT_HEADER_RESOLUTION);
						}
					}
					catch
					{
						// A render or resize failure is passed on to the caller, which logs it.
						retVal?.Dispose();
						retVal = null;
						throw;
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Takes a string that will be converted into a note and formats it into multiple lines
		/// that will fit within a page. Primarily used for labels.
		/// </summary>
		private static string printLine(string noteText)
		{
			const int CHARACTERS_PER_LINE = 100;

			StringBuilder formattedText = new StringBuilder(128);
			long currentLineMax = CHARACTERS_PER_LINE;
			int currentLinePos = 0;

			foreach (char t in noteText)
			{
				bool spaceStop;
				if (t == '\n')
				{
					currentLinePos = 0;
					currentLineMax = CHARACTERS_PER_LINE;
				}
				else if (t == '\t')
				{
					// Tab stops fall every 8 columns; for example, position 13 advances by 3 to
					// reach 16.
					int temp = (currentLinePos / 100) * 100;
					const int TABSIZE = 8;
					int index = TABSIZE - ((currentLinePos + TABSIZE - temp) % TABSIZE);
					currentLinePos += index;
				}
				else
				{
					currentLinePos++;
				}

				formattedText.Append(t);
				// currentLineMax is moved forward on each wrap instead of resetting, so positions keep
				// counting along the whole line.
				if (currentLinePos < currentLineMax)
				{
					spaceStop = false;
				}
				else
				{
					spaceStop = true;
					if (char.IsWhiteSpace(t))
					{
						formattedText.AppendLine();
					}
					else
					{
						string currentLine = formattedText.ToString();
						// Looks back only 20 characters for a space or tab to break at; if none is
						// found, the line breaks in the middle of a word.
						int lookBack = Math.Min(20, currentLine.Length);
						int lastSpaceIndex = currentLine.LastIndexOf(' ', currentLine.Length - 1, lookBack);
						int lastTabIndex = currentLine.LastIndexOf('\t', currentLine.Length - 1, lookBack);

						if ((lastSpaceIndex == -1) && (lastTabIndex == -1))
						{
							formattedText.AppendLine();
						}
						else if (lastSpaceIndex > lastTabIndex)
						{
							formattedText.Remove(lastSpaceIndex, 1);
							// Replaces the space with a line break, so the word moves down to the
							// next line.
							formattedText.Insert(lastSpaceIndex, "\r\n");
							currentLinePos++;
						}
						else
						{
							formattedText.Insert(lastTabIndex + 1, "\r\n");
							currentLinePos += 2;
						}
					}
				}

				if (spaceStop)
				{
					string wrappedText = formattedText.ToString();
					int movedChars = wrappedText.Length - (wrappedText.LastIndexOf('\n') + 1);
					currentLineMax = currentLinePos - movedChars + CHARACTERS_PER_LINE;
				}
			}

			return formattedText.ToString();
		}
	}
}
