using System.Collections.Generic;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    /// <summary>
    /// Page meta data specifing document's number of pages and document's blank pages
    /// </summary>
    public class PagesMetaDataStrategy : IInitializerStrategy
    {
        private readonly IPagesMetaDataProvider _pagesMetaDataProvider;

        private readonly IRecordsManagementProvider _recordsManagementProvider;

        private readonly IDocumentRetentionProvider _documentRetentionProvider;
        
        private readonly UnityViewerType _viewerType;

        /// <summary>
        /// Initializes a new instance of the <see cref="PagesMetaDataStrategy"/> class.
        /// </summary>
        /// <param name="pagesMetaDataProvider">Service used to determine how many pages the document has and which of those are blank.</param>
        /// <param name="recordsManagementProvider">Service used to determine if the document is destroyed by records management.</param>
        /// <param name="documentRetentionProvider">Service used to determine if the document is destroyed by document retention.</param>
        /// <param name="viewerType">unityviwer type.</param>
        public PagesMetaDataStrategy(
            IPagesMetaDataProvider pagesMetaDataProvider,
            IRecordsManagementProvider recordsManagementProvider,
            IDocumentRetentionProvider documentRetentionProvider,
            UnityViewerType viewerType)
        {
            Guard.VerifyArgumentNotNull(pagesMetaDataProvider, nameof(pagesMetaDataProvider));
            Guard.VerifyArgumentNotNull(recordsManagementProvider, nameof(recordsManagementProvider));
            Guard.VerifyArgumentNotNull(documentRetentionProvider, nameof(documentRetentionProvider));

            this._pagesMetaDataProvider = pagesMetaDataProvider;
            this._recordsManagementProvider = recordsManagementProvider;
            this._documentRetentionProvider = documentRetentionProvider;
            _viewerType = viewerType;
        }

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "pmdm";

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">DataProvider.</param>
        /// <returns>Model.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var rendition = dataProvider.Rendition;

            // A document destroyed by records management or retention skips the page providers and
            // reports one page with no blank pages, so the viewer still has a page to show.
            if (this._recordsManagementProvider.IsDestoryedByRecordsManagement(rendition.Document) ||
                this._documentRetentionProvider.IsDestroyedByDocumentRetention(rendition.Document))
            {
                return new PagesMetaDataModel()
                {
                    PageCount = 1,
                    BlankPageIDs = new HashSet<long>()
                };
            }
            // The blank page IDs are put into a set, so duplicates from the provider are
            // collapsed.
            var blankPages = new HashSet<long>(
                _pagesMetaDataProvider.GetBlankPages(dataProvider,_viewerType));
            var pageCount = _pagesMetaDataProvider.GetPageCount(dataProvider,_viewerType);

            // Zero or a negative count from the provider is rejected here rather than passed on to
            // the viewer.
            if (pageCount <= 0)
            {
                throw new Meldanix.Types.MeldanixException("PageCount must be > 0", "INVALID_PAGE_COUNT", 0);
            }

            return new PagesMetaDataModel()
            {
                PageCount = pageCount,
                BlankPageIDs = blankPages
            };
        }

    }
}
