using System;
using System.Web.SessionState;

using Meldanix.Applications.Web.Handlers;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.Viewer
{
  /// <summary>
  /// This http handler sends a thumbnail representing a OnBase document back to the client.
  /// The intended use of this handler is to display thumbnails on a page by using the HTML
  /// &lt;img&gt; tag. The request must contain an id parameter (in the query string)
  /// which contains the OnBase documentid of the document to get the thumbnail for.
  /// </summary>
  public class ThumbnailHandler : MeldanixBaseHandler, IReadOnlySessionState
  {
    /// <summary>
    /// This Http handler accepts GET requests whose parameters are a documentid and a thumbnail
    /// type, and returns the corresponding document thumbnail image given the documentid.
    /// </summary>
    protected override void ProcessHandlerRequest(System.Web.HttpContext context)
    {
      // Any failure, such as a missing or non-numeric id, is written to the error viewer and no
      // image is sent.
      try
      {
        long docHandle = Convert.ToInt64(context.Request.QueryString["id"]);
        // An unparsable or missing type is ignored, and dispType keeps the enum's default value.
        Enum.TryParse(context.Request.QueryString["type"], out Thumbnails.DisplaySize dispType);

        byte[] buffer = Thumbnails.ThumbnailProvider.GetImageBytes(docHandle, dispType);
        context.Response.ContentType = "image/png";
        context.Response.OutputStream.Write(buffer, 0, buffer.Length);
      }
      catch (Exception exception)
      {
        ErrorViewerWriter.Write(exception, true);
      }
    }

    /// <summary>
    /// Defines whether this Http handler instance can be reused
    /// </summary>
    public override bool IsReusable
    {
      get
      {
        // Reuse is allowed because the request handling keeps no instance state.
        return true;
      }
    }
  }
}
