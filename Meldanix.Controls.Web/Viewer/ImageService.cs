using System;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common.Core.IDOL;

using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using Response = Meldanix.Types.Response;

namespace Meldanix.Controls.Web.Viewer
{
	/// <summary>Service class that can return Bitmap Images.</summary>
	public class ImageService : MeldanixWebBase
	{
		#region Properties ...

		/// <summary>The session id used to create the soa request.</summary>
		public string SessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		private string _sessionId = string.Empty;

		/// <summary>The language id that the service should use when getting database based text.</summary>
		public uint LanguageId
		{
			get { return m_uLanguageId; }
			set { m_uLanguageId = value; }
		}
		/// <summary>
		/// Used as the language id until a caller sets another one; it is never read in this class.
		/// </summary>
		private uint m_uLanguageId = 9;

		/// <summary>The document id for the document being displayed.</summary>
		public long DocumentId
		{
			get { return _documentId; }
			set { _documentId = value; }
		}
		private long _documentId = 0;

		/// <summary>The page id for the page being displayed.</summary>
		public long PageId
		{
			get { return _pageId; }
			set { _pageId = value; }
		}
		private long _pageId = 0;

		/// <summary>Gets or sets a value indicating whether this is a IDOL highlighted image.</summary>
		public bool IsIDOLHighlightedImage { get; set; }

		/// <summary>Gets or sets a value indicating whether when retrieving IDOL highlighted image, if next page with hit should be shown.</summary>
		public HighlightNavigation IDOLHighlightNavigation
		{
			get { return _idolHighlightNavigation; }
			set { _idolHighlightNavigation = value; }
		}
		private HighlightNavigation _idolHighlightNavigation = HighlightNavigation.None;

		/// <summary>idol highlight text, if null or empty - not used.</summary>
		public string IDOLHighlightText { get; set; }

		/// <summary>The token of the document used to look up the IDOL highlighted document.</summary>
		public string documentToken { get; set; }

		/// <summary>optional idol hit flags</summary>
		public long IDOLFlags
		{
			get { return _idolFlags; }
			set { _idolFlags = value; }
		}
		private long _idolFlags = 0;

		/// <summary>The page count of the document being displayed.</summary>
		public long PageCount
		{
			get { return _pageCount; }
			set { _pageCount = value; }
		}
		private long _pageCount = 0;

		/// <summary>The media type of the source document.</summary>
		public string ContentType
		{
			get { return _contentType; }
			set { _contentType = value; }
		}
		private string _contentType = string.Empty;

		/// <summary>The revision id for the revsion being displayed.</summary>
		public long RevisionId
		{
			get { return _revisionId; }
			set { _revisionId = value; }
		}
		private long _revisionId = 0;

		/// <summary>The filetype id for the page being displayed.</summary>
		public long FileTypeId
		{
			get { return _fileTypeId; }
			set { _fileTypeId = value; }
		}
		private long _fileTypeId = 0;

		/// <summary>The maximum width in pixels that the image can be..</summary>
		public int MaxPixelWidth
		{
			get { return _maxPixelWidth; }
			set { _maxPixelWidth = value; }
		}
		private int _maxPixelWidth = 0;

		/// <summary>The percentage that the scale of the page should be set to, before rotation.</summary>
		public ulong ScalePercent
		{
			get { return _scalePercent; }
			set { _scalePercent = value; }
		}
		private ulong _scalePercent = 100;

		/// <summary>The number of degrees that the page should be rotated, before flip and invert.</summary>
		public long Rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}
		private long _rotation = 0;

		/// <summary>If Overlays should be applied before any other processesing.</summary>
		public bool Overlay
		{
			get { return _overlay; }
			set { _overlay = value; }
		}
		private bool _overlay = false;

		/// <summary>If the image should be inverted.</summary>
		public bool Invert
		{
			get { return _invert; }
			set { _invert = value; }
		}
		private bool _invert = false;

		/// <summary>If the image should be flipped along the middle of the image horizontaly.</summary>
		public bool FlipX
		{
			get { return _flipX; }
			set { _flipX = value; }
		}
		private bool _flipX = false;

		/// <summary>If the image should be flipped along the middle of the image vertically.</summary>
		public bool FlipY
		{
			get { return _flipY; }
			set { _flipY = value; }
		}
		private bool _flipY = false;

		/// <summary>If the server side code should scale based on the width of gieven ClientWidth.</summary>
		public bool FitWidth
		{
			get { return _fitWidth; }
			set { _fitWidth = value; }
		}
		private bool _fitWidth = false;

