/*
 * Builds one PDF packet from the ordered entries in DocumentPacketProperties.PageCollection and
 * hands out copies of it for preview or storage. GeneratePacket must run first. It opens a
 * delete-on-close temp stream, converts each supported rendition to PDF through
 * DocumentDataProvider, appends rendered note pages when they are enabled, and concatenates
 * everything with Aspose into an intermediate stream. Page offsets per document, the
 * table-of-contents position and bookmarks are gathered into PDFPacketProperties, and the PDF
 * service turns the intermediate stream into the final packet held in _stream. GetPreview and
 * StorePacket copy _stream without consuming it, and Dispose releases it.
 */
using Aspose.Pdf.Annotations;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Drawing;
using Meldanix.PDF;
using Meldanix.Rendering;
using Meldanix.Rendering.Common;
using Meldanix.StateStore;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PacketStorageType = Meldanix.Core.DocumentPacketStorageType;

namespace Meldanix.Core
{
	public class DocumentPacket : IDisposable
	{
		private DocumentPacketProperties _props;
		private Session _session;
		/// <summary>
		/// Holds the empty temp stream from initialize until generatePDFPacket swaps in the
		/// finished packet; generateStream reads it and Dispose releases it.
		/// </summary>
		private Stream _stream;
		private bool _isDisposed;
		private readonly CancellationToken _cancellationToken;
		private readonly IProgress<double> _progressReporter;

		/// <summary>
		/// Only stores its arguments; nothing is generated until GeneratePacket. The progress
		/// reporter may be null, in which case no progress is reported.
		/// </summary>
		public DocumentPacket(Session Session, DocumentPacketProperties Properties, CancellationToken cancellationToken, IProgress<double> progressReporter = null)
		{
			_props = Properties;
			_session = Session;
			_stream = null;
			_cancellationToken = cancellationToken;
			_progressReporter = progressReporter;
		}

		/// <summary>
		/// Must be called before GetPreview or StorePacket, which throw while _stream is null.
		/// Calling it again discards the previous packet in initialize and rebuilds from _props;
		/// exceptions, including cancellation, propagate unchanged.
		/// </summary>
		public void GeneratePacket()
		{
			try
			{
				initialize();
				generatePDFPacket();
			}
			catch (Exception)
			{
				throw;
			}

		}


		/// <summary>
		/// Stores a copy of the packet as a new document through StorageProvider, so _stream stays
		/// usable for further previews or stores.
		/// </summary>
		public Document StorePacket(DocumentStorageProperties storageProps)
		{
			Stream stream = generateStream();
			string tempFileExtension = (_props.StorageType == PacketStorageType.PDF) ? ExtensionString.pdf : ExtensionString.tif;
			using (PageData pageData = PageData.CreatePageDataOnStream(stream, tempFileExtension))
			{
				StorageProvider storProvider = new StorageProvider(_session);
				return storProvider.StoreNewDocument(pageData, storageProps);
			}
		}

		/// <summary>
		/// Each call returns a fresh delete-on-close copy that the caller must dispose; the packet
		/// itself is untouched.
		/// </summary>
		public Stream GetPreview()
		{
			return generateStream();
		}

		/// <summary>
		/// A listed display type is enough, except for the OLE and Outlook display types, where the
		/// file type must also be one of those listed. For example, an OleServer rendition of any
		/// other file type returns false, and checkIsFileTypeSupported then aborts the whole
		/// packet.
		/// </summary>
		public static bool IsTypeSupported(FileType type)
		{

			switch (type.DisplayType)
			{
				case DisplayType.Text:
				case DisplayType.Image:
				case DisplayType.HPPcl:
				case DisplayType.Pdf:
				case DisplayType.HTML:
				case DisplayType.PclFilter:
				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.DynamicDocument:
				case DisplayType.AFP:
				case DisplayType.PclDictionary:
				case DisplayType.DJDE:
				case DisplayType.PclFullSize:
				case DisplayType.PclSelfContain:
				case DisplayType.PclOld:
				case DisplayType.HTMLUnicode:
				case DisplayType.HPPcl2:
				case DisplayType.UnityForm_html:
				case DisplayType.EML:
					return true;

				case DisplayType.OleServer:
				case DisplayType.OleActivePage:
				case DisplayType.Outlook:
					switch (type.FileTypeID)
					{
						case FileTypes.MsWord:
						case FileTypes.MsExcel:
						case FileTypes.MsPowerPoint:
						case FileTypes.Rtf:
						case FileTypes.Pdf:
						case FileTypes.MsOutlook:
						case FileTypes.EML:
							return true;
						default:
							return false;
					}

				default:
					return false;
			}
		}

