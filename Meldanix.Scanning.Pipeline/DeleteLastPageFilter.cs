/*
 * Holds pages back so that a delete request carried by a later page can mark pages already
 * scanned, then releases them in arrival order. In simplex mode each page releases the one before
 * it. In duplex mode the next page releases the held pair. The current page is always left
 * pending, so Complete must be called at the end to release the last one or two pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Scanning.Messages;

namespace Meldanix.Scanning.Pipeline
{
    public class DeleteLastPageFilter : IFilter<IPageInfo>, IFilter<IPageInfo, IPageInfo>
    {
        public bool IsThreadSafe => false;

        /// <summary>
        /// Pages waiting to be released; emptied each time they are returned.
        /// </summary>
        private readonly List<IPageInfo> _pendingPagesList = new List<IPageInfo>();

        public DeleteLastPageFilter()
        {
        }

        private IEnumerable<IPageInfo> Apply(IPageInfo page)
        {
            var output = Enumerable.Empty<IPageInfo>();

            if (page.IsDuplex)
            {
                // Duplex flags are read only on a page that arrives while two are held: pages 1
                // and 2 are held, page 3 releases them, and page 4 is simply added.
                if (_pendingPagesList.Count >= 2)
                {
                    var pagesToDelete = new IPageInfo[0];

                    if (page.ShouldDeleteLastPage)
                    {
                        pagesToDelete = _pendingPagesList.TakeLast(2).ToArray();
                    }
                    else if (page.ShouldDeleteLastImage)
                    {
                        // Marks the last held page together with the current page; the current
                        // page stays pending and is released later, already marked.
                        pagesToDelete = new[] {_pendingPagesList.Last(), page};
                    }

                    foreach (var pageInfo in pagesToDelete)
                    {
                        pageInfo.IsMarkedForDeletion = true;
                        pageInfo.Messages.Add(new PageDeletedByUserMessage(pageInfo.PageNumber));
                    }

                    output = _pendingPagesList.ToList();
                    _pendingPagesList.Clear();
                }
            }
            else
            {
                if (page.ShouldDeleteLastPage || page.ShouldDeleteLastImage)
                {
                    // In simplex mode at most one page is ever held, so this is the page just
                    // before the current one; it is null for the first page.
                    var lastPage = _pendingPagesList.LastOrDefault();
                    if (lastPage != null)
                    {
                        lastPage.IsMarkedForDeletion = true;
                        lastPage.Messages.Add(new PageDeletedByUserMessage(lastPage.PageNumber));
                    }
                }

                output = _pendingPagesList.ToList();
                _pendingPagesList.Clear();
            }

            _pendingPagesList.Add(page);

            return output;
        }

        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            return Task.FromResult(Apply(page));
        }

        public IEnumerable<IPageInfo> Complete()
        {
            var remainingPages = _pendingPagesList.ToList();
            _pendingPagesList.Clear();
            return remainingPages;
        }
    }
}
