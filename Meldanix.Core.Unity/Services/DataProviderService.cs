/*
 * Exposes document retrieval operations for the Unity provider: text search, cross reference and
 * icon lookup, plus whole-document and per-page retrieval in image, PDF, text, native or
 * provider-chosen form. Each retrieval handler copies request parameters into a
 * GetDocumentProperties or GetPageProperties object and then hands off to getDocument or getPages,
 * or, for GetPage, does the same work inline. These resolve the rendition through getRendition
 * from DocumentID, RevisionID and FileTypeID, and call DocumentDataProvider. They register each
 * resulting stream in the StreamService pool as a secured StreamedFile, write the output
 * parameters and save an audit entry. Requests for native content first pass
 * verifyIfRawImagesAreAllowed. The only state the handlers share is the Session and the request
 * and response objects inherited from ServiceClassBase.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Workflow;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Registers the class as the DataProvider service of UnityProvider; each private method tagged
	/// ServiceMethod becomes an operation, and its ServiceParameter attributes declare which inputs
	/// are required and which outputs it returns.
	/// </summary>
	[ServiceClass(typeof(UnityProvider), "DataProvider")]
	internal class DataProviderService : ServiceClassBase
	{
		#region Methods

		/// <summary>
		/// ImageGetDocument returns the whole rendition as a single image stream; ContentType only
		/// picks the rendering strategy, and any value other than tiffg4 or tifflossless, including
		/// none, keeps the default strategy.
		/// </summary>
		[ServiceMethod("ImageGetDocument"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("ContentType", false), ServiceParameter("DotsPerInch", false), ServiceParameter("Overlay", false), ServiceParameter("OverlayAllPages", false),
		 ServiceParameter("RenderNoteAnnotations", false), ServiceParameter("RenderNoteText", false),
		 ServiceParameter("PageRange", false),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void imageGetDocument()
		{
			ServiceUtility.RequireSession(this.Session);
			GetDocumentProperties docProps = new GetDocumentProperties();

			//get doc settings
			switch (this.GetRequestProperty("ContentType", string.Empty).ToLower())
			{
				case "tiffg4":
					docProps.RenderingStrategy = ImageRenderingStrategy.Group4Image;
					break;
				case "tifflossless":
					docProps.RenderingStrategy = ImageRenderingStrategy.TreeLosslessDynamic;
					break;
			}

			// The checked cast makes a DotsPerInch above int.MaxValue throw OverflowException
			// instead of wrapping; an absent value gives 0.
			docProps.DotsPerInch = checked((int) this.GetRequestProperty("DotsPerInch", 0L));

			// Overlay can only switch overlays on; false leaves OverlaySettings at its default
			// rather than forcing it off.
			if (this.GetRequestProperty("Overlay", false))
			{
				docProps.OverlaySettings = OverlaySetting.Enabled;
			}

			docProps.OverlayAllPages = this.GetRequestProperty("OverlayAllPages", false);
			docProps.RenderNoteAnnotations = this.GetRequestProperty("RenderNoteAnnotations", false);
			docProps.RenderNoteText = this.GetRequestProperty("RenderNoteText", false);

			// PageRange is parsed as one-based; when it is absent or empty, PageRanges keeps its
			// default.
			string pageRangeString = this.GetRequestProperty("PageRange", string.Empty);
			if (!string.IsNullOrEmpty(pageRangeString))
			{
				docProps.PageRanges = PageRangeSet.FromOneBasedString(pageRangeString);
			}

			//get doc as image
			getDocument(ContentType.Image, docProps);
		}

		/// <summary>
		/// PDFGetDocument builds the same overlay, note and page range settings as the image
		/// operation, plus a compression quality, and asks for PDF content.
		/// </summary>
		[ServiceMethod("PDFGetDocument"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("Overlay", false), ServiceParameter("OverlayAllPages", false), ServiceParameter("RenderNoteAnnotations", false),
		 ServiceParameter("RenderNoteText", false), ServiceParameter("PageRange", false), ServiceParameter("CompressionQuality", false),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void pdfGetDocument()
		{
			ServiceUtility.RequireSession(this.Session);
			GetDocumentProperties docProps = new GetDocumentProperties();

			//get doc settings
			if (this.GetRequestProperty("Overlay", false))
			{
				docProps.OverlaySettings = OverlaySetting.Enabled;
			}

			docProps.OverlayAllPages = this.GetRequestProperty("OverlayAllPages", false);
			docProps.RenderNoteAnnotations = this.GetRequestProperty("RenderNoteAnnotations", false);
			docProps.RenderNoteText = this.GetRequestProperty("RenderNoteText", false);

			string pageRangeString = this.GetRequestProperty("PageRange", string.Empty);
			if (!string.IsNullOrEmpty(pageRangeString))
			{
				docProps.PageRanges = PageRangeSet.FromOneBasedString(pageRangeString);
			}

			//get doc as pdf
			if (this.SoaRequest.Parameters.Values.Contains("CompressionQuality"))
			{
				docProps.CompressionQuality = this.GetRequestProperty("CompressionQuality", 0L);
			}
			else if (ConfigurationManager.AppSettings["CompressionQuality"] != null)
			{
				docProps.CompressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings["CompressionQuality"]);
			}

			getDocument(ContentType.PDF, docProps);
		}

		/// <summary>
		/// TextGetDocument returns the rendition as one text stream.
		/// </summary>
		[ServiceMethod("TextGetDocument"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("PreserveFormFeeds", false),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void textGetDocument()
		{
			ServiceUtility.RequireSession(this.Session);

			GetDocumentProperties docProps = new GetDocumentProperties();
			docProps.PreserveFormFeeds = this.GetRequestProperty("PreserveFormFeeds", false);
			docProps.ConvertSpaceToTab = this.GetRequestProperty("ConvertSpaceToTab", false);
			// SpaceToTabCount is set only when supplied, so an absent value keeps the default
			// count instead of becoming 0.
			if (this.SoaRequest.Parameters.Values.Contains("SpaceToTabCount"))
			{
				docProps.SpaceToTabCount = this.GetRequestProperty("SpaceToTabCount", 0L);
			}

			getDocument(ContentType.Text, docProps);
		}

		/// <summary>
		/// NativeGetDocument passes empty properties; passing ContentType.Native makes getDocument
		/// run the native-format permission check.
		/// </summary>
		[ServiceMethod("NativeGetDocument"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("DisplayTypeID", false),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void nativeGetDocument()
		{
			ServiceUtility.RequireSession(this.Session);

			//get doc as native
			getDocument(ContentType.Native, new GetDocumentProperties());
		}

		/// <summary>
		/// DefaultGetDocument lets the provider choose the content type (ContentType.Any) with
		/// overlays on Auto; the session check happens inside getDocument.
		/// </summary>
		[ServiceMethod("DefaultGetDocument"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("DisplayTypeID", false),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void defaultGetDocument()
		{
			GetDocumentProperties docProps = new GetDocumentProperties();
			docProps.OverlaySettings = OverlaySetting.Auto;

			getDocument(ContentType.Any, docProps);
		}

		/// <summary>
		/// Every retrieval path uses this, so all of them read DocumentID, RevisionID and
		/// FileTypeID the same way; a missing ID defaults to 0.
		/// </summary>
		private Rendition getRendition()
		{
			Document doc = ServiceUtility.GetDocument(this.Session, this.GetRequestProperty("DocumentID", 0L));

			Revision rev;
			// The override is a disposable scope: only the revision lookup runs with the
			// UnityClient_Retrieve type-privilege check overridden, and the rendition indexer runs
			// after it has ended.
			using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.UnityClient_Retrieve))
			{
				rev = doc.Revisions.Find(this.GetRequestProperty("RevisionID", 0L));
			}
			return rev.Renditions[this.GetRequestProperty("FileTypeID", 0L)];
		}

		/// <summary>
		/// Shared tail of the GetDocument operations: resolve the rendition, check native
		/// permission when needed, fetch one PageData, pool its stream, return the handle and the
		/// extension, and then audit.
		/// </summary>
		private void getDocument(ContentType ct, GetDocumentProperties props)
		{
			ServiceUtility.RequireSession(this.Session);

			//get req params
			Rendition rend = getRendition();

			if (ct == ContentType.Native)
			{
				verifyIfRawImagesAreAllowed(rend);
			}

			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
			PageData pd = dataProvider.GetDocument(rend, ct, props);

			// A null PageData becomes an InvalidOperationException naming the file type, revision
			// and document, so no empty stream is returned.
			if (pd == null)
			{
				throw new InvalidOperationException(string.Format("Could not retrieve PageData for {0} Rendition of Revision {1} for Document with ID {2}",
					rend.FileType.Name, rend.RevisionID, rend.DocumentID));
			}

			// The response carries a StreamedFile handle registered in the StreamService pool, not
			// the bytes themselves.
			StreamedFile sf = new StreamedFile(StreamingType.Secured);
			StreamService.AddStreamedFileToPool(sf, pd.Stream);
			this.SoaResponse.AddParameter("StreamedFile", sf);
			this.SoaResponse.AddParameter("Extension", pd.GeneralProperties.Extension);

			// The audit entry is written only after the response parameters are set, so a
			// retrieval that threw earlier is not logged.
			this.logUnityDocumentRetrieved(rend.Document);
		}

		/// <summary>
		/// ImageGetPages maps ContentType as follows: jpeg gives Jpeg, tiffg4 and tifflossless give
		/// Image with that strategy, determinebybitdepth gives Image with BestFitPerPage, and
		/// anything else gives Image with the default strategy.
		/// </summary>
		[ServiceMethod("ImageGetPages"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("ContentType", false), ServiceParameter("DotsPerInch", false), ServiceParameter("Overlay", false), ServiceParameter("OverlayAllPages", false),
		 ServiceParameter("RenderNoteAnnotations", false), ServiceParameter("RenderNoteText", false),
		 ServiceParameter("PageRange", true),
		 ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Output), ServiceParameter("FileList", true, ServiceParameterDirection.Output)]
		private void imageGetPages()
		{
			ServiceUtility.RequireSession(this.Session);
			GetPageProperties props = new GetPageProperties();
			switch(this.GetRequestProperty("ContentType", string.Empty).ToLower())
			{
				case "jpeg":
					props.GeneralProperties.ContentType = ContentType.Jpeg;
					break;
				case "tiffg4":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.Group4Image;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				case "tifflossless":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.TreeLosslessDynamic;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				case "determinebybitdepth":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.BestFitPerPage;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				default:
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
			}

			props.ImageProperties.DotsPerInch = checked((int) this.GetRequestProperty("DotsPerInch", 0L));

			if (this.GetRequestProperty("Overlay", false))
			{
				props.OverlayProperties.OverlaySettings = OverlaySetting.Enabled;
			}

			props.OverlayProperties.OverlayAllPages = this.GetRequestProperty("OverlayAllPages", false);
			props.GeneralProperties.RenderNoteAnnotations = this.GetRequestProperty("RenderNoteAnnotations", false);
			props.GeneralProperties.RenderNoteText = this.GetRequestProperty("RenderNoteText", false);

			getPages(props);
		}

		/// <summary>
		/// PDFGetPages applies the same compression quality precedence as PDFGetDocument, but on
		/// PDFProperties inside the page properties.
		/// </summary>
		[ServiceMethod("PDFGetPages"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("Overlay", false), ServiceParameter("OverlayAllPages", false),
		 ServiceParameter("PageRange", true), ServiceParameter("CompressionQuality", false),
		 ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Output), ServiceParameter("FileList", true, ServiceParameterDirection.Output)]
		private void pdfGetPages()
		{
			ServiceUtility.RequireSession(this.Session);
			GetPageProperties props = new GetPageProperties();
			props.GeneralProperties.ContentType = ContentType.PDF;

			if (this.GetRequestProperty("Overlay", false))
			{
				props.OverlayProperties.OverlaySettings = OverlaySetting.Enabled;
			}

			props.OverlayProperties.OverlayAllPages = this.GetRequestProperty("OverlayAllPages", false);
			if (this.SoaRequest.Parameters.Values.Contains("CompressionQuality"))
			{
				props.GeneralProperties.PDFProperties.CompressionQuality = this.GetRequestProperty("CompressionQuality", 0L);
			}
			else if (ConfigurationManager.AppSettings["CompressionQuality"] != null)
			{
				props.GeneralProperties.PDFProperties.CompressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings["CompressionQuality"]);
			}

			getPages(props);
		}

		/// <summary>
		/// TextGetPages sets only the text content type and the form-feed preference.
		/// </summary>
		[ServiceMethod("TextGetPages"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("PageRange", true), ServiceParameter("PreserveFormFeeds", false),
		 ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Output), ServiceParameter("FileList", true, ServiceParameterDirection.Output)]
		private void textGetPages()
		{
			ServiceUtility.RequireSession(this.Session);

			GetPageProperties props = new GetPageProperties();
			props.GeneralProperties.ContentType = ContentType.Text;

			props.TextProperties.PreserveFormFeeds = this.GetRequestProperty("PreserveFormFeeds", false);

			getPages(props);
		}

		/// <summary>
		/// NativeGetPages asks for raw images where possible; getPages then checks
		/// AllowNativeFormat because the content type is Native.
		/// </summary>
		[ServiceMethod("NativeGetPages"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("PageRange", true),
		 ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Output), ServiceParameter("FileList", true, ServiceParameterDirection.Output)]
		private void nativeGetPages()
		{
			ServiceUtility.RequireSession(this.Session);

			GetPageProperties props = new GetPageProperties();
			props.GeneralProperties.ContentType = ContentType.Native;
			props.ImageProperties.ReturnRawImageIfPossible = true;

			getPages(props);
		}

		[ServiceMethod("DefaultGetPages"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("PageRange", true),
		 ServiceParameter("StreamedFileList", true, ServiceParameterDirection.Output), ServiceParameter("FileList", true, ServiceParameterDirection.Output)]
		private void defaultGetPages()
		{
			// The content type and overlay settings come from the document's overlay configuration
			// rather than from request parameters.
			ServiceUtility.RequireSession(this.Session);
			GetPageProperties props = new GetPageProperties();
			updateTextContentTypeAndOverlayProperties(props);
			getPages(props);
		}

		/// <summary>
		/// Shared tail of the GetPages operations: it resolves the range, fetches every page and
		/// returns parallel lists of stream handles and File elements before auditing.
		/// </summary>
		private void getPages(GetPageProperties props)
		{
			Rendition rend = getRendition();

			verifyIfRawImagesAreAllowed(props, rend);

			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
			string pageRangeString = this.GetRequestProperty("PageRange", string.Empty);
			// An empty PageRange selects every page of the rendition; see getPageRangeSet.
			PageRangeSet pageRanges = this.getPageRangeSet(pageRangeString, rend);

			PageDataList pageDataList = dataProvider.GetPages(rend, pageRanges, props);

			// The two lists are filled in the same loop, so the nth File element's extension
			// describes the nth streamed file.
			StreamedFileList sfl = new StreamedFileList();
			ElementList el = new ElementList("File");
			foreach (PageData pd in pageDataList)
			{
				// Any null page entry aborts the whole response, quoting the requested range
				// string in the message.
				if (pd == null)
				{
					throw new InvalidOperationException(string.Format("Specified PageRange '{0}' is invalid.", pageRangeString));
				}

				StreamedFile sf = new StreamedFile(StreamingType.Secured);
				StreamService.AddStreamedFileToPool(sf, pd.Stream);
				sfl.Add(sf);

				PropertyBag properties = new PropertyBag();
				properties.Add("extension", pd.GeneralProperties.Extension);
				el.Add(new Element("File", properties));
			}

			this.SoaResponse.AddParameter("StreamedFileList", sfl);
			this.SoaResponse.AddParameter("FileList", el);

			this.logUnityDocumentRetrieved(rend.Document);
		}

		/// <summary>
		/// GetPage matches ContentType case-insensitively through ToLower; unrecognised or empty
		/// values fall to updateTextContentTypeAndOverlayProperties, which derives the type from
		/// the document's overlay.
		/// </summary>
		[ServiceMethod("GetPage"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true),
		 ServiceParameter("ContentType", true), ServiceParameter("Page", true),
		 ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void getPage()
		{
			ServiceUtility.RequireSession(this.Session);

			GetPageProperties props = new GetPageProperties();

			switch (this.GetRequestProperty("ContentType", string.Empty).ToLower())
			{
				case "image":
				case "tiff":
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				case "tiffg4":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.Group4Image;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				case "tifflossless":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.TreeLosslessDynamic;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				case "jpeg":
					props.GeneralProperties.ContentType = ContentType.Jpeg;
					break;
				case "pdf":
					props.GeneralProperties.ContentType = ContentType.PDF;
					break;
				case "text":
					props.GeneralProperties.ContentType = ContentType.Text;
					break;
				case "native":
					props.GeneralProperties.ContentType = ContentType.Native;
					props.ImageProperties.ReturnRawImageIfPossible = true;
					break;
				case "determinebybitdepth":
					props.ImageProperties.RenderingStrategy = ImageRenderingStrategy.BestFitPerPage;
					props.GeneralProperties.ContentType = ContentType.Image;
					break;
				default:
					this.updateTextContentTypeAndOverlayProperties(props);
					break;
			}

			Rendition rend = this.getRendition();

			this.verifyIfRawImagesAreAllowed(props, rend);

			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
			// Page is one-based in the request and the provider index is zero-based, so Page 1
			// becomes index 0; an absent Page defaults to 0 and gives index -1.
			long reqPage = this.GetRequestProperty("Page", 0L);
			//zero-based
			PageData pd = dataProvider.GetPage(rend, checked(reqPage - 1L), props);

			StreamedFile sf = new StreamedFile(StreamingType.Secured);
			StreamService.AddStreamedFileToPool(sf, pd.Stream);
			this.SoaResponse.AddParameter("StreamedFile", sf);
			this.SoaResponse.AddParameter("Extension", pd.GeneralProperties.Extension);

			//Log a new event in transactionXlog centralized auditing
			this.logUnityDocumentRetrieved(rend.Document);
		}

		/// <summary>
		/// Starts from ContentType.Any and looks up the document's overlay item. For image display
		/// types, a PrintOnImages or ViewOnImages flag switches the content type to Image and
		/// enables overlays. For other display types, PrintOnText or ViewOnText enables overlays
		/// but keeps Any. With no overlay item, the type stays Any and the overlay settings are
		/// left unchanged.
		/// </summary>
		private void updateTextContentTypeAndOverlayProperties(GetPageProperties props)
		{
			// if the new page param wasnt used, the endpoint was called directly from v6.  In these cases we need to allow text content type and text
			// overlays to be instantiated
			// Note: This will do a lookup of the overlay, and if none exists is quite fast. If an overlay is there it adds a some time. 
			props.GeneralProperties.ContentType = ContentType.Any;

			// Resolves the rendition again from the request, so callers that later call
			// getRendition repeat the document lookup.
			Rendition rend = this.getRendition();

			OverlayItem item = rend.Document.GetOverlayItem();
			bool overlayApplied = false;
			if (item != null)
			{
				OverlayItem.Flags overlayFlags = item.ViewFlags;
				if (rend.DisplayType == DisplayType.Image)
				{
					if (overlayFlags.IsFlagSet(OverlayItem.Flags.PrintOnImages) || overlayFlags.IsFlagSet(OverlayItem.Flags.ViewOnImages))
					{
						overlayApplied = true;

						if (rend.DisplayType == DisplayType.Image)
						{
							//images on image? set to content type image
							props.GeneralProperties.ContentType = ContentType.Image;
						}
					}
				}
				else if (overlayFlags.IsFlagSet(OverlayItem.Flags.PrintOnText) || overlayFlags.IsFlagSet(OverlayItem.Flags.ViewOnText))
				{
					overlayApplied = true;
				}

				if (overlayApplied)
				{
					props.OverlayProperties.OverlaySettings = OverlaySetting.Enabled;
				}
			}
		}

		/// <summary>
		/// Creates a DocModUnityRetrieved audit entry bound to the session, attaches the document
		/// and saves it; TextSearch, CrossReference and GetIcon do not call this.
		/// </summary>
		private void logUnityDocumentRetrieved(Document document)
		{
			LogTransactionItem.DocModUnityRetrieved auditItem = AuditEntry.NewEntry<LogTransactionItem.DocModUnityRetrieved>(this.Session);
			auditItem.Document = document;
			auditItem.Save();
		}

		/// <summary>
		/// Page operations call this overload; only ContentType.Native triggers the check, and the
		/// other content types are converted rather than returned raw.
		/// </summary>
		private void verifyIfRawImagesAreAllowed(GetPageProperties props, Rendition rend)
		{
			// If PDF, Text, or Image were requested, a new ContentType will be used so skip this check.
			if (props.GeneralProperties.ContentType == ContentType.Native)
			{
				verifyIfRawImagesAreAllowed(rend);
			}
		}

		/// <summary>
		/// Queries rendering info and throws when AllowNativeFormat is false; the message names the
		/// document and its ID and points the caller to the default provider.
		/// </summary>
		private void verifyIfRawImagesAreAllowed(Rendition rend)
		{
			if (!DocumentProperties.GetDocumentProperties(this.Session, rend, DocumentProperties.QueryFlags.QueryRenderingInfo).RenderingInfo.AllowNativeFormat)
			{
				throw new InvalidOperationException("The specified rendition for document '" + rend.Document.Name + "' [" + rend.Document.ID +
				                                    "] cannot be returned in Native Format. Please use Default data provider or refer to the SDK.");
			}
		}
		/// <summary>
		/// Bit values of the TextSearch Options parameter, which can be combined; for example 5
		/// means CaseSensitive and UseWildCards.
		/// </summary>
		[Flags]
		private enum TextSearchOptions
		{
			None = 0x0,
			CaseSensitive = 0x1,
			WholeWordMatch = 0x2,
			UseWildCards = 0x4,
		}

		/// <summary>
		/// TextSearch serialises each match into a SearchItem element of the Results list; it
		/// writes no audit entry.
		/// </summary>
		[ServiceMethod("TextSearch"), ServiceParameter("DocumentID", true), ServiceParameter("RevisionID", true), ServiceParameter("FileTypeID", true), ServiceParameter("Options", true), ServiceParameter("SearchString", true), ServiceParameter("Results", true, ServiceParameterDirection.Output)]
		private void textSearch()
		{
			ServiceUtility.RequireSession(this.Session);

			Rendition rendition = this.getRendition();

			// Options is a bit mask: 3 sets CaseSensitive and WholeWordMatch and leaves wildcards
			// off; the checked cast throws on values outside the int range.
			TextSearchOptions options = (TextSearchOptions)checked((int)this.GetRequestProperty("Options", 0L));
			string searchString = this.GetRequestProperty("SearchString", string.Empty);

			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);

			TextSearchProperties searchProperties = new TextSearchProperties();
			searchProperties.CaseSensitive = options.IsFlagSet(TextSearchOptions.CaseSensitive);
			searchProperties.WholeWordMatch = options.IsFlagSet(TextSearchOptions.WholeWordMatch);
			searchProperties.WildcardSearch = options.IsFlagSet(TextSearchOptions.UseWildCards);
			searchProperties.SearchString = searchString;

			ElementList results = new ElementList("SearchItem");

			foreach (ITextSearchItem textSearchResult in dataProvider.TextSearch(rendition, searchProperties))
			{
				results.Add(UnitySerializer.Serialize(textSearchResult));
			}

			this.SoaResponse.AddParameter("Results", results);

		}

		/// <summary>
		/// CrossReference resolves the document alone, without revision or file type, and returns
		/// the serialised cross-reference results.
		/// </summary>
		[ServiceMethod("CrossReference"), ServiceParameter("DocumentID", true), ServiceParameter("Page", true), ServiceParameter("XOffset", true), ServiceParameter("YOffset", true), ServiceParameter("maxDocs", true), ServiceParameter("Results", true, ServiceParameterDirection.Output)]
		private void crossReference()
		{
			ServiceUtility.RequireSession(this.Session);

			Document document = ServiceUtility.GetDocument(this.Session, this.GetRequestProperty("DocumentID", 0L));

			long maxDocs = this.GetRequestProperty("maxDocs", 0L);

			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
			// Page defaults to 1 here, so a missing Page is passed as index 0 after the one-based
			// conversion below.
			long page = this.GetRequestProperty("Page", 1L);

			// The results object is disposed when the using block ends, after serialisation, so it
			// must be fully consumed inside the block; maxDocs goes to the serialiser with it.
			using (DocumentResults items = new DocumentCrossReferenceResults(dataProvider.CrossReference(document, checked(page - 1L), this.GetRequestProperty("XOffset", 0L), this.GetRequestProperty("YOffset", 0L), false)))
			{
				this.SoaResponse.AddParameter("Results", UnitySerializer.Serialize(items, maxDocs, UnitySerializer.DocumentSerializationOptions.None, this.Session));
			}
		}

		/// <summary>
		/// GetIcon looks the document up with query security checks overridden; a missing document
		/// and a document type other than the two accepted IDs produce the same message.
		/// </summary>
		[ServiceMethod("GetIcon"), ServiceParameter("DocumentID", true), ServiceParameter("StreamedFile", true, ServiceParameterDirection.Output), ServiceParameter("Extension", true, ServiceParameterDirection.Output)]
		private void getIcon()
		{
			ServiceUtility.RequireSession(this.Session);

			Document doc;

			using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
			{
				doc = ServiceUtility.GetDocument(Session, GetRequestProperty("DocumentID", 0L));
			}

			if (doc == null)
			{
				throw new InvalidOperationException("Cannot find icon.");
			}

			// filter this service by the DocType ID.
			if (doc.DocumentType.ID != 7 && doc.DocumentType.ID != 8)
			{
				throw new InvalidOperationException("Cannot find icon.");
			}


			DocumentDataProvider dataProvider = new DocumentDataProvider(this.Session);
			GetDocumentProperties docProps = new GetDocumentProperties();
			PageData pd;
			// Both listed privilege checks are overridden only while fetching the native form of
			// the default rendition of the latest revision.
			using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.UnityClient_Retrieve, DocumentPrivilege.DimProductRetrieve }))
			{
				pd = dataProvider.GetDocument(doc.DefaultRenditionOfLatestRevision, ContentType.Native, docProps);
			}

			StreamedFile sf = new StreamedFile(StreamingType.Secured);
			StreamService.AddStreamedFileToPool(sf, pd.Stream);
			this.SoaResponse.AddParameter("StreamedFile", sf);
			this.SoaResponse.AddParameter("Extension", pd.GeneralProperties.Extension);
		}

		/// <summary>
		/// True only when all three conditions hold: for example (Image, true, PDF) gives true,
		/// while (Image, false, PDF) or (Image, true, Text) gives false.
		/// </summary>
		private bool isImageContentTypeRequired(DisplayType displayType, bool HonorOverlayConfiguration, ContentType ct)
		{
			return displayType == DisplayType.Image && ct == ContentType.PDF && HonorOverlayConfiguration;
		}

		/// <summary>
		/// For image display types the count comes from rendering info, with GetPageCountForText
		/// set; for other display types it is rend.Pages.Count.
		/// </summary>
		private long getRenditionPageCount(Rendition rend)
		{
			if (rend.DisplayType == DisplayType.Image)
			{
				DocumentProperties.QueryParameters props = new DocumentProperties.QueryParameters();
				props.GetPageCountForText = true;
				return DocumentProperties.GetDocumentProperties(this.Session, rend, DocumentProperties.QueryFlags.QueryRenderingInfo, props).RenderingInfo.PageCount;
			}
			return rend.Pages.Count; 
		}

		/// <summary>
		/// A non-empty range is parsed as one-based; otherwise every page is selected with
		/// zero-based indices built directly.
		/// </summary>
		private PageRangeSet getPageRangeSet(string range, Rendition rend)
		{
			if (!string.IsNullOrEmpty(range))
			{
				return PageRangeSet.FromOneBasedString(range);
			}

			// when page range is not given all pages will be used by file.
			PageRangeSet pageRangeSet = new PageRangeSet();
			// For example, a rendition of 5 pages yields the range 0 to 4; a count of 0 yields
			// AddRange(0, -1).
			pageRangeSet.AddRange(0, checked(this.getRenditionPageCount(rend) - 1));
			return pageRangeSet;
		}

		#endregion
	}
}