		/// <summary>
		/// Disposing the previous stream first means a regenerated packet does not keep the old
		/// temp file open; DeleteOnClose removes each temp file as soon as its stream is disposed.
		/// </summary>
		private void initialize()
		{
			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}
			string tempFileName = TempFileStorage.GetFullTempFileName(ExtensionString.pdf);

			_stream = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
		}

		private void generatePDFPacket()
		{
			// Stays null unless a table-of-contents entry is met while IncludeTableOfContents is
			// on; it records that entry's position in PageCollection.
			TableOfContentsRecord tocRecord = null;

			List<DocumentDataContainer> presentedData = new List<DocumentDataContainer>();
			for (int i = 0; i < _props.PageCollection.Count; i++)
			{
				_cancellationToken.ThrowIfCancellationRequested();

				// Table-of-contents entries carry no content: they are only remembered and left
				// out of presentedData, so later indices in presentedData run one behind
				// PageCollection for each skipped marker.
				if (_props.PageCollection[i].IsTableOfContentsRecord)
				{
					tocRecord = getTOCRecord(tocRecord, i);
					continue;
				}
				// Unsupported types throw here, before any document is converted, since conversion
				// happens later in createPages.
				checkIsFileTypeSupported(_props.PageCollection[i].Rendition);
				DocumentDataContainer d = new DocumentDataContainer(_props.PageCollection[i].Rendition, getProperties(_props.PageCollection[i].Pages));
				presentedData.Add(d);
			}

			PDFPacketProperties pdfProps = new PDFPacketProperties();
			// Filled by createPages with one entry per document, keyed by the page it starts on.
			pdfProps.DocIndexPageCounts = new Dictionary<int, int>();

			using (Stream pageStream = createPages(presentedData, tocRecord, pdfProps))
			{
				pdfProps.IncludeTableOfContents = _props.IncludeTableOfContents;
				pdfProps.TOCWidth = _props.TableOfContentsWidth;
				pdfProps.TOCHeight = _props.TableOfContentsHeight;
				pdfProps.HeaderAndFooterText = _props.HeaderAndFooterList;

				
				if (tocRecord != null)
				{
					// A marker that is the last entry has no following document, so updateTOCIndex
					// never sets its PDFIndex, and this flag tells the PDF service to use the last
					// page instead. Example: for [A, TOC, B] with A having 3 pages, PacketIndex is
					// 1, B is presented index 1, and TOCStartPage becomes 3.
					if (tocRecord.PacketIndex + 1 == _props.PageCollection.Count)
					{
						pdfProps.UseLastPageAsTOCStartPage = true;
					}
					pdfProps.TOCStartPage = tocRecord.PDFIndex;
				}
				_cancellationToken.ThrowIfCancellationRequested();

				// This replaces the temp stream opened in initialize and disposes it, which deletes its temp file.
				Stream packetStream = RenderEngine.PDFService().GeneratePDFPacket(pageStream, pdfProps);
				_stream?.Dispose();
				_stream = packetStream;
			}
		}

		/// <summary>
		/// Returns an empty list when note pages are off; otherwise returns one single-page Aspose
		/// document per note image rendered for the rendition.
		/// </summary>
		private List<Aspose.Pdf.Document> getNotePages(Rendition rend, PageRangeSet pageRange)
		{
			List<Aspose.Pdf.Document> result = new List<Aspose.Pdf.Document>();

			if (_props.IncludeNotePages)
			{
				List<IImage> images = NoteDrawer.RenderNoteTextAsSeparateImage(_session, rend, getPageRange(rend, pageRange), null);

				ImageSaveProps props = new ImageSaveProps
				{
					FileType = ImageFileType.TIFF_MONO,
					JPEGTIFFSystemSetting = false
				};

				foreach (IImage image in images)
				{
					Aspose.Pdf.Document doc = new Aspose.Pdf.Document();
					// Disposes each rendered image once it has been written to its temp file.
					using (image)
					{
						using (TempFileStorage.TempFile tempFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(ExtensionString.png, false))
						{
							props.FileName = tempFile.FilePath;
							image.SaveToFile(props);

							Aspose.Pdf.Page page = doc.Pages.Add();
							Aspose.Pdf.Image pdfImage = new Aspose.Pdf.Image
							{
								File = tempFile.FilePath
							};
							page.Paragraphs.Add(pdfImage);

							// The save runs while the image temp file named in pdfImage.File still
							// exists, because the outer using disposes that temp file afterwards.
							using (TempFileStorage.TempFile pdfTempFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(ExtensionString.pdf, false))
							{
								doc.Save(pdfTempFile.FilePath);
							}
						}
					}

					// The caller owns and disposes the returned documents; createPages does so in
					// its finally block.
					result.Add(doc);
				}
			}

			return result;
		}