		/// <summary>If the server side code should scale based on the height and width of gieven ClientWidth and ClientHeight.</summary>
		public bool FitWindow
		{
			get { return _fitWindow; }
			set { _fitWindow = value; }
		}
		private bool _fitWindow = false;

		/// <summary>The width of the image viewing area on the client.</summary>
		public int ClientWidth
		{
			get { return _clientWidth; }
			set { _clientWidth = value; }
		}
		private int _clientWidth = 0;

		/// <summary>The height of the image viewing area on the client.</summary>
		public int ClientHeight
		{
			get { return _clientHeight; }
			set { _clientHeight = value; }
		}
		private int _clientHeight = 0;

		/// <summary>The error message of the service.</summary>
		public string ErrorMessage
		{
			get { return _errorMessage; }
		}
		private string _errorMessage = string.Empty;

		/// <summary>The height of the prepared image.</summary>
		public int ImageHeight
		{
			get { return _imageHeight; }
		}
		private int _imageHeight = 0;

		/// <summary>The width of the prepared image.</summary>
		public int ImageWidth
		{
			get { return _imageWidth; }
		}
		private int _imageWidth = 0;

		/// <summary>The width of the image before resizing.</summary>
		public long RawWidth
		{
			get { return _rawWidth; }
		}
		private long _rawWidth = 0;

		/// <summary>The height of the image before resizing.</summary>
		public long RawHeight
		{
			get { return _rawHeight; }
		}
		private long _rawHeight = 0;

		/// <summary>The url the prepared image can be retrieved from.</summary>
		public string ImageUrl
		{
			get { return _imageUrl; }
		}
		private string _imageUrl = string.Empty;

		/// <summary>The url of the eform.</summary>
		public string EFormUrl
		{
			get { return _eFormUrl; }
		}
		private string _eFormUrl = string.Empty;

		/// <summary>The url of the record.</summary>
		public string RecordUrl
		{
			get { return _recordUrl; }
		}
		private string _recordUrl = string.Empty;

		/// <summary>The url of the word document.</summary>
		public string WordUrl
		{
			get { return _wordUrl; }
		}
		private string _wordUrl = string.Empty;

		/// <summary>The url of the file service.</summary>
		public string FileServiceUrl
		{
			get { return _fileServiceUrl; }
		}
		private string _fileServiceUrl = string.Empty;

		/// <summary>The id of the cached image.</summary>
		public string CacheId
		{
			get { return _cacheId; }
		}
		private string _cacheId = string.Empty;

		/// <summary>The number of pages with IDOL hits.</summary>
		public long IDOLHitCount
		{
			get { return _idolHitCount; }
		}
		private long _idolHitCount = 0;

		/// <summary>The index of the last page with an IDOL hit.</summary>
		public long IDOLLastPageIndexWithHit
		{
			get { return _idolLastPageIndexWithHit; }
		}
		private long _idolLastPageIndexWithHit = 0;

		#endregion Properties ...

		#region Constructor ...

