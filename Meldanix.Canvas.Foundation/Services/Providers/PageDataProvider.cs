/*
 * Fetches the first page of a rendition in a caller-chosen content type, for a viewer's initial
 * page data, with the overlay always prevented.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using System.Text;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal class PageDataProvider : IDefaultPageDataProvider
    {
        public PageData GetDefaultPageData(
            InitializationStrategyDataProvider dataProvider, 
            long contentType = 0)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var rendition = (Rendition)dataProvider.Rendition;

            DocumentPage page = rendition.Pages[0];
            var pdp = new DocumentDataProvider(rendition.Document.Session);
            // The default of 0 is cast straight to ContentType, so callers that omit it get the
            // enum member whose value is 0.
            var desiredContentType = (ContentType)contentType;
            var getPageProperties = new GetPageProperties();

            getPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.PreventOverlay;
            getPageProperties.GeneralProperties.ContentType = desiredContentType;

            // A positive encoding from the data provider wins, otherwise the rendition's code page
            // is used. The encoding is always set here, even when it matches the rendition's own.
            int transferEncoding = dataProvider.TextEncoding > 0
                ? dataProvider.TextEncoding
                : rendition.TextEncoding.CodePage;

            getPageProperties.TextProperties.TextEncoding = Encoding.GetEncoding(transferEncoding);

            long xmlStylesheetToUse = dataProvider.XmlStyleSheet;

            // The user-selected XML stylesheet ID is passed through unchanged.
            getPageProperties.HtmlProperties.UserSelectedStyleSheetId = xmlStylesheetToUse;

            // This sets the page number to -1 on the shared first-page object for annotated
            // converted text. The original page number is restored once the request returns.
            var originalPageNumber = page.Page;
            if (desiredContentType == ContentType.AnnotatedRedactedConvertedText)
            {
                page.Page = -1;
            }

            try
            {
                return pdp.GetPage(page.Rendition, page, getPageProperties);
            }
            finally
            {
                // This runs whether GetPage returns or throws, so the shared page object never
                // keeps -1 afterwards.
                page.Page = originalPageNumber;
            }

        }
                        
    }
}
