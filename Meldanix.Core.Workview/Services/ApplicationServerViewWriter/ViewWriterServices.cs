using System.IO;
using Meldanix.Services.Common.Services.Http;

namespace Meldanix.Core.Workview.Services.ApplicationServerViewWriter
{
    /// <summary>
    /// HTTP service methods of the WorkView viewer. HttpServiceMethodRegistry finds this class by
    /// name and registers each public static method that takes one HttpServiceContext as the route
    /// WorkView\ViewWriter\[method name].
    /// </summary>
    public static class ViewWriterServices
    {
        /// <summary>
        /// The viewer's theme stylesheets are embedded beside its print.css and style.css.
        /// </summary>
        private const string ThemesResourcePath = "Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Resources.Themes.";

        /// <summary>
        /// Serves the stylesheet that the viewer's header links as
        /// WorkView/ViewWriter/Styles/HttpServiceHandler.ashx?file=clienttheme.min.css (or theme.css).
        /// A file that is not among the viewer's themes gets 404.
        /// </summary>
        public static void Styles(HttpServiceContext context)
        {
            string file = context.Get("file");
            Stream stream = string.IsNullOrEmpty(file) ? null
                : typeof(ViewWriterServices).Assembly.GetManifestResourceStream(ThemesResourcePath + file);

            if (stream == null)
            {
                context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
                return;
            }

            using (stream)
            {
                context.Response.ContentType = "text/css";
                context.Response.StatusCode = (int)HttpStatusCodes.OK;
                stream.CopyTo(context.Response.Stream);
            }
        }
    }
}