		/// <summary>
		/// Converts each container's rendition to PDF and concatenates them, with note pages after
		/// each document, into a delete-on-close temp stream. It fills packetProps with start
		/// pages, page counts and bookmarks. The caller owns the returned stream; on any exception
		/// the stream is disposed and the exception rethrown.
		/// </summary>
		private Stream createPages(List<DocumentDataContainer> documents, TableOfContentsRecord tocRecord, PDFPacketProperties packetProps)
		{
			DocumentDataProvider streamProvider = new DocumentDataProvider(_session);


			List<Aspose.Pdf.Document> allDocs = null;
			List<int> indexMapping = null;
			bool encounteredError = false;
			Stream stream = null;

			try
			{
				allDocs = new List<Aspose.Pdf.Document>();
				indexMapping = new List<int>();

				int pageCount = 0;
                
                for (int idx = 0; idx < documents.Count; idx++)
				{
					var document = documents[idx];
					// The zero-based page on which this document starts in the merged PDF, e.g. 0
					// for the first and 4 for the second if the first has 3 pages plus 1 note
					// page.
					var currentIndex = pageCount;
					_cancellationToken.ThrowIfCancellationRequested();

					// Must run before pageCount advances, so the table of contents starts at the
					// first page of the document that follows the marker.
					updateTOCIndex(tocRecord, idx, currentIndex);

					indexMapping.Add(currentIndex);

					Rendition rendition = document.Rendition;
					Aspose.Pdf.Document doc = null;
					try
					{
						document.PageData = streamProvider.GetDocument(rendition, ContentType.PDF, 
							document.Properties);
						doc = new Aspose.Pdf.Document(document.PageData.Stream);
					}
					catch (Exception ex)
					{
						// Wraps any retrieval or load failure with the document's name and ID,
						// keeping the original as the inner exception.
						throw new ApplicationException($"An error occurred while converting a document to .pdf. The file may be corrupt or of an unsupported file type.\n\nDocument: {rendition.Document.NameLocalized}\n" +
							$"Docment ID: {rendition.Document.ID}", ex);
					}

					// Keys are start offsets and must be unique; Add throws if two documents start
					// on the same page, which can happen only when one yields zero pages and no
					// notes.
					packetProps.DocIndexPageCounts.Add(currentIndex, doc.Pages.Count);
					pageCount += doc.Pages.Count;
					allDocs.Add(doc);

					if (_props.IncludeNotePages)
					{
						List<Aspose.Pdf.Document> notes = getNotePages(rendition, document.Properties.PageRanges);
						if (notes.Any())
						{
							allDocs.AddRange(notes);
							int notePageCount = notes.Select(d => d.Pages.Count).Sum();
							// Note pages count toward their document, so its entry covers both,
							// e.g. 3 + 1 = 4.
							packetProps.DocIndexPageCounts[currentIndex] += notePageCount;
							pageCount += notePageCount;
						}
					}

					// Reports the percentage of documents converted, e.g. 50 after the 2nd of 4.
					_progressReporter?.Report(((double)(idx + 1) / documents.Count) * 100);
				}

				_cancellationToken.ThrowIfCancellationRequested();

				stream = new FileStream(CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(ExtensionString.pdf, false).FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
				using (Aspose.Pdf.Document newDoc = new Aspose.Pdf.Document())
				{
					// KeepFieldsUnique keeps same-named form fields from different documents
					// apart. Source outlines are dropped; the packet's bookmarks come from
					// packetProps.Bookmarks instead.
					Aspose.Pdf.Facades.PdfFileEditor editor = new Aspose.Pdf.Facades.PdfFileEditor
					{
						KeepFieldsUnique = true,
						CopyOutlines = false,
						MergeDuplicateOutlines = false
					};

					editor.Concatenate(allDocs.ToArray(), newDoc);

					// Removes any open action from the merged document before it is saved.
					newDoc.OpenAction = null;

					newDoc.Save(stream);
				}

				// Bookmarks are built when there is no table of contents or when a marker was
				// found; with the table of contents on but no marker, none are added. Each
				// bookmark maps a document's start page to its localized name.
				if (_props.IncludeTableOfContents == false || tocRecord != null)
				{
					packetProps.AddBookmarks = true;
					packetProps.Bookmarks = new Dictionary<int, string>();
					for (int idx = 0; idx < indexMapping.Count; idx++)
					{
						_cancellationToken.ThrowIfCancellationRequested();
						packetProps.Bookmarks.Add(indexMapping[idx], documents[idx].Rendition.Document.NameLocalized);
					}
				}
			}
			catch (Exception)
			{
				encounteredError = true;
				throw;
			}
			finally
			{
				// Runs on success too: the source page data and Aspose documents are no longer
				// needed once the merged PDF is saved to stream.
				if (documents != null)
					documents.ForEach(d => d?.PageData?.Dispose());

				if (allDocs != null)
					allDocs.ForEach(d => d?.Dispose());

				if (encounteredError && stream != null)
				{
					stream.Dispose();
					stream = null;
				}
			}
			return stream;
		}

		private void updateTOCIndex(TableOfContentsRecord tocRecord, int index, int pageCount)
		{
			// Matches a presented-document index against the marker's PageCollection position,
			// which is why the marker's successor is the one matched.
			if (tocRecord != null && tocRecord.PacketIndex == index)
			{
				tocRecord.PDFIndex = pageCount;
			}
		}

		private GetDocumentProperties getProperties(PageRangeSet pages)
		{
			// HTML content is requested with the screen CSS media option.
			GetDocumentProperties gdp = new GetDocumentProperties()
			{
				PageRanges = pages,
				HtmlCssMediaOption = HtmlCssMediaOptions.screen
			};


			return gdp;
		}

		private void checkIsFileTypeSupported(Rendition rendition)
		{
			if (!IsTypeSupported(rendition.FileType))
			{
				throw new Exception(String.Format("File Type ID {0} is not supported by the Document Packet Generator.", rendition.FileTypeID));
			}
		}

		private TableOfContentsRecord getTOCRecord(TableOfContentsRecord tocRecord, int index)
		{
			// Creates a record only for the first marker met while the table of contents is
			// enabled.
			if (_props.IncludeTableOfContents && tocRecord == null)
			{
				return new TableOfContentsRecord(index);
			}
			return null;
		}

		private PageRangeSet getPageRange(Rendition rend, PageRangeSet prs)
		{
			// For these display types, notes are rendered for all pages regardless of the
			// requested range.
			switch (rend.DisplayType)
			{
				case DisplayType.OleServer:
				case DisplayType.OleActivePage:
				case DisplayType.HTML:
				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.XML:
				case DisplayType.HTMLUnicode:
					return PageRangeSet.AllPages();
				default:
					return prs;
			}
		}

		/// <summary>
		/// Rewinds _stream before copying, because saving or an earlier copy can leave it at its
		/// end, and rewinds the copy so the caller reads from the start. Only the PDF storage type
		/// returns the copy; any other type disposes it and throws.
		/// </summary>
		private Stream generateStream()
		{
			if (_stream == null || _stream == null)
			{
				throw new Exception("Document Packet cannot be rendered for preview. The packet has not been properly generated.");
			}

			string tempFileName = TempFileStorage.GetFullTempFileName(ExtensionString.pdf);
			FileStream dest = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);

			_stream.Seek(0, SeekOrigin.Begin);
			StreamUtils.CopyStreamToStream(_stream, dest);
			dest.Seek(0, SeekOrigin.Begin);

			switch (_props.StorageType)
			{
				case PacketStorageType.PDF:
					return dest;
				case PacketStorageType.TIFF:
					break;        
				default:
					break;
			}

			dest.Dispose();
			throw new Exception("Invalid Storage Type.");
		}

