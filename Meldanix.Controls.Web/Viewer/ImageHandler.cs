using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Controls.Web.ImageCacher;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.Viewer
{
  /// <summary>
  /// ImageHandler is the Http Handler to handle all http image requests made from the
  /// OnBase user interface. Viewer images are read from the cache, which holds the
  /// retrieved images that may appear in a user's session.
  /// </summary>
  [AntiForgery(IgnoreVerb.SessionLess, "Handler does not change data.")]
  public class ImageHandler : MeldanixBaseHandler
  {
    private CacheIdHandler m_cacheId = null;

    /// <summary>
    /// Method handles the actual content-specific http request according to the query
    /// string specified. If the request contains the attribute "type", it indicates the
    /// type of icon being requested, and the icon is retrieved through the IconCacher;
    /// document type icons are converted into a jpeg image. Otherwise, the viewer image
    /// identified by the "id" attribute is retrieved from the cache, or an image sized
    /// for printing is created when the "print" attribute is set.
    /// </summary>
    protected override void ProcessHandlerRequest(System.Web.HttpContext context)
    {
      try
      {
        // Requests without a "sessionid" in the session are rejected before any icon or image is
        // read.
        if (String.IsNullOrEmpty(Convert.ToString(System.Web.HttpContext.Current.Session["sessionid"])))
        {
          throw new Exception(MeldanixWebBase.Localization.Localize("STR_RC_INVALIDSESSIONID"));
        }

        string type = context.Request.QueryString["type"];
        // ReSharper disable once AssignNullToNotNullAttribute
        if (!String.IsNullOrEmpty(type))
        {
          // only text documents (document types) and icons have a "type" attribute
          using (var iconCacher = new IconCacher())
          {
            // Enum.Parse throws on an unknown type name, and the catch below reports it.
            IconType iconType = (IconType)Enum.Parse(typeof(IconType), type);
            var image = iconCacher.GetIcon(iconType, Convert.ToInt64(context.Request.QueryString["id"]));
            if (null != image && image.Length > 0)
            {
              // Icons may be cached privately by the browser for seven days; viewer images use
              // SetCacheHeaderForViewer instead.
              context.Response.Cache.SetCacheability(System.Web.HttpCacheability.Private);
              context.Response.Cache.SetExpires(DateTime.Now.AddDays(7));

              if (iconType == IconType.DocumentType)
              {
                // Document type icons are re-encoded as JPEG; other icons are sent as stored, with
                // the MIME type the cacher recorded.
                Bitmap iconImage = ConvertToBitmap(image);

                //convert image
                if (iconImage != null)
                {
                  context.Response.ContentType = "image/jpeg";
                  iconImage.Save(context.Response.OutputStream, ImageFormat.Jpeg);
                  iconImage.Dispose();
                }

              }
              else
              {
                //add content type
                if (null != iconCacher.lastIconMimeType)
                {
                  context.Response.ContentType = iconCacher.lastIconMimeType;
                }
                context.Response.OutputStream.Write(image, 0, image.Length);
              }
            }
          }
        }
        else
        {
          //viewer images
          SetCacheHeaderForViewer();
          string cacheKey = context.Request.QueryString["id"];
          // The query id is a token mapped to the real cache key, so raw keys never appear in the
          // URL.
          string cacheId = (string)SecurityTokenMap.Retrieve(cacheKey);
          m_cacheId = new CacheIdHandler(cacheId);

          // The content type comes from the file type id in the key, and printing replaces it with
          // the service's type.
          string contentType = GetContentType();
          bool print = Convert.ToBoolean(context.Request.QueryString["print"]);
          byte[] imageBytes = null;

          if (print)
          {
            imageBytes = CreatePrintableImage(out contentType);
          }
          else
          {
            //If the request is not about printing, get the image from the cache;
            //otherwise, create an image specifically sized for printing
            Object obj = context.Cache.Get(cacheId);
            if (null != obj)
            {
              imageBytes = (byte[])obj;
            }
          }

          if (null != imageBytes && imageBytes.Length > 0)
          {
            context.Response.ContentType = contentType;

            // This header gives InfoPath XML a file name so it opens inline.
            if (String.Compare(contentType, "application/ms-infopath.xml", true, CultureInfo.InvariantCulture) == 0)
            {
              context.Response.AddHeader("content-disposition", "inline; filename=\"InfoPathFile.xml\"");
            }

            // Unbuffered output streams large documents instead of holding them in memory.
            context.Response.BufferOutput = false;
            context.Response.OutputStream.Write(imageBytes, 0, imageBytes.Length);
          }
          else
          {
            throw new Exception("Id not found in memory cache");
          }
        }
      }
      catch (Exception ex)
      {
        // just in case exception isn't caught later down the line
        ErrorViewerWriter.Write(ex, true);
      }
    }

    /// <summary>
    /// Do not cache image handler.
    /// </summary>
    protected override void SetCacheHeader(System.Web.HttpContext context)
    {
      // don't set the Http Cache header
    }

    /// <summary>
    /// This method creates an image suitable for printing.
    /// This image is created from the settings of the cached image, reapplied with a
    /// 100% scale and a 700 x 850 client width and height.
    /// </summary>
    /// <param name="contentType">The type of resultant image.</param>
    /// <returns>An array of bytes that represents the image.</returns>
    private byte[] CreatePrintableImage(out string contentType)
    {
      // Printing always renders at 100% scale in a 700 x 850 box, with no flips, fitting or
      // highlighting, whatever the cached view used.
      byte[] imageContent = null;
      var imgService = new ImageService(m_cacheId.SessionId);
      imgService.DocumentId = m_cacheId.DocumentId;
      imgService.PageId = m_cacheId.PageId;
      imgService.RevisionId = m_cacheId.RevisionId;
      imgService.FileTypeId = m_cacheId.FileTypeId;
      imgService.ScalePercent = 100;
      imgService.Rotation = m_cacheId.Rotation;
      imgService.Overlay = m_cacheId.Overlay;
      imgService.Invert = m_cacheId.Invert;
      imgService.FlipX = false;
      imgService.FlipY = false;
      imgService.FitWidth = false;
      imgService.FitWindow = false;
      imgService.ClientWidth = 700;
      imgService.ClientHeight = 850;
      imgService.IsIDOLHighlightedImage = false;
      imgService.IDOLHighlightText = string.Empty;
      imageContent = imgService.DirectImageBytes();
      contentType = imgService.ContentType;
      return imageContent;
    }

    private Bitmap ConvertToBitmap(byte[] bmp)
    {
      if (null != bmp)
      {
        // The Bitmap type converter decodes the icon bytes in any format GDI+ can read.
        TypeConverter tc = TypeDescriptor.GetConverter(typeof(Bitmap));
        return (Bitmap)tc.ConvertFrom(bmp);
      }
      return null;
    }

    private string GetContentType()
    {
      string retVal = "";
      switch (m_cacheId.FileTypeId)
      {
        //word documents
        case 12:
        case 15:
        case 101:
          retVal = "application/msword";
          break;
        //spreadsheets
        case 13:
          retVal = "application/vnd.ms-excel";
          break;
        //presentations
        case 14:
          retVal = "application/vnd.ms-powerpoint";
          break;
        //xml
        case 25:
          retVal = "application/ms-infopath.xml";
          break;
        //pdf
        case 16:
          retVal = "application/pdf";
          break;
        //html
        case 17:
        case 43:
          retVal = "text/html";
          break;
        //avi
        case 18:
          retVal = "video/avi";
          break;
        //wav
        case 20:
          retVal = "audio/wav";
          break;
        //xml schema
        case 32:
          retVal = "text/xml";
          break;
        //image/png
        default:
          retVal = "image/png";
          break;
      }
      return retVal;
    }
  }
}
