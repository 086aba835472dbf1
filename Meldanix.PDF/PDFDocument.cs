/*
 * Wraps a PDF library Document so PDFs can be opened from streams or XPS files, edited page by
 * page, bookmarked and annotated, overlaid with markup layers or raster stamps, secured and saved.
 * Most public methods call the library inside a try block that writes a formatted LibraryException
 * to the error viewer and then rethrows it, so callers still receive the original exception.
 * Saving always goes through Save(), which embeds missing fonts and writes to the temporary file
 * kept in _tempFile. The content-type overloads then either copy that file or build a PDF/A clone
 * into another temporary file. The instance owns _doc and, when set, _stream, and releases both in
 * Dispose.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Datalogics.PDFL;
using System.Drawing.Imaging;
using Meldanix.Logging;
using Meldanix.Localization;

namespace Meldanix.PDF
{
	public class PDFDocument : IDisposable
	{
		/// <summary>
		/// Save(PDFContentType) only checks for PDF, so every other value, including
		/// ContentStreamOnly and PLATFORM_SPECIFIC, produces a PDF/A clone. The e-prefixed members
		/// and NativeOrOriginalSourceContent are aliases that share the value of PDF or PDFA.
		/// </summary>
		public enum PDFContentType
		{
			PDF,
			PDFA,
			ContentStreamOnly,
			PLATFORM_SPECIFIC,
			ePDF = PDF,
			ePDFA = PDFA,
			NativeOrOriginalSourceContent = PDF,
		}

		/// <summary>
		/// Cast directly to the library's EncryptionType in Secure, so the numeric values must stay
		/// aligned with that enum. AES_256 is an alias of AES256.
		/// </summary>
		public enum PDFEncryptionType
		{
			Standard = 0,
			AES256 = 1,
			AES_256 = AES256,
		}

		/// <summary>
		/// Values are cast both ways to and from the library's PermissionFlags (in Permissions and
		/// Secure), so each bit must keep the library's numbering. All is -1, setting every bit,
		/// and User is -4, which sets every bit except the two lowest. Settable is 60 =
		/// Print|Edit|Copy|EditNotes (4+8+16+32). The alias members share the value of the flag
		/// they name.
		/// </summary>
		[Flags]
		public enum PDFPermissionsFlags
		{
			None = 0,
			Accessible = 512,
			All = -1,
			Copy = 16,
			DocAssembly = 1024,
			Edit = 8,
			EditNotes = 32,
			Ext = 128,
			FillandSign = 256,
			FormSpawnTemplate = 131072,
			FormSubmit = 65536,
			HighPrint = 2048,
			Open = 1,
			Owner = 32768,
			Print = 4,
			SaveAs = 64,
			Secure = 2,
			Settable = 60,
			User = -4,
			FormFieldEntry = FillandSign,
			eUnrestricted = All,
			HighQualityPrinting = HighPrint,
			PERMIT_PRINTING = Print,
		}

		/// <summary>
		/// The library document everything operates on; Dispose sets it to null.
		/// </summary>
		private Document _doc;
		private bool _isDisposed;
		/// <summary>
		/// Either a delete-on-close temporary copy or the caller's own stream, disposed with this
		/// object in both cases. It stays null for documents created empty, from XPS or through the
		/// private constructor.
		/// </summary>
		private Stream _stream;
		
		/// <summary>
		/// Used by every Save() call: a full, linearized rewrite with unused objects removed and
		/// streams and object streams compressed.
		/// </summary>
		private static readonly SaveFlags _saveFlagsUsed = SaveFlags.Full | SaveFlags.Linearized | SaveFlags.RemoveUnused | SaveFlags.Compress | SaveFlags.CompressLZW | SaveFlags.ObjectStreamGeneric | SaveFlags.SquishNameTree;

		/// <summary>
		/// Starts with an empty library document and no backing stream.
		/// </summary>
		public PDFDocument()
			: this(new Document())
		{
		}

		/// <summary>
		/// Converts the XPS file into a new PDF document, using conversion settings read from
		/// pathToXpsSetting. No stream is kept.
		/// </summary>
		public PDFDocument(string xpsFileName, string pathToXpsSetting)
			: this(new Document(xpsFileName, new XPSConvertParams(pathToXpsSetting)))
		{
		}

		/// <summary>
		/// Empty until the first Save(), which stores the temporary path it wrote. Later saves use
		/// the path-less library overload, and Save(PDFContentType) reads the saved bytes from this
		/// path.
		/// </summary>
		private string _tempFile = String.Empty;
		/// <summary>
		/// With leaveOpen the caller's stream is copied into a temporary file that this object
		/// owns, so the library never holds the caller's stream. A seekable stream has its position
		/// restored afterwards, and reading of the copy starts from its beginning.
		/// </summary>
		public PDFDocument(Stream stream, bool leaveOpen)
		{
			if (leaveOpen)
			{
				long position = 0;
				if (stream.CanSeek)
				{
					position = stream.Position;
				}
				// DeleteOnClose removes the copy from disk when _stream is disposed in Dispose.
				// FileShare.Read lets other readers open the file in the meantime.
				_stream = new FileStream(Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.pdf), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
				
				// CopyTo reads from the caller's current position, so only the bytes from there to
				// the end reach the copy.
				stream.CopyTo(_stream);
				_stream.Flush();
				_stream.Position = 0;
				if (stream.CanSeek)
				{
					stream.Position = position;
				}
			}
			else
			{
				// Without leaveOpen the caller's stream is used directly and is still disposed by
				// Dispose.
				_stream = stream;
			}
			try
			{
				// Opens with an empty password and requests the Open permission.
				_doc = new Document(_stream, "", PermissionRequestOperation.Open, true);
			}
			catch (LibraryException x)
			{
				// One specific library error code is rethrown without being written to the error
				// viewer; every other code is logged first.
				if (x.ErrorCode != 1073938471)
				{
					ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				}
				throw;
			}
		}

		/// <summary>
		/// Same as passing leaveOpen false: this object takes over the caller's stream and later
		/// disposes it.
		/// </summary>
		public PDFDocument(Stream stream)
			: this(stream, false)
		{
		}

		/// <summary>
		/// Wraps an existing library document without any stream. Used by the default and XPS
		/// constructors and by GetBlankCopy.
		/// </summary>
		private PDFDocument(Document doc)
		{
			_doc = doc;
		}

		/// <summary>
		/// The returned library document stays owned by this object and is disposed together with
		/// it.
		/// </summary>
		public Document Document
		{
			get
			{
				return _doc;
			}
		}

		/// <summary>
		/// Reinterprets the library permission bits through the matching values of
		/// PDFPermissionsFlags.
		/// </summary>
		public PDFPermissionsFlags Permissions
		{
			get
			{
				return (PDFPermissionsFlags)_doc.PermissionFlags;
			}
		}

		public int PageCount
		{
			get
			{
				return _doc.NumPages;
			}
		}

		/// <summary>
		/// Page numbers are zero-based. With 5 pages, numbers 0 through 4 return a wrapper, and 5
		/// or more returns null without calling the library. The PDFPage keeps a reference back to
		/// this document.
		/// </summary>
		public PDFPage GetPage(int pageNumber)
		{
			try
			{
				if (pageNumber >= this.PageCount)
					return null;

				return new PDFPage(_doc.GetPage(pageNumber), this);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Passes -2 as the insertion point, the same value Append(PDFPage) uses, and -3 as the
		/// page count. With includeBookmarks all insert flags apply; otherwise only page
		/// inheritance is kept. suppressDiagnostics skips the error viewer message, but the
		/// exception is still rethrown.
		/// </summary>
		public void Append(PDFDocument source, bool includeBookmarks = true, bool suppressDiagnostics = false)
		{
			try
			{
				_doc.InsertPages(-2, source.Document, 0, -3, includeBookmarks ? PageInsertFlags.All : PageInsertFlags.DoNotRemovePageInheritance);
			}
			catch (LibraryException x)
			{
				if (suppressDiagnostics == false)
				{
					ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				}
				throw;
			}
		}

		/// <summary>
		/// InsertPageAfter logs a failure itself before rethrowing. suppressDiagnostics only
		/// controls the second message written here.
		/// </summary>
		public void Append(PDFPage page, bool suppressDiagnostics = false)
		{
			try
			{
				this.InsertPageAfter(-2, page);
			}
			catch (LibraryException x)
			{
				if (suppressDiagnostics == false)
				{
					ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				}
				throw;
			}
		}

		/// <summary>
		/// Decodes the image from the stream, creates a page at index sized to the image's bounding
		/// box, and draws the image as that page's only content. UpdateContent writes the content
		/// before the page is disposed.
		/// </summary>
		public void InsertPageAfter(int index, System.IO.Stream stream)
		{
			try
			{
				using (Datalogics.PDFL.Image image = new Datalogics.PDFL.Image(stream))
				{
					using (Datalogics.PDFL.Page page = _doc.CreatePage(index, image.BoundingBox))
					{
						page.Content.AddElement(image);
						page.UpdateContent();
					}
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Copies the single page at page.PageNumber out of the document that owns that PDFPage,
		/// keeping page inheritance.
		/// </summary>
		public void InsertPageAfter(int index, PDFPage page)
		{
			try
			{
				this._doc.InsertPages(index, page.Document.Document, page.PageNumber, 1, PageInsertFlags.DoNotRemovePageInheritance);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// When a page moves toward the front (oldIndex greater than newIndex), the target is
		/// lowered by one: moving from 5 to 2 passes 1. The adjusted target is passed first and
		/// oldIndex second.
		/// </summary>
		public void MovePage(int oldIndex, int newIndex)
		{
			try
			{
				int _newIndex = newIndex;
				if (oldIndex > newIndex)
				{
					--_newIndex;
				}

				_doc.MovePage(_newIndex, oldIndex);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// A one-page range, so the same guards apply and the only page of a single-page document
		/// can't be removed.
		/// </summary>
		public void DeletePage(int page)
		{
			this.DeletePages(page, page);
		}

		/// <summary>
		/// The range is inclusive and zero-based, and the checks run before the library is called.
		/// The range 2..4 counts 3 pages, and a count equal to or above NumPages throws, so a call
		/// may not remove every page. These InvalidOperationExceptions bypass the LibraryException
		/// handler and are not logged.
		/// </summary>
		public void DeletePages(int firstPage, int lastPage)
		{
			try
			{
				if (firstPage > lastPage)
					throw new InvalidOperationException("firstPage cannot be greater than lastPage");

				if ((lastPage - firstPage + 1) >= _doc.NumPages)
					throw new InvalidOperationException("Cannot delete all pages from a PDF.  Did you mean to delete the PDF itself?");

				_doc.DeletePages(firstPage, lastPage);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Collects the fonts used on all pages and embeds only those not yet embedded. If the
		/// first GetFonts throws any exception, the fallback embeds all fonts, enumerates indirect
		/// objects and queries the fonts again; that result is filtered the same way. The finally
		/// block disposes the Font objects from whichever query succeeded, even when embedding
		/// fails.
		/// </summary>
		private void embedFonts()
		{
			IList<Font> fonts = null;
			try
			{
				using (PDFObjectEnumeration enumerate = new PDFObjectEnumeration())
				{
					try
					{
						fonts = _doc.GetFonts(0, this.PageCount - 1);
					}
					catch (Exception)
					{
						_doc.EmbedFonts();
						_doc.EnumIndirectPDFObjects(enumerate);
						fonts = _doc.GetFonts(0, this.PageCount - 1);
					}
					List<Font> fontsToEmbed = new List<Font>();

					foreach (Font font in fonts)
					{
						if (!font.Embedded)
							fontsToEmbed.Add(font);
					}

					if (fontsToEmbed.Count > 0)
						_doc.EmbedFonts(fontsToEmbed);
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
			finally
			{
				if (fonts != null)
				{
					foreach (Font font in fonts)
					{
						font.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Embeds fonts first, then writes with _saveFlagsUsed. The first call saves to a fresh
		/// temporary path recorded in _tempFile, and later calls use the path-less library
		/// overload. DeleteOnClose tells the library to remove its file once the document closes.
		/// </summary>
		public void Save()
		{
			try
			{
				embedFonts();
				if (string.IsNullOrEmpty(_tempFile))
				{
					_tempFile = Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.pdf);
					_doc.Save(_saveFlagsUsed, _tempFile);
				}
				else
				{
					_doc.Save(_saveFlagsUsed);
				}
				_doc.DeleteOnClose = true;
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Produces the requested content type in a temporary file, copies it into the caller's
		/// stream, and rewinds that stream to position 0. The temporary file is opened with
		/// DeleteOnClose, so it disappears after the copy. The caller's stream must be writable and
		/// seekable.
		/// </summary>
		public void Save(Stream stream, PDFContentType contentType)
		{
			try
			{
                using (FileStream result = new FileStream(Save(contentType), FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose))
                {
                    result.CopyTo(stream);
                    stream.Flush();
                    stream.Seek(0, SeekOrigin.Begin);
                }
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Always calls Save() first, so fonts are embedded and _tempFile holds the current content
		/// before either branch runs. For PDF, the saved file is copied byte for byte to a new
		/// temporary path. Any other type clones the document with PDFAConvertType.RGB1a and saves
		/// the clone with the flags the conversion returns. The returned path is left for the
		/// caller to remove.
		/// </summary>
		public string Save(PDFContentType contentType)
		{
			try
			{
				Save();
                string fileName = Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.pdf);

				if (contentType == PDFContentType.PDF)
				{
					using (var file = new System.IO.FileStream(_tempFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
					using (var outFile = new System.IO.FileStream(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read))
					{
						file.CopyTo(outFile);
						outFile.Flush();
					}
				}
				else
				{
					using (PDFAConvertParams param = new PDFAConvertParams())
					{
						PDFAConvertResult result = _doc.CloneAsPDFADocument(PDFAConvertType.RGB1a, param);
						// Disposes the PDF/A clone once it has been saved.
						using (result.PDFADocument)
						{
							result.PDFADocument.Save(result.PDFASaveFlags, fileName);
						}
					}
				}
				return fileName;
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Builds a new document with one empty page per source page, copying the media box,
		/// bounding box and rotation but no content. The first page is created at -1, and each
		/// later page at i - 1, the index of the page created just before it. The returned object
		/// owns the new document and has no stream.
		/// </summary>
		public PDFDocument GetBlankCopy()
		{
			try
			{
				Document newDocument = new Document();
				int pageCount = PageCount;

				for (int i = 0; i < pageCount; i++)
				{
					using (Datalogics.PDFL.Page page = _doc.GetPage(i))
					using (Datalogics.PDFL.Page blankPage = newDocument.CreatePage((i == 0 ? -1 : i - 1), page.MediaBox))
					{
						blankPage.BBox.Left = page.BBox.Left;
						blankPage.BBox.Top = page.BBox.Top;
						blankPage.BBox.Right = page.BBox.Right;
						blankPage.BBox.Bottom = page.BBox.Bottom;
						blankPage.Rotation = page.Rotation;
						blankPage.UpdateContent();
					}
				}
				return new PDFDocument(newDocument);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Overlays the content of each source page onto the page with the same index here, inside
		/// a new optional content group named by a localized string. The group is appended to the
		/// default configuration's order. This document needs at least as many pages as the source.
		/// Source elements that are page-sized filled rectangles are skipped, so a full-page fill
		/// that would hide the destination page is not copied.
		/// </summary>
		public void MergePDFData(PDFDocument sourceDocument)
		{
			try
			{
				int pageCount = sourceDocument.PageCount;

				// Create stamping layer
				OptionalContentGroup overlay = new OptionalContentGroup(_doc, Strings.GetString("STR_RC_PLANREVIEW_MARKUPS"));
				OptionalContentOrderArray order = _doc.DefaultOptionalContentConfig.Order;

				order.Insert(order.Length, new OptionalContentOrderLeaf(overlay));

				// Content carrying this membership is visible whenever the overlay group is on.
				OptionalContentMembershipDict overlayView = new OptionalContentMembershipDict(_doc, new List<OptionalContentGroup> { overlay }, VisibilityPolicy.AnyOn);

				for (int i = 0; i < pageCount; ++i)
				{
					using (Datalogics.PDFL.Page sourcePage = sourceDocument._doc.GetPage(i))
					using (Datalogics.PDFL.Page destPage = this._doc.GetPage(i))
					{
						// Get number of items in source document page
						int elementsOnSourcePage = sourcePage.Content.NumElements;
						if (elementsOnSourcePage > 0)
						{
							// Create new container
							using (Container container = new Container())
							{
								container.Content = new Content();


								// Figure out the pages delta
								double deltaWidth, deltaHeight;

								// For quarter-turned pages the destination's height is compared
								// with the source's width, and vice versa. A rotated 612x792
								// destination with a 792x612 source gives both deltas 0.
								if (destPage.Rotation == Datalogics.PDFL.PageRotation.Clockwise || destPage.Rotation == Datalogics.PDFL.PageRotation.Counterclockwise)
								{
									deltaWidth = destPage.MediaBox.Height - sourcePage.MediaBox.Width;
									deltaHeight = destPage.MediaBox.Width - sourcePage.MediaBox.Height;
								}
								else
								{
									deltaWidth = destPage.MediaBox.Width - sourcePage.MediaBox.Width;
									deltaHeight = destPage.MediaBox.Height - sourcePage.MediaBox.Height;
								}

								// Make new elements for each element on source page
								for (int j = 0; j < elementsOnSourcePage; ++j)
								{
									// Get element
									Element element = sourcePage.Content.GetElement(j);
                                    // Tests against both MediaBox and BBox, so a fill matching
                                    // either box is dropped. Elements that pass are cloned, so the
                                    // changes below don't alter the source page's element.
                                    if (!ElementIsFullPageFilledRectangle(element, sourcePage.MediaBox) && !ElementIsFullPageFilledRectangle(element, sourcePage.BBox))
                                    {
                                        element = element.Clone();

                                        if (destPage.Rotation != Datalogics.PDFL.PageRotation.TopLeft)
                                        {
                                            RotateElementAroundPage(element, (int)destPage.Rotation, sourcePage.MediaBox, deltaWidth, deltaHeight);
                                        }
                                        else
                                        {
                                            // Unrotated pages center the content by shifting it
                                            // half of each size difference: a destination 100
                                            // points wider moves elements 50 points right.
                                            double sourceX = deltaWidth / 2;
                                            double sourceY = deltaHeight / 2;
                                            element.Matrix = new Matrix(element.Matrix.A, element.Matrix.B, element.Matrix.C, element.Matrix.D, element.Matrix.H + sourceX, element.Matrix.V + sourceY);
                                        }

                                        //move to top-left corner
                                        double x = destPage.MediaBox.Left;
                                        // Offsets by the destination media box's Left and Bottom,
                                        // so pages whose box doesn't start at the origin still
                                        // line up.
                                        double y = destPage.MediaBox.Bottom;
                                        element.Matrix = new Matrix(element.Matrix.A, element.Matrix.B, element.Matrix.C, element.Matrix.D, element.Matrix.H + x, element.Matrix.V + y);

                                        // Add element to new container
                                        container.Content.AddElement(element);
                                    }
								}

								//place the new container on top of the current page
								destPage.Content.AddElement(container);
								// UpdateContent runs again after the membership assignment so that
								// change is also written to the page content.
								destPage.UpdateContent();

								//assign new container to the new optional content group
								container.OptionalContentMembershipDict = overlayView;
								destPage.UpdateContent();
								//embed the PD1 stamping font.
								_doc.EmbedFonts(EmbedFlags.Incremental);
							}
						}
					}
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Counts as a background fill only a path with exactly one rectangle segment, painted with
		/// an even-odd fill, whose absolute width and height are each within 50 points of the box.
		/// For a 612x792 box, a 600x780 rectangle matches and a 550x792 one doesn't. The
		/// rectangle's position is not checked.
		/// </summary>
		private bool ElementIsFullPageFilledRectangle(Element element, Rect mediaBox)
		{
			try
			{
				bool fullPageRectangle = false;

				Datalogics.PDFL.Path path = element as Datalogics.PDFL.Path;
				if (path != null && path.Segments.Count == 1 && path.PaintOp == PathPaintOpFlags.EoFill)
				{
					RectSegment rect = path.Segments[0] as RectSegment;
					if (rect != null)
					{
						double pageWidth = mediaBox.Width;
						double pageHeight = mediaBox.Height;

						double rectWidth = Math.Abs(rect.Width);
						double rectHeight = Math.Abs(rect.Height);

						if ((Math.Abs(pageWidth - rectWidth) < 50) && (Math.Abs(pageHeight - rectHeight) < 50))
							fullPageRectangle = true;
					}
				}

				return fullPageRectangle;
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Repositions a cloned element for a rotated destination page, with separate handling for
		/// images, text and all other elements. Images and text turn their origin point about a
		/// pivot taken from the source media box, then add half of each size delta. Other elements
		/// take an adjusted delta, rotate about the origin, and are translated by media box corner
		/// values. angle comes from the destination's PageRotation cast to int, and the switches
		/// handle 90, 180 and 270.
		/// </summary>
		private void RotateElementAroundPage(Element element, int angle, Rect mediaBox, double deltaWidth, double deltaHeight)
		{
			try
			{
				// Calculate the distance to move by subtracting the new page width and height from the old
				double dx = deltaWidth;
				double dy = deltaHeight;

				if (element is Image)
				{
					// The Image circumvention is needed to counteract a known bug in the PDFL code regarding rotation of images.
					// It needed to move the center of rotation for images to revolve around the midpoint of the contianing page.
					Image image = element as Image;
					Point toPoint = new Point(image.Matrix.H, image.Matrix.V);
					Point translation = null;

					switch (angle)
					{
						case 90:
							// The 90-degree pivot uses half the height for both coordinates: for a
							// 612x792 box it is (396, 396).
							translation = new Point(mediaBox.Height / 2, mediaBox.Height / 2);
							break;
						case 180:
							// 180 degrees uses the true center, (306, 396) for a 612x792 box.
							translation = new Point(mediaBox.Width / 2, mediaBox.Height / 2);
							break;
						case 270:
							// The 270-degree pivot uses half the width twice, (306, 306) for a
							// 612x792 box.
							translation = new Point(mediaBox.Width / 2, mediaBox.Width / 2);
							break;
					}

					// These three steps move the point so the pivot sits at the origin, rotate it
					// there, and move it back, which amounts to a rotation about the pivot.
					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, -translation.H, -translation.V));
					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, 0, 0).Rotate(angle));
					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, translation.H, translation.V));

					image.Matrix = new Matrix(image.Matrix.A, image.Matrix.B, image.Matrix.C, image.Matrix.D, toPoint.H, toPoint.V);

					if (angle == 90 || angle == 270)
					{
						image.Matrix = new Matrix(image.Matrix.D, image.Matrix.B, image.Matrix.C, image.Matrix.A, image.Matrix.H, image.Matrix.V); // revert A and D
					}

					// Remove translation from the element
					image.Matrix = new Matrix(image.Matrix.A, image.Matrix.B, image.Matrix.C, image.Matrix.D, 0, 0);

					// Rotate by the new angle
					image.Matrix = image.Matrix.Rotate(angle);

					// Move back to the original translation
					image.Matrix = new Matrix(image.Matrix.A, image.Matrix.B, image.Matrix.C, image.Matrix.D, image.Matrix.H + toPoint.H, image.Matrix.V + toPoint.V);
					// Adds half of each delta after the pivot move, matching the centering used
					// for unrotated pages.
					image.Matrix = new Matrix(image.Matrix.A, image.Matrix.B, image.Matrix.C, image.Matrix.D, image.Matrix.H + dx / 2, image.Matrix.V + dy / 2);
				}
				else if (element is Datalogics.PDFL.Text)
				{
					Datalogics.PDFL.Text text = element as Datalogics.PDFL.Text;
					Point toPoint = new Point(text.Matrix.H, text.Matrix.V);
					Point translation = null;

					switch (angle)
					{
						case 90:
							translation = new Point(mediaBox.Height / 2, mediaBox.Height / 2);
							break;
						case 180:
							translation = new Point(mediaBox.Width / 2, mediaBox.Height / 2);
							break;
						case 270:
							translation = new Point(mediaBox.Width / 2, mediaBox.Width / 2);
							break;
					}

					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, -translation.H, -translation.V));
					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, 0, 0).Rotate(angle));
					toPoint = toPoint.Transform(new Matrix(1, 0, 0, 1, translation.H, translation.V));

					// Text is shifted by the difference between its rotated and current origin
					// through Translate and then rotated, instead of having its matrix rebuilt.
					double deltaX1 = (toPoint.H - text.Matrix.H);
					double deltaY1 = (toPoint.V - text.Matrix.V);
					text.Translate(deltaX1, deltaY1);
					text.Rotate(angle);


					// Modified the following to .5 instead of 1 otherwise turning 90 degrees 4 times will put you at teh wrong starting point.
					text.Matrix = new Matrix(text.Matrix.A, text.Matrix.B, text.Matrix.C, text.Matrix.D, text.Matrix.H + dx * .5, text.Matrix.V + dy * .5);
				}
				else
				{
					// The delta depends on the angle before rotating. At 90 degrees only dx
					// applies, at 180 dx is scaled by 1.5 and dy by 0.5, and at 270 both deltas
					// are used unchanged. With dx 180 at 180 degrees, the horizontal shift is 270.
					if (angle == 90)
					{
						dy = 0;
					}
					else if (angle == 180)
					{
						dx *= 1.5;
						dy *= 0.5;
					}

					element.Matrix = new Matrix(element.Matrix.A, element.Matrix.B, element.Matrix.C, element.Matrix.D, element.Matrix.H + dx, element.Matrix.V + dy);
					element.Rotate(angle);
					// After Rotate turns the element about the origin, these translations use the
					// media box's upper-right coordinates to place it back within the page area.
					switch (angle)
					{
						case 90:
							element.Translate(0, -mediaBox.URy);
							break;
						case 180:
							element.Translate(-mediaBox.URx, -mediaBox.URy);
							break;
						case 270:
							element.Translate(-mediaBox.URx, 0);
							break;
					}

				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Casts the flags and encryption type straight to the library enums, so both enums must
		/// keep matching values, and applies the owner and user passwords.
		/// </summary>
		public void Secure(PDFPermissionsFlags permissions, string ownerPassword, string userPassword, PDFEncryptionType encryptionType = PDFEncryptionType.Standard)
		{
			try
			{
				_doc.Secure((PermissionFlags)permissions, ownerPassword, userPassword, (EncryptionType)encryptionType);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// PageCount is re-read on each pass, and each PDFPage wrapper is disposed after
		/// flattening. Since i stays below PageCount, GetPage never returns null here.
		/// </summary>
		public void FlattenSignatures()
		{
			for (int i = 0; i < this.PageCount; ++i)
			{
				using (PDFPage page = this.GetPage(i))
				{
					page.FlattenSignatures();
				}
			}
		}

		/// <summary>
		/// Collects comments from every page in page order, asking a page for its comments only
		/// when it has annotations.
		/// </summary>
		public List<PDFPage.PageComment> GetComments()
		{
			List<PDFPage.PageComment> resultComments = new List<PDFPage.PageComment>();
			for (int i = 0; i < PageCount && i < PageCount; ++i)
			{
				PDFPage page = GetPage(i);
				if (page.DatalogicsPage.NumAnnotations > 0)
				{
					List<PDFPage.PageComment> pageComments = page.GetComments();
					resultComments.AddRange(pageComments);
				}
			}
			return resultComments;
		}

		/// <summary>
		/// Applies the color conversion parameters to the document's pages in a single library
		/// call.
		/// </summary>
		public void PerformColorConversion(ColorConvertParams colorConvertParams)
		{
			try
			{
				_doc.ColorConvertPages(colorConvertParams);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		#region Bookmarks

		/// <summary>
		/// Wraps the library's bookmark root, the parent used when no other bookmark is given.
		/// </summary>
		public PdfBookmark GetRootBookmark()
		{
			try
			{
				return new PdfBookmark(_doc.BookmarkRoot);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// The argument order here (text, page) differs from the three-parameter overload (parent,
		/// page, text).
		/// </summary>
		public PdfBookmark AddBookmark(string text, int page)
		{
			return AddBookmark(GetRootBookmark(), page, text);
		}

		/// <summary>
		/// Creates the child bookmark first. A go-to action is attached only when page is zero or
		/// more, so a negative page, such as the -1 from AddBookmarkSet(string, ...), gives a
		/// label-only bookmark. The destination rectangle keeps only the top of the page's media
		/// box for an XYZ view at that edge.
		/// </summary>
		public PdfBookmark AddBookmark(PdfBookmark parent, int page, string text)
		{
			try
			{
				Bookmark bookmark = parent.Bookmark.CreateNewChild(text);
				if (page >= 0)
				{
					Page pageInfo = _doc.GetPage(page);
					Rect rect = new Rect();
					rect.Left = 0;
					rect.Top = pageInfo.MediaBox.Top;
					rect.Right = 0;
					rect.Bottom = 0;
					GoToAction action = new GoToAction(new ViewDestination(_doc, page, "XYZ", rect, 0));
					bookmark.Action = action;
				}
				return new PdfBookmark(bookmark);
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Walks the set recursively: each item becomes a child of parent, and its Children, when
		/// present, go under that new bookmark, so the tree shape is kept. A null parent means the
		/// root.
		/// </summary>
		public void AddBookmarkSet(PdfBookmark parent, PdfBookmarkSet bookmarkSet)
		{
			if (parent == null)
			{
				parent = GetRootBookmark();
			}
			foreach (PdfBookmarkItem item in bookmarkSet)
			{
				PdfBookmark bookmark = AddBookmark(parent, item.Page, item.Name);
				if (item.Children != null)
				{
					AddBookmarkSet(bookmark, item.Children);
				}
			}
		}

		/// <summary>
		/// Creates a label-only top-level bookmark named parentName (page -1) and nests the whole
		/// set under it.
		/// </summary>
		public void AddBookmarkSet(string parentName, PdfBookmarkSet bookmarkSet)
		{
			PdfBookmark parentBookmark = AddBookmark(parentName, -1);
			AddBookmarkSet(parentBookmark, bookmarkSet);
		}

		#endregion

		/// <summary>
		/// Adds each comment's text as a hidden square annotation on its page. Text identical to
		/// any existing annotation's contents on that page is skipped, including annotations added
		/// earlier in this call. The page is reloaded only when PageNumber changes, so grouping
		/// comments by page avoids reloading. Each page is updated and disposed when left and after
		/// the loop. The annotation rectangle has zero width and height at the media box's
		/// lower-left corner.
		/// </summary>
		public void AddCommentSet(PDFCommentSet comments)
		{
			try
			{
				PDFPage page = null;
				int pageNum = -1;
				Rect bounds = null;

				foreach (PDFComment comment in comments)
				{

					if (comment.PageNumber != pageNum)
					{
						// Update content of previous page
						if (page != null)
						{
							page.DatalogicsPage.UpdateContent();
							page.DatalogicsPage.Dispose();
						}

						// Get new page
						pageNum = comment.PageNumber;
						page = GetPage(pageNum);
						bounds = new Rect(page.DatalogicsPage.MediaBox.LLx, page.DatalogicsPage.MediaBox.LLy, page.DatalogicsPage.MediaBox.LLx, page.DatalogicsPage.MediaBox.LLy);
					}

					// Check for current comments with a similar comment
					bool commentExists = false;
					// string.Compare uses default culture-sensitive rules, and a result of 0
					// counts as a duplicate.
					for (int i = 0; i < page.DatalogicsPage.NumAnnotations; ++i)
					{
						using (Annotation existingAnnot = page.DatalogicsPage.GetAnnotation(i))
						{
							if (existingAnnot != null && existingAnnot.Contents != null)
							{
								if (string.Compare(existingAnnot.Contents, comment.Text) == 0)
								{
									commentExists = true;
									break;
								}
							}
						}
					}

					// Add comment if it doesn't already exist
					if (commentExists == false)
					{
						using (SquareAnnotation square = new SquareAnnotation(page.DatalogicsPage, bounds))
						{
							// NoView keeps the annotation from being displayed, while its Contents
							// still carry the comment text.
							square.Flags = AnnotationFlags.NoView;
							square.Contents = comment.Text;
						}
					}
				}

				// Update content of current page (last page)
				if (page != null)
				{
					page.DatalogicsPage.UpdateContent();
					page.DatalogicsPage.Dispose();
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Unpacks the markup information, converting Page with Convert.ToInt32, and hands it to
		/// the private stamping method.
		/// </summary>
		public void ApplyStampToPage(MarkupRenderingInformation markupInfo)
		{
			applyStampToPage(Convert.ToInt32(markupInfo.Page), markupInfo.Stream, markupInfo.MarkupLeft, markupInfo.MarkupTop,
				markupInfo.MarkupWidth, markupInfo.MarkupHeight, markupInfo.DPI, markupInfo.Transparent);
		}

		/// <summary>
		/// Builds a soft mask for a transparent stamp. Pure white pixels become black and all
		/// others white, so under a soft mask the white areas of the stamp become see-through. The
		/// inverted bitmap is written to a temporary BMP, converted to grayscale and saved as TIFF,
		/// and the library Image is read from that TIFF stream. Returns null when transparent is
		/// false, leaving the stamp opaque.
		/// </summary>
		private static Image createTransparentMaskImageIfNecessary(Stream imageStream, bool transparent)
		{
			try
			{
				if (transparent)
				{
					using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imageStream))
					{
						for (int i = 0; i < bitmap.Height; i++)
						{
							for (int j = 0; j < bitmap.Width; j++)
							{
								// The ARGB comparison is exact, so near-white pixels, or white
								// with partial alpha, stay opaque.
								if (bitmap.GetPixel(j, i).ToArgb() == System.Drawing.Color.White.ToArgb())
									bitmap.SetPixel(j, i, System.Drawing.Color.Black);
								else
									bitmap.SetPixel(j, i, System.Drawing.Color.White);
							}
						}

						using (System.IO.FileStream fs = new System.IO.FileStream(Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.bmp), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose))
						{
							bitmap.Save(fs, ImageFormat.Bmp);
							fs.Position = 0;
							// The bitmap is released as soon as its pixels are in the temporary
							// file.
							bitmap.Dispose();
							// Convert mask image into greyscale, regardless of image type
							// This needs to be done since Datalogics faults for any other file type
							using (Meldanix.Drawing.IImage drawingImage = Meldanix.Drawing.Image.FromStream(fs))
							{
								drawingImage.ColorGray();
								Meldanix.Drawing.ImageSaveProps saveProps = new Meldanix.Drawing.ImageSaveProps()
								{
									FileName = Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.tif),
									FileType = Meldanix.Drawing.ImageFileType.TIFF
								};
								using (FileStream resultStream = drawingImage.SaveToFileStream(saveProps))
								{
									return new Image(resultStream);
								}
							}
						}
					}
				}
				else
				{
					return null;
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Places a raster stamp onto a page. The stamp is given in renderer pixels at stampDPI
		/// with a top-left origin; the page uses PDF points with a bottom-left origin and may be
		/// rotated. The image is re-encoded as BMP into one delete-on-close temporary file, which
		/// feeds both the optional mask and the stamp, and the position is reset to 0 before each
		/// read. The mask is disposed in finally whether or not placement succeeds.
		/// </summary>
		private void applyStampToPage(int pageNumber, System.IO.Stream stampImage, double stampLeft, double stampTop, double stampWidth, double stampHeight, double stampDPI, bool transparent)
		{
			try
			{
				// Read image
				using (System.Drawing.Image img = System.Drawing.Image.FromStream(stampImage))
				using (System.IO.FileStream fs = new System.IO.FileStream(Common.TempFileStorage.GetFullTempFileName(Common.Core.ExtensionString.bmp), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read, 4096, System.IO.FileOptions.DeleteOnClose))
				{
					img.Save(fs, ImageFormat.Bmp);
					fs.Position = 0;
					img.Dispose();

					// Create transparency mask if necessary
					Datalogics.PDFL.Image mask = createTransparentMaskImageIfNecessary(fs, transparent);
					fs.Position = 0;

					try
					{
						using (Datalogics.PDFL.Image image = new Datalogics.PDFL.Image(fs))
						{
							fs.Dispose();

							// Load page
							using (Datalogics.PDFL.Page page = _doc.GetPage(pageNumber))
							{
								// Convert dpi to pdf's native dpi of 72
								double dpiModifier = (1.0 / stampDPI) * 72.0;

								// Convert input dpi
								double convertedStampLeft = stampLeft * dpiModifier;
								double convertedStampTop = stampTop * dpiModifier;
								double convertedStampWidth = stampWidth * dpiModifier;
								double convertedStampHeight = stampHeight * dpiModifier;

								double pdfStampLeft = 0, pdfStampTop = 0, angle = 0;
								// Each rotation measures from a different CropBox corner. For an
								// unrotated crop box 792 points high starting at 0, a stamp at
								// converted top 100 with height 50 gets a PDF y of 792 - 100 - 50
								// = 642. A rotation not matched below leaves position and angle at
								// 0.
								if (page.Rotation == Datalogics.PDFL.PageRotation.TopLeft)
								{
									pdfStampLeft = page.CropBox.Left + convertedStampLeft;                // PDF X is Renderer page's left
									pdfStampTop = page.CropBox.Top - convertedStampTop - convertedStampHeight;     // PDF Y is page's top minus Renderer page's top minus the height of the stamp (PDF Y is bottom left while Renderer Y is top left)
									angle = 0;
								}
								else if (page.Rotation == Datalogics.PDFL.PageRotation.Clockwise)
								{
									pdfStampLeft = page.CropBox.Left + convertedStampTop + convertedStampHeight;     // PDF X is left plus Rendered Y plus Rendered image height
									pdfStampTop = page.CropBox.Bottom + convertedStampLeft;            // PDF Y is bottom plus Rendered X (PDF Y is bottom left while Renderer Y is top left)
									angle = 90;
								}
								else if (page.Rotation == Datalogics.PDFL.PageRotation.UpsideDown)
								{
									pdfStampLeft = page.CropBox.Right - convertedStampLeft;            // PDF X is right minus the rendered image X
									pdfStampTop = page.CropBox.Bottom + convertedStampTop + convertedStampHeight; // PDF Y is bottom plus the rendered image Y plus the rendered image height
									angle = 180;
								}
								else if (page.Rotation == Datalogics.PDFL.PageRotation.Counterclockwise)
								{
									pdfStampLeft = page.CropBox.Right - convertedStampTop - convertedStampHeight; // PDF X is right minus the rendered image Y minus the rendered image height
									pdfStampTop = page.CropBox.Top - convertedStampLeft;              // PDF Y is top minus the rendered image X
									angle = 270;
								}

								// Calculate scale factor of image
								double scaleFactorX = convertedStampWidth / image.Width;
								double scaleFactorY = convertedStampHeight / image.Height;                             

								// Move image to correct location
								image.Translate(pdfStampLeft, pdfStampTop);
								image.Scale(scaleFactorX, scaleFactorY);
								image.Rotate(angle);

								// Assign transparency mask if necessary, using SoftMask
								if (mask != null)
									image.SoftMask = mask;

								page.Content.AddElement(image);
								page.UpdateContent();
							}
						}
					}
					finally
					{
						// Dispose of mask if it was created
						if (mask != null)
						{
							mask.Dispose();
						}
					}
				}
			}
			catch (LibraryException x)
			{
				ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(x));
				throw;
			}
		}

		/// <summary>
		/// Returns the first GDI+ encoder whose MIME type matches case-insensitively, such as
		/// image/png, or null when none matches.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			foreach (ImageCodecInfo encoder in encoders)
			{
				if (encoder.MimeType.Equals(mimeType, StringComparison.OrdinalIgnoreCase))
				{
					return encoder;
				}
			}
			return null;
		}

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the library document first and then the stream, which is the temporary copy
		/// when one was made. Only the first call does any work. With disposing false nothing is
		/// released, but the object is still marked as disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					if (_doc != null)
					{
						_doc.Dispose();
						_doc = null;
					}
					if (_stream != null)
					{
						_stream.Dispose();
						_stream = null;
					}
				}
			}
			_isDisposed = true;
		}

		#endregion

	}
}
