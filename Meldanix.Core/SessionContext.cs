/*
 * Wraps a Session and hands out helpers bound to it: MIME types, file type contexts, HTML form
 * renderers, text parsers and font settings. Lookups that depend on configuration are keyed on the
 * session's data source name, so the same request can give different results for different data
 * sources.
 */
using Meldanix.Common;
using Meldanix.Core.PageHandler.Context;
using Meldanix.Core.PageHandler.Context.Interfaces;
using Meldanix.Core.Text;
using Meldanix.Drawing;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    internal class SessionContext : ISessionContext
    {
        public Session Session { get; private set; }

        public string DataSourceName
        {
            get { return Session.DataSourceName; }
        }

        public string GetContentType(FileTypes fileType)
        {
            // Looks up the extension and MIME pair for this data source and file type and returns
            // only its MimeType.
            return FileTypeToExtensionMimeTypeMap.GetFileTypeToExtensionMimeType(DataSourceName, fileType).MimeType;
        }

        public SessionContext(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            Session = session;
        }

        /// <summary>
        /// Returns a new FileTypeContext each call, holding the FileType resolved for this data
        /// source.
        /// </summary>
        public IFileTypeContext GetFileTypeContext(FileTypes fileType)
        {
            FileType tmpFileType = FileType.FromID(Session.DataSourceName, fileType);
            return new FileTypeContext()
                {
                    FileType = tmpFileType
                };
        }

        public IHtmlFormRenderer GetHtmlFormRenderer(IRenditionContext renditionContext, IDocumentPageContext page, IGetPageProperties properties)
        {
            return new Meldanix.Core.PageHandler.Context.HtmlFormRenderer(Session, renditionContext, page, properties);
        }

        public ITextDocumentParser GetTextDocumentParser(IRenditionContext renditionContext)
        {
            return new TextDocumentParser(Session, renditionContext.Rendition);
        }

        public FontSettings GetFontSettings(long fontID)
        {
            // Any font ID of zero or below is replaced by 1; e.g. 0 or -5 become 1, while 7 stays
            // 7.
            return FontUtility.GetFontInfo(Session.DataSourceName, fontID > 0 ? fontID : 1/*The system font*/);
        }
    }
}
