/*
 * Returns image bytes for a document: either a rendered thumbnail or preview from the service, or
 * a stock icon read from embedded resources when the service reports no renderable image.
 * GetImageBytes first asks the session-scoped ThumbnailCacher. On a miss it calls
 * soaGetDocumentImage, which sizes the request from hit-list settings, and then downloads the
 * image through a file-transfer stream. Rendered images are cached only when the settings allow
 * it, and icons are never cached. A missing or empty result ends in InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Meldanix.Controls.Web.ImageCacher;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Applications.Web;
using static Meldanix.Applications.Web.MeldanixWebUtility;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Controls.Web.Thumbnails
{
  public static class ThumbnailProvider
  {
    private const string IMAGE_ASSEMBLY_PATH_LIGHT_MODE = "Meldanix.Controls.Web.Thumbnails.Images";
    private const string IMAGE_ASSEMBLY_PATH_DARK_MODE = "Meldanix.Controls.Web.Thumbnails.Images.Darkmode";
    private static SoaAccessor _soa = SoaAccessor.Instance;

    /// <summary>
    /// Built once, when the type is initialised, and holds resource names without the theme folder.
    /// The dark-mode folder is chosen per request from the current session. DEFAULT_ATTACHMENTICON
    /// deliberately shares the INVALID icon.
    /// </summary>
    private static Dictionary<FileTypes, string> fileTypeAssetLocations = new Dictionary<FileTypes, string>
    {
      { FileTypes.INVALID, generateAssemblyPath(FileTypes.INVALID) },
      { FileTypes.DEFAULT_ATTACHMENTICON, generateAssemblyPath(FileTypes.INVALID) },
      { FileTypes.EMAIL, generateAssemblyPath(FileTypes.EMAIL) },
      { FileTypes.JPG, generateAssemblyPath(FileTypes.JPG) },
      { FileTypes.PDF, generateAssemblyPath(FileTypes.PDF) },
      { FileTypes.OFFICE_AND_TXT, generateAssemblyPath(FileTypes.OFFICE_AND_TXT) },
      { FileTypes.REPORTS, generateAssemblyPath(FileTypes.REPORTS) },
      { FileTypes.VIDEO, generateAssemblyPath(FileTypes.VIDEO) }
    };

    /// <summary>
    /// Builds the bare file name from the enum name; for example, FileTypes.PDF gives "PDF.png".
    /// </summary>
    private static string generateAssemblyPath(FileTypes fileType)
    {
      // The theme folder is prefixed when the icon is read.
      return string.Format("{0}.png", fileType);
    }

    public static byte[] GetImageBytes(long docID, DisplaySize displaySize = DisplaySize.Thumbnail) {
      byte[] bytes = null;
      HttpContext context = HttpContext.Current;
      var cacher = new ThumbnailCacher(context.Session);

      // On a cache hit the service is not called, and the cached bytes go straight to the empty
      // check below.
      if (!cacher.TryGetCachedImage(docID, displaySize, out bytes)) {
        var settings = new ThumbnailHitListSettings(context.Request);
        Response response = soaGetDocumentImage(docID, displaySize, settings);
        // Convert.ToBoolean turns a missing (null) value into false, so an absent flag falls
        // through to the icon branch.
        bool hasImage = Convert.ToBoolean(response.Parameters.Values["hasRenderableImage"]);
        
        if (hasImage) {
          StreamedFile imageFile = StreamedFile.FromResponse(response, "imageStream");

          using (var fileStream = new FileTransferStream(_soa.ServiceClient, ServiceClientConfiguration.Instance.Url, imageFile.Id.ToString())) {
            bytes = StreamUtils.CopyStreamToByteArray(fileStream);
          }

          // The cache entry records the revision returned with the image, alongside the document
          // id and size.
          if (settings.AllowCaching) {
            long revisionID = Convert.ToInt64(response.Parameters.Values["revisionID"]);
            cacher.CreateCachedImage(docID, revisionID, displaySize, bytes);
          }
        }
        else {
          var fileType = FileTypes.VIDEO;
          // The rendition name from the response selects the icon, and a type with no entry in the
          // table falls back to the VIDEO icon.
          Enum.TryParse(response.Parameters.Values["renditionID"].ToString(), out fileType);

          string resourceAssetPath;
          if (!fileTypeAssetLocations.TryGetValue(fileType, out resourceAssetPath)) {
            resourceAssetPath = fileTypeAssetLocations[FileTypes.VIDEO];
          }
          
          // A missing darkmode session value converts to false and selects the light-mode folder.
          // For example, PDF in dark mode reads
          // "Meldanix.Controls.Web.Thumbnails.Images.Darkmode.PDF.png".
          var path = Convert.ToBoolean(context.Session["darkmode"]) ? IMAGE_ASSEMBLY_PATH_DARK_MODE : IMAGE_ASSEMBLY_PATH_LIGHT_MODE;
          using (Stream stream = ResourceManager.GetResourceStream(string.Format("{0}.{1}", path, resourceAssetPath))) {
            bytes = StreamUtils.CopyStreamToByteArray(stream);
          }
        }
      }

      if (bytes == null || bytes.Length == 0) {
        throw new InvalidOperationException(string.Format("Image not available for doc id {0}", docID));
      }

      return bytes;
    }

    private static Response soaGetDocumentImage(long docID, DisplaySize imageType, ThumbnailHitListSettings settings) {
      int maxWidth = 0;
      int maxHeight = 0;

      // Only Thumbnail and Preview take limits from the settings; any other size sends 0 for both
      // width and height.
      switch (imageType) {
        case DisplaySize.Thumbnail:
          maxWidth = settings.ThumbnailMaxWidth;
          maxHeight = settings.ThumbnailMaxHeight;
          break;
        case DisplaySize.Preview:
          maxWidth = settings.PreviewMaxWidth;
          maxHeight = settings.PreviewMaxHeight;
          break;
      }

      IRequest request = _soa.CreateRequest("OnBase\\Client", "DocumentSelect\\GetDocumentImage");
      request.AddParameter("documentID", docID);
      request.AddParameter("maxWidth", maxWidth);
      request.AddParameter("maxHeight", maxHeight);
      request.AddParameter("useFileStream", true);
      if (imageType == DisplaySize.Thumbnail) {
        // The thumbnail flag is sent only for thumbnails, so a preview request differs from a
        // thumbnail request in both its limits and this flag.
        request.AddParameter("thumbnailSize", true);
      }

      return (Response)_soa.ExecuteRequest(request);
    }
  }
}