		/// <summary>
		/// Returns null when no header and footer list is set; otherwise returns one wrapped
		/// overlay per entry, anchored through textLocationToTextAnchor, which throws for locations
		/// it does not map.
		/// </summary>
		private TextOverlayList createTextOverlayList()
		{
			ItemTextOverlayList textOverlays = new ItemTextOverlayList();

			if (_props.HeaderAndFooterList == null)
			{
				return null;
			}

			foreach (PDFText txt in _props.HeaderAndFooterList)
			{
				TextOverlay tmp = new TextOverlay(txt.Text, textLocationToTextAnchor(txt.Location))
				{
					WrapText = true
				};
				textOverlays.Add(tmp);
			}
			return textOverlays;
		}

		private TextOverlay.TextAnchor textLocationToTextAnchor(TextLocation Location)
		{
			switch (Location)
			{
				case TextLocation.Center:
					return TextOverlay.TextAnchor.Center;
				case TextLocation.CenterVertical:
					return TextOverlay.TextAnchor.CenterVertical;
				case TextLocation.CenterHorizontal:
					return TextOverlay.TextAnchor.CenterHorizontal;
				case TextLocation.BottomLeft:
					return TextOverlay.TextAnchor.BottomLeft;
				case TextLocation.TopLeft:
					return TextOverlay.TextAnchor.TopLeft;
				case TextLocation.TopRight:
					return TextOverlay.TextAnchor.TopRight;
				default:
					throw new Exception("Invalid TextLocation");
			}
		}

