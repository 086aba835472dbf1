/*
 * Answers page count and blank-page questions for the viewer by choosing a strategy for each
 * request. The dispatcher builds a new strategy on every call. The OleObject viewer type and the
 * HTML, Document, OLE object, Office integration and Excel display types get OLE-style counting.
 * Destroyed objects get a fixed single page, and everything else reads the rendition's page list.
 * The text and OLE strategies take their count from a document properties query; the default
 * strategy reads the stored pages directly.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;
using Meldanix.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class PagesMetaDataProvider : IPagesMetaDataProvider
    {
        public IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            // The dispatcher checks for null once; the strategies themselves do not null-check the
            // data provider.
            return GetProvider(dataProvider, viewerType).GetBlankPages(dataProvider, viewerType);
        }

        public long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            return GetProvider(dataProvider, viewerType).GetPageCount(dataProvider, viewerType);
        }

        IPagesMetaDataProvider GetProvider(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            // The viewer type is checked before the display type, so an OleObject viewer gets OLE
            // counting whatever its display type.
            if(viewerType == UnityViewerType.OleObject)
                return new OLEPagesMetaDataProvider();

            switch (dataProvider.DisplayType)
            {
                case UnityViewerDisplayType.HTML:
                case UnityViewerDisplayType.Document:
                case UnityViewerDisplayType.OLEObject:
                case UnityViewerDisplayType.OfficeIntegration:
                case UnityViewerDisplayType.Excel:
                    return new OLEPagesMetaDataProvider();
                case UnityViewerDisplayType.DestroyedObject:
                    return new DestroyedPagesMetaDataProvider();
                default:
                    return new DefaultPagesMetaDataProvider();
            }
        }
    }

    /// <summary>
    /// A destroyed document is presented as one page with no blank pages.
    /// </summary>
    internal sealed class DestroyedPagesMetaDataProvider : IPagesMetaDataProvider
    {
        public IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            return Enumerable.Empty<long>();
        }

        public long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            return 1;
        }
    }

    internal sealed class DefaultPagesMetaDataProvider : IPagesMetaDataProvider
    {
        public IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            // LINQ evaluates this lazily, so the page list is read when the caller enumerates, not
            // when the method returns. The result holds page numbers, not indexes.
            return ((Rendition)dataProvider.Rendition).Pages.Where(p => p.IsBlank).Select(p => p.Page);
        }

        public long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            // Counts the rendition's stored page objects.
            return ((Rendition)dataProvider.Rendition).Pages.Count;
        }
    }

    /// <summary>
    /// Counts pages through a base-rendering properties query flagged for text, and never reports
    /// blank pages.
    /// </summary>
    internal sealed class TextPagesMetaDataProvider : IPagesMetaDataProvider
    {
        public IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            return Enumerable.Empty<long>();
        }

        public long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            var rendition = (Rendition)dataProvider.Rendition;
            var session = rendition.Document.Session;
            var parameters = new DocumentProperties.QueryParameters
            {
                GetPageCountForText = true
            };

            var props = DocumentProperties.GetDocumentProperties(
                session,
                rendition,
                DocumentProperties.QueryFlags.BaseRendering,
                parameters);

            // A zero or negative count is returned as it is, with no clamping.
            return props.RenderingInfo.PageCount;
        }
    }

    /// <summary>
    /// Counts pages through a base-rendering properties query flagged for OLE, and never reports
    /// blank pages.
    /// </summary>
    internal sealed class OLEPagesMetaDataProvider : IPagesMetaDataProvider
    {
        public IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            return Enumerable.Empty<long>();
        }

        public long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType)
        {
            var rendition = (Rendition)dataProvider.Rendition;
            var session = rendition.Document.Session;
            var parameters = new DocumentProperties.QueryParameters
            {
                GetPageCountForOLE = true
            };

            var props = DocumentProperties.GetDocumentProperties(
                session,
                rendition,
                DocumentProperties.QueryFlags.BaseRendering,
                parameters);

            var pageCount = props.RenderingInfo.PageCount;
            // A count of 0 or below is logged and replaced with 1; for example, a query returning
            // 0 makes the viewer show a single page.
            if(pageCount <= 0)
            {
                ErrorViewerWriter.WriteMessage("Page count returned was invalid, returning 1.");
                pageCount = 1;
            }

            return pageCount;
        }
    }
}