		/// <summary>Initializes the controller with the sesion id.</summary>
		public ImageService(string sessionId)
		{
			// A session id is required because every back-end request and every cache key built
			// here carries it.
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new Exception("Session Id Not Set");
			}
			_sessionId = sessionId;
		}
		#endregion Constructor ...

		#region Public Functions ...

		/// <summary>This method will process the specified parameters to create and image.
		/// Based on the various methods that return or depend on the results of this method. 
		/// It is up to the caller to implement error handling.
		/// </summary>
		public void CreateImageBytes()
		{
			try
			{
				// Nothing is produced when validation fails, so ImageUrl, CacheId and the size
				// properties keep their earlier values.
				bool bValidateProperties = false;

				#region Validate Properties ...
				
				bValidateProperties = ValidateProperties();

				#endregion Validate Properties ...

				if (bValidateProperties)
				{
					if (IsIDOLHighlightedImage)
					{
						// The highlighted path builds its own cache id after the page and file
						// type are swapped for the search result's.
						CacheIDOLHighlightedImage();
					}
					else
					{
						_cacheId = CreateCacheId();

						#region Document Image ...
						// The cache key holds the session and every display setting, so any change
						// of rotation, scale, fit or client size is a miss and a fresh fetch.
						object oObject = HttpContext.Current.Cache.Get(_cacheId);
						if (oObject == null)
						{
							CacheDocumentImage();
						}
						else // already in cache, prepare as we normally would
						{
							byte[] byteImage = (Byte[])oObject;

							using (IImage iiImage = Image.FromMemory(byteImage))
							{
								// The cached bytes are already prepared, but PrepareImage still
								// has to run to fill ImageWidth, ImageHeight, RawWidth and
								// RawHeight. Only the dimensions are kept; the cached bytes are
								// not replaced.
								MeasureCachedImage(iiImage);
							}

							// The raw cache id is swapped for a token, so the client gets the
							// token and never the internal key; CacheId holds the token
							// afterwards.
							string sImageCacheID = SecurityTokenMap.CreateToken(_cacheId);
							_imageUrl = "ImageHandler.ashx?id=" + HttpUtility.UrlEncode(sImageCacheID);
							_cacheId = sImageCacheID;
						}
						oObject = null;
						#endregion Document Image ...
					}
				}
			}
			catch (Exception e)
			{
				// Failures are logged and swallowed, so callers must check ImageUrl or the size
				// properties instead of catching exceptions.
				ErrorViewerWriter.Write(e);
			}
		}

		/// <summary>Function returns the image bytes for the given page.
		/// Bypasses the caching and retrieves from SOA service and then returns the bytes.
		/// </summary>
		public byte[] DirectImageBytes()
		{
			// Returns null when validation fails or an exception is logged.
			byte[] bImage = null;
			try
			{
				bool bValidateProperties = false;

				#region Validate Properties ...

				bValidateProperties = ValidateProperties();

				#endregion Validate Properties ...

				if (bValidateProperties)
				{
					// A cache id is built even though nothing is cached here, so CacheId still
					// matches the settings.
					_cacheId = CreateCacheId();

					#region Basic Image ...

					bImage = GetDocumentPageBytes();

					#endregion Basic Image ...
				}
			}
			catch (Exception e)
			{
				ErrorViewerWriter.Write(e);
			}
			return bImage;
		}
		#endregion Functions...

		#region Private, Protected, and Internal Functions ...

		private void CacheDocumentImage()
		{
			// Always asks for TIFF; the request is the same as in GetDocumentPageBytes, so a
			// change to one should be made in both.
			IRequest request = Soa.CreateRequest("Meldanix\\WebControls\\Viewer", "ImageService\\RetrieveFileStream", _sessionId);
			request.AddParameter("DocumentId", _documentId);
			request.AddParameter("PageId", _pageId);
			request.AddParameter("RevisionID", _revisionId);
			request.AddParameter("FileTypeID", _fileTypeId);
			request.AddParameter("Overlay", _overlay);
			request.AddParameter("ContentType", "image/tiff");

			Response response = (Response)Soa.ExecuteRequest(request);
			StreamedFile streamFile = StreamedFile.FromResponse(response, "Document-StreamedFile");
			RetrieveAndCacheImage(streamFile.Id);
		}
		
		private void CacheIDOLHighlightedImage()
		{
			Meldanix.Controls.Web.GenericViewer.IDOLDocumentResponse response = GenericViewer.IDOLDocumentCache.GetItem(documentToken, 
				_documentId, _revisionId, _fileTypeId, IDOLHighlightText, _idolFlags);
			GenericViewer.IDOLDocumentHandler.IDOLPageDataResponse pageResponse = response.GetPageResponse(_pageId, _idolHighlightNavigation);

			// idol meta filetype is 2
			_fileTypeId = (long)2;
			// The response can move to another page, for example the next page with a hit, so page
			// id and counts are taken from it before the cache id is built.
			_pageId = pageResponse.PageID;
			_idolHitCount = pageResponse.TotalPagesWithHits;
			_idolLastPageIndexWithHit = pageResponse.LastPageIndexWithHit;
			_pageCount = pageResponse.TotalPages;
			_cacheId = CreateCacheId();

			object o = HttpContext.Current.Cache.Get(_cacheId);
			if (o != null)
			{
				string sImageCacheID = SecurityTokenMap.CreateToken(_cacheId);
				_imageUrl = "ImageHandler.ashx?id=" + HttpUtility.UrlEncode(sImageCacheID);

				using (System.IO.Stream sm = new System.IO.MemoryStream((byte[])o))
				{
					using (IImage iiImage = Image.FromStream(sm))
					{
						MeasureCachedImage(iiImage);
					}
				}

				_cacheId = sImageCacheID;
				return;
			}

			// A stream marked stale has already been read once, so a new one is requested before
			// it is read again.
			if (pageResponse.StaleStream)
			{
				pageResponse = response.RequestNewImageStream(pageResponse);
			}
			// Marked stale before reading, so the next call for this page fetches a fresh stream
			// instead of reusing a used one.
			pageResponse.StaleStream = true;
			RetrieveAndCacheImage(pageResponse.StreamID);
		}

		private void RetrieveAndCacheImage(Guid pageStreamId)
		{
			byte[] bImage = RetrieveAndPrepareStreamBytes(pageStreamId);

			#region Cache Image ...

			// The item is NotRemovable and expires only after five minutes without access, so
			// memory pressure cannot evict it between the page request and the image handler
			// fetch.
			HttpContext.Current.Cache.Add(_cacheId, 					 // Cache Item Id
				bImage,                      // Cache Value
				null,                          // CacheDependency
				DateTime.MaxValue,           // Absolute Expiration
				new TimeSpan(0, 5, 0),         // Sliding Expiration (5 Minutes)
				System.Web.Caching.CacheItemPriority.NotRemovable,                  // CacheItemPriority
				null							// CacheItemRemovedCallback Handler
				);

			string sImageCacheID = SecurityTokenMap.CreateToken(_cacheId);
			_imageUrl = "ImageHandler.ashx?id=" + HttpUtility.UrlEncode(sImageCacheID);
			_cacheId = sImageCacheID;

			#endregion Cache Image ...
		}

		private void PrepareImage(IImage image)
		{
			if (_rotation != 0)
			{
				// Rotation and invert run before the size is read, so a 90 degree turn swaps raw
				// width and height and the fit math uses the rotated shape.
				image.Rotate(Convert.ToInt64(_rotation));
			}

			if (_invert) image.Invert();

			BITMAPINFO biInfo = image.GetInfo();
			_rawHeight = biInfo.Header.Height;
			_rawWidth = biInfo.Header.Width;
			// NOTE: Doesn't Currently work with flip or orientation
			long iNewWidth = 0, iNewHeight = 0;
			// A zero raw height gives an infinite ratio here.
			float nNewRatio = (float)_rawWidth / (float)_rawHeight;

			//either maxwidth or window fit
			if (_maxPixelWidth > 0)
			{
				//fit image to maxwidth to show the complete image
				if (_rawHeight > _rawWidth)
				{
					iNewHeight = _maxPixelWidth;
					iNewWidth = Convert.ToInt64(iNewHeight * nNewRatio);
				}
				else
				{
					iNewWidth = _maxPixelWidth;
					iNewHeight = Convert.ToInt64(iNewWidth / nNewRatio);
				}
			}
			else if (_fitWidth)
			{
				//fit image to the calculated width of viewing area on the client
				iNewWidth = _clientWidth - 22;  // Client Width -22 to Consider the space for scrollbar
				// With ClientWidth 822 and ratio 0.5, the width is 800 and the height 1600.
				iNewHeight = Convert.ToInt64(iNewWidth / nNewRatio);
			}
			else if (_fitWindow)
			{
				//fit image to the calculated height and width of viewing area on the client
				iNewWidth = _clientWidth;
				iNewHeight = _clientHeight;

				// Only the width overflows, so the page is fit to width; a 24 px margin is left
				// for the scrollbar.
				if (_rawWidth > iNewWidth && _rawHeight < iNewHeight)
				{
					iNewWidth = iNewWidth - 24;     // Client Width -24 to Consider the space for scrollbar
					iNewHeight = Convert.ToInt64(iNewWidth / nNewRatio);
				}
				else if (_rawHeight > iNewHeight && _rawWidth < iNewWidth)
				{
					iNewWidth = Convert.ToInt64((iNewHeight - 24) * nNewRatio);     // Client Height -24 to Consider the space for scrollbar
					iNewHeight = iNewHeight - 24;
				}
				else if ((iNewWidth - 24) / nNewRatio < iNewHeight)
				{
					iNewWidth = iNewWidth - 24;     // Client Width -24 to Consider the space for scrollbar
					iNewHeight = Convert.ToInt64(iNewWidth / nNewRatio);
				}
				else
				{
					iNewWidth = Convert.ToInt64((iNewHeight - 24) * nNewRatio);     // Client Height -24 to Consider the space for scrollbar
					iNewHeight = iNewHeight - 24;
				}
			}
			else if (_maxPixelWidth > 0 && _scalePercent < 100)
			{
				//set initial width to the actual raw width
				var differenceOfScalePercent = (float)_scalePercent / 100;
				iNewWidth = Convert.ToInt64(_rawWidth * differenceOfScalePercent);
				iNewHeight = Convert.ToInt64(_rawHeight * differenceOfScalePercent);
				if (iNewWidth > _maxPixelWidth)
				{
					iNewWidth = _maxPixelWidth;
					iNewHeight = Convert.ToInt64(iNewWidth / nNewRatio);
				}

			}
			else if (_scalePercent != 0)
			{
				// With ScalePercent 50, a 2000x1000 page becomes 1000x500. Zero scale with no fit
				// mode leaves the new size at 0x0.
				iNewWidth = Convert.ToInt64(_rawWidth * (_scalePercent / 100.0f));
				iNewHeight = Convert.ToInt64(_rawHeight * (_scalePercent / 100.0f));
			}


			// One-bit images are resized to gray so that shrinking keeps legible detail instead of
			// dropping pixels.
			if (biInfo.Header.BitCount == 1)
			{
				image.ResizeToGray(iNewWidth, iNewHeight);
			}
			else
			{
				image.Resize(iNewWidth, iNewHeight);
			}

			//Set Height and Width
			biInfo = image.GetInfo();

			_imageHeight = biInfo.Header.Height;
			_imageWidth = biInfo.Header.Width;
		}
		
		private void MeasureCachedImage(IImage image)
		{
			// Cached bytes are already rotated, so rotation is skipped while measuring them.
			long lRotation = _rotation;
			_rotation = 0;
			try
			{
				PrepareImage(image);
			}
			finally
			{
				_rotation = lRotation;
			}
		}

		private byte[] GetDocumentPageBytes()
		{
			#region Request Image ...
			IRequest request = Soa.CreateRequest("Meldanix\\WebControls\\Viewer", "ImageService\\RetrieveFileStream", _sessionId);
			request.AddParameter("DocumentId", _documentId);
			request.AddParameter("PageId", _pageId);
			request.AddParameter("RevisionID", _revisionId);
			request.AddParameter("FileTypeID", _fileTypeId);
			request.AddParameter("Overlay", _overlay);
			request.AddParameter("ContentType", "image/tiff");

			Response response = (Response)Soa.ExecuteRequest(request);
			StreamedFile streamFile = StreamedFile.FromResponse(response, "Document-StreamedFile");

			// Only this path records the service's actual content type; the cached path does not.
			ContentType = (string)response.Parameters.Values["ActualContentType"];
			#endregion Request Image ...
			return RetrieveAndPrepareStreamBytes(streamFile.Id);
		}

		private byte[] RetrieveAndPrepareStreamBytes(Guid streamId)
		{
			#region Prep Image ...

			byte[] bImage;
			// Need this to retrieve file ...
			using (System.IO.Stream fileStream = Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToStream(Soa.ServiceClient, Services.Client.ServiceClientConfiguration.Instance.Url, streamId))
			{
				using (IImage iiImage = Image.FromStream(fileStream))
				{
					PrepareImage(iiImage);

					ImageSaveProps iProps = new ImageSaveProps();
					// Output is always JPEG, whatever the source type was.
					iProps.FileType = ImageFileType.JPG;
					bImage = iiImage.SaveToMemory(iProps);
				}
			}

			#endregion Prep Image ...

			return bImage;
		}

		/// <summary>Determines whether or not the properties are valid.</summary>
		/// <returns>If the the properties give are valid.</returns>
		private bool ValidateProperties()
		{
			bool bValidateProperties = true;

			// The fit modes divide the client area, so an empty client area is rejected; the other
			// modes accept any client size.
			if (_fitWidth || _fitWindow)
			{
				if (_clientHeight < 1 || _clientWidth < 1)
				{
					bValidateProperties = false;
				}
			}

			return bValidateProperties;
		}

		/// <summary>Creates the cache id for the current image settings.</summary>
		private string CreateCacheId()
		{
			CacheIdHandler cacheIdHandler = new CacheIdHandler();
			cacheIdHandler.SessionId = _sessionId;
			cacheIdHandler.DocumentId = _documentId;
			cacheIdHandler.PageId = _pageId;
			cacheIdHandler.PageCount = _pageCount;
			cacheIdHandler.RevisionId = _revisionId;
			cacheIdHandler.ScalePercent = _scalePercent;
			cacheIdHandler.Rotation = _rotation;
			cacheIdHandler.Overlay = _overlay;
			cacheIdHandler.Invert = _invert;
			cacheIdHandler.FlipX = _flipX;
			cacheIdHandler.FlipY = _flipY;
			cacheIdHandler.FitWidth = _fitWidth;
			cacheIdHandler.FitWindow = _fitWindow;
			cacheIdHandler.ClientWidth = _clientWidth;
			cacheIdHandler.ClientHeight = _clientHeight;
			cacheIdHandler.FileTypeId = _fileTypeId;
			if (IsIDOLHighlightedImage)
			{
				// The search text is part of the key only for highlighted images, so plain pages
				// share cache entries whatever text a user searched for.
				cacheIdHandler.IDOLHighlightText = IDOLHighlightText;
			}
			// MaxPixelWidth is not part of the key, so requests that differ only in it share a
			// cached image.
			return cacheIdHandler.GetCacheId(false);
		}
		#endregion
	}
}