		/// <summary>
		/// Document and File watermarks are image watermarks read from a stream; only the Text type
		/// gets text. The other settings are fixed, and the range covers every page, e.g. a
		/// PageCount of 10 gives StartPage 0 and EndPage 9.
		/// </summary>
		private WatermarkAttributes watermarkPropertiesToWatermarkAttributes(PacketWatermarkProperties Properties, int PageCount)
		{
			WatermarkAttributes attr = new WatermarkAttributes();
			attr.IsImageWatermark = (Properties.WatermarkType == WatermarkType.Document || Properties.WatermarkType == WatermarkType.File) ? true : false;

			attr.Text = (Properties.WatermarkType == WatermarkType.Text) ? Properties.WatermarkText : string.Empty;


			if (Properties.WatermarkType == WatermarkType.Document)
			{
				DocumentDataProvider docProvider = new DocumentDataProvider(_session);
				// A Document watermark uses the PDF of the default rendition of that document's
				// latest revision.
				Document wmDoc = Document.FromID(_session, Properties.DocumentID);

				if (docProvider != null)
				{
					PageData image = docProvider.GetDocument(wmDoc.DefaultRenditionOfLatestRevision, ContentType.PDF);
					attr.WatermarkStream = image.Stream;
				}
			}
			else if (Properties.WatermarkType == WatermarkType.File)
			{
				attr.WatermarkStream = File.Open(Properties.FilePath, FileMode.Open);
			}



			attr.Pages = WatermarkAttributes.PageRangeOptions.CurrentPage;
			attr.HorizontalAlignment = WatermarkAttributes.AlignHorizontalOptions.Center;
			attr.VerticalAlignment = WatermarkAttributes.AlignVerticalOptions.Middle;
			attr.ShowOnPrint = true;
			attr.ShowOnScreen = true;
			attr.PlaceOnTop = true;
			attr.CurrentPageNumberReplacementText = "%PN";
			attr.DocumentPageCountReplacementText = "&T";
			attr.TotalPageCountReplacementText = "%PT";
			attr.FontName = "Arial";
			attr.Opacity = .3f;
			attr.TextColorRed = 0;
			attr.TextColorBlue = 0;
			attr.TextColorGreen = 0;
			attr.FontSize = 100;
			attr.Rotation = 45;
			attr.Scale = 1;
			attr.StartPage = 0;
			attr.EndPage = PageCount - 1;

			return attr;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releasing _stream deletes its temp file through DeleteOnClose. Errors from disposal are
		/// ignored, and the flag makes repeat calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					try
					{
						if (_stream != null)
						{
							_stream.Dispose();
							_stream = null;
						}
					}
					catch { }
					_isDisposed = true;
				}
			}
		}

		/// <summary>
		/// Tracks one table-of-contents marker. PacketIndex is its position in PageCollection, and
		/// PDFIndex is the zero-based page of the merged PDF where the table of contents starts,
		/// left at 0 when no document follows the marker.
		/// </summary>
		public class TableOfContentsRecord
		{
			public int PacketIndex { get; set; }

			public int PDFIndex { get; set; }

			public TableOfContentsRecord(int packetIndex)
			{
				PacketIndex = packetIndex;
			}
		}
	}
}
