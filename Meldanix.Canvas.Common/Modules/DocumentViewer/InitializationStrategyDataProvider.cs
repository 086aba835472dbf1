/*
 * Builds the per-request state that document viewer initializers read: the rendition found from
 * the document, revision and rendition IDs, plus permission, read-only, full-text, text encoding
 * and style sheet settings. Instances come only from CreateDataProvider, which looks up the
 * rendition and picks one of four outcomes: not found, deleted and viewable, deleted and not
 * viewable, or normal.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer
{
    public class InitializationStrategyDataProvider
    {
        /// <summary>
        /// False when the rendition lookup returned null, or when the document is deleted and the
        /// caller may not view deleted documents; callers then return an error element instead of
        /// initializing.
        /// </summary>
        public bool HasPermission { get; private set; }

        public IRendition Rendition { get; private set; }

        public bool IsFullText { get; private set; }

        public bool ForceReadOnly { get; set; }

        public int TextEncoding { get; private set; }

        public UnityViewerDisplayType DisplayType { get; set; }

        public long XmlStyleSheet { get; set; }

        /// <summary>
        /// HasPermission defaults to true, and TextEncoding and XmlStyleSheet default to 0, which
        /// the denied paths below rely on by passing only four arguments.
        /// </summary>
        private InitializationStrategyDataProvider(
            IRendition rendition,
            bool forceReadOnly,
            bool isFullText,
            bool hasPermission = true,
            int textEncoding = 0,
            long xmlStyleSheet = 0)
        {
            Rendition = rendition;
            ForceReadOnly = forceReadOnly;
            HasPermission = hasPermission;
            IsFullText = isFullText;
            TextEncoding = textEncoding;
            XmlStyleSheet = xmlStyleSheet;
        }

        public static InitializationStrategyDataProvider CreateDataProvider(
            IRenditionProvider renditionProvider,
            InitializationProperties properties)
        {
            Guard.VerifyArgumentNotNull(renditionProvider);
            Guard.VerifyArgumentNotNull(properties);

            var rendition = renditionProvider.FromIDs(properties.DocumentID, properties.RevisionID, properties.RenditionID);

            // A missing rendition counts as no permission, and Rendition stays null in the result,
            // so callers testing either HasPermission or Rendition == null take the same error
            // branch.
            if (rendition == null)
            {
                ErrorViewerWriter.Write(0, "User does not have permission to view document.\nRendition ID: " + properties.RenditionID.ToString() + "\nDocument ID: " + properties.DocumentID.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
                return new InitializationStrategyDataProvider(rendition, properties.ForceReadOnly, false, false);
            }

            if (rendition.Document.Status == DocumentStatus.Deleted)
            {
                if (properties.CanViewDeletedDocument)
                {
                    // A deleted but viewable document is always read-only, whatever
                    // properties.ForceReadOnly says, and full-text display is turned off.
                    return new InitializationStrategyDataProvider(rendition, true, false ,true, properties.TextEncoding, properties.XmlStyleSheet);
                }
                ErrorViewerWriter.Write(0, $"The current document is deleted {rendition.Document.ID}", Microsoft.Extensions.Logging.LogLevel.Error);
                return new InitializationStrategyDataProvider(rendition, true, false, false);
            }

            // Normal path: every request setting is copied through unchanged.
            return new InitializationStrategyDataProvider(rendition, properties.ForceReadOnly, properties.IsFullText, true, properties.TextEncoding, properties.XmlStyleSheet);
        }
    }
}
