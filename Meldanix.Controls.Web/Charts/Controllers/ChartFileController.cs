/*
 * Turns a base64 PNG posted by a browser into a downloadable file through a token handshake.
 * Create decodes the image, flattens it onto white, re-encodes it as PNG and stores the bytes in
 * SecurityTokenMap, returning the token. Get then exchanges that token for the stored bytes as a
 * PNG attachment, and Delete drops a token that will not be fetched. The actions share state only
 * through SecurityTokenMap, so a token resolves only after Create has run.
 */
namespace Meldanix.Controls.Web.Charts.Controllers
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Web.Http;
    using Meldanix.Applications.Web.Security;
    using Meldanix.Logging.Legacy;
    using Meldanix.Controls.Web.Charts.Models;
    using System.Web;

    /// <summary>
    /// Provides charting actions as API methods.
    /// For more on ASP.NET Web API controllers, see http://www.asp.net/web-api/overview/using-web-api/using-web-api-with-aspnet-mvc
    /// </summary>
    /// <remarks>Supported by core libraries: Meldanix.Controls.Web.Charts.</remarks>
    public class ChartFileController : ApiController
    {
        [HttpGet]
        public HttpResponseMessage Get(string token)
        {
            // Defaults to 400 Bad Request; only a non-null lookup below turns it into 200 with the
            // image.
            HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.BadRequest);
            // The cast expects the ByteArrayContent that Create stores; any other stored type
            // throws InvalidCastException.
            ByteArrayContent fileByteArrayContent = (ByteArrayContent)SecurityTokenMap.RetrieveAndRemove(token);
            if (fileByteArrayContent != null)
            {
                response.Content = fileByteArrayContent;
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("image/png");
                response.StatusCode = HttpStatusCode.OK;
                response.Content.Headers.Add("Content-Disposition", "attachment; filename=ChartFile.png");
            }
            return response;
        }

        [HttpPost]
        public string Create([FromBody] ChartFileModel chartFileModel)
        {
            string token = string.Empty;
            if (StringUtils.IsNotNullOrEmpty(chartFileModel.Base64))
            {
                // Only this exact data-URL prefix is stripped; other strings are decoded as they
                // are, and invalid base64 makes FromBase64String throw FormatException.
                chartFileModel.Base64 = chartFileModel.Base64.Replace("data:image/png;base64,", "");
                byte[] bytes = Convert.FromBase64String(chartFileModel.Base64);
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // The source stream stays open until the images are disposed, because a GDI+
                    // image loaded from a stream needs that stream for its lifetime.
                    using (Image sourceImage = Image.FromStream(ms))
                    using (Image image = SetBackgroundColor(sourceImage, Color.White))
                    using (var memoryStream = new MemoryStream())
                    {
                        image.Save(memoryStream, ImageFormat.Png);
                        ByteArrayContent imageContent = new ByteArrayContent(memoryStream.ToArray());
                        token = SecurityTokenMap.CreateToken(imageContent);
                    }
                }
            }
            return token;
        }

        [HttpPost, Route("api/ChartFile/Delete/{token}")]
        public void Delete(string token)
        {
            if (StringUtils.IsNotNullOrEmpty(token))
            {
                SecurityTokenMap.Remove(token);
            }
        }

        private Image SetBackgroundColor(Image image1, Color color)
        {
            // The new bitmap has the source's pixel size and is cleared to the given color before
            // the source is drawn on top, so transparent chart pixels come out in that color. The
            // caller owns and disposes the returned bitmap.
            Bitmap backgroundBlack = new Bitmap(image1.Width, image1.Height);
            Rectangle newSize = new Rectangle(Point.Empty, image1.Size);
            using (Graphics gfx = Graphics.FromImage(backgroundBlack))
            {
                gfx.Clear(color);
                gfx.DrawImageUnscaled(image1, 0, 0);
            }
            return backgroundBlack;
        }
    }
}
