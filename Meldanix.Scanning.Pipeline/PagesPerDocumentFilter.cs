/*
 * Assigns each page to a document, starting a new one when the user asks, the page limit is
 * reached, the page brings a different document, or no document is known yet. Between calls it
 * remembers the current document, its count of non-deleted pages, the last limit and the last
 * duplex setting. Pages must therefore be applied one at a time in scan order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.Pipeline
{
    public class PagesPerDocumentFilter : IFilter<IPageInfo>, IFilter<IPageInfo, IPageInfo>
    {
        public bool IsThreadSafe => false;

        /// <summary>
        /// Starts at long.MaxValue, so no limit applies until a page supplies one.
        /// </summary>
        private long _pagesPerDocument = long.MaxValue;

        private DocumentInfo _currentDocument;
        private long _currentDocumentPageCount;

        private bool? _adjustDuplex;

        public PagesPerDocumentFilter()
        {
        }

        private void Apply(IPageInfo page)
        {
            // A limit change counts only when the old or new value is int.MaxValue or
            // long.MaxValue: going from 5 to 10 does not start a document, but going from
            // long.MaxValue to 5 does. Any change of AdjustDuplex after the first page also
            // counts.
            var pagesPerDocumentChanged = (_adjustDuplex != null && _adjustDuplex != page.AdjustDuplex) ||
                                          (page.PagesPerDocument != null && _pagesPerDocument != page.PagesPerDocument &&
                                           (_pagesPerDocument == int.MaxValue ||
                                            _pagesPerDocument == long.MaxValue ||
                                            page.PagesPerDocument == int.MaxValue ||
                                            page.PagesPerDocument == long.MaxValue));

            _adjustDuplex = page.AdjustDuplex;

            _pagesPerDocument = page.PagesPerDocument ?? _pagesPerDocument;
            _currentDocument = _currentDocument ?? page.Document;

            var documentDeteminationRequired = page.Document == null && _currentDocument == null;

            // With AdjustDuplex a split happens only on odd page numbers: with a limit of 2, pages
            // 1 and 2 fill a document and page 3 starts the next.
            var pagesPerDocumentExceeded =
                    _currentDocumentPageCount >= _pagesPerDocument && (!page.AdjustDuplex || (page.PageNumber % 2 == 1));

            var documentChanged = page.Document != null && !Equals(_currentDocument, page.Document);

            if (page.ShouldStartNewDocument)
            {
                page.Document = DocumentInfo.CreateNew(page);
                _currentDocumentPageCount = 0;
                page.Messages.Add(new DocumentStartedByUserMessage(page.PageNumber));
            }
            else if (pagesPerDocumentChanged || documentDeteminationRequired || pagesPerDocumentExceeded ||
                     documentChanged || page.ShouldDeleteLastDocument)
            {
                page.Document = DocumentInfo.CreateNew(page);
                _currentDocumentPageCount = 0;
                page.Messages.Add(new DocumentStartedByPageLimitMessage(page.PageNumber));
            }
            else
            {
                page.Document = _currentDocument;
            }

            _currentDocument = page.Document;

            // Pages marked for deletion are not counted toward the limit.
            if (!page.IsMarkedForDeletion)
            {
                _currentDocumentPageCount++;
            }
        }

        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            Apply(page);
            return Task.FromResult((IEnumerable<IPageInfo>)new[] {page});
        }

        public IEnumerable<IPageInfo> Complete() => Enumerable.Empty<IPageInfo>();
    }
}
