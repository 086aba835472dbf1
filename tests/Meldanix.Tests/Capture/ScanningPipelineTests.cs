using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Scanning.Messages;
using Meldanix.Scanning.Pipeline;
using Meldanix.ServiceModel.Messages;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The scanning pipeline as the scanning service builds it for a native scan: the delete-last-page
    /// filter, then pages per document, then the storage step that takes all pages at the end.
    /// </summary>
    public class ScanningPipelineTests
    {
        /// <summary>Stands in for the scan storage: takes the gathered pages, answers their messages.</summary>
        private sealed class Storage : IFilter<IList<IPageInfo>, Message>
        {
            public IList<IPageInfo> Pages;
            public bool IsThreadSafe => false;
            public Task<IEnumerable<Message>> ApplyAsync(IList<IPageInfo> pages)
            {
                Pages = pages;
                return Task.FromResult(pages.SelectMany(p => p.Messages));
            }
            public IEnumerable<Message> Complete() => Enumerable.Empty<Message>();
        }

        [Fact]
        public void APageDeletedByTheNextPageIsMarkedAndNotCountedTowardsItsDocumentsPageLimit()
        {
            var storage = new Storage();
            var pipeline = new Pipeline<IPageInfo, Message>(
                new IFilter<IPageInfo>[] { new DeleteLastPageFilter(), new PagesPerDocumentFilter() }, storage, CancellationToken.None);
            for (int n = 1; n <= 4; n++)
            {
                // Page 3 asks to delete page 2.
                pipeline.Post(new PageInfo { PageNumber = n, PagesPerDocument = 2, ShouldDeleteLastPage = n == 3 });
            }
            // As the service's TryComplete polls: the pipeline completes once its output is drained.
            pipeline.Complete();
            var messages = new List<Message>();
            for (int poll = 0; poll < 100 && !pipeline.Completion.IsCompleted; poll++)
            {
                messages.AddRange(pipeline.ConsumePendingOutput());
                pipeline.Completion.Wait(100);
            }
            Assert.True(pipeline.Completion.IsCompleted);

            var pages = storage.Pages;
            Assert.Equal(new long[] { 1, 2, 3, 4 }, pages.Select(p => p.PageNumber));
            Assert.Equal(new[] { false, true, false, false }, pages.Select(p => p.IsMarkedForDeletion));
            // Pages 1 and 3 fill the first document; page 4 starts the next.
            Assert.Same(pages[0].Document, pages[1].Document);
            Assert.Same(pages[0].Document, pages[2].Document);
            Assert.NotSame(pages[0].Document, pages[3].Document);

            Assert.Equal(new[] { "1 DocumentStartedByPageLimitMessage", "2 PageDeletedByUserMessage", "4 DocumentStartedByPageLimitMessage" },
                messages.Select(m => ((UserVisibleMessage)m).PageNumber + " " + m.GetType().Name));
        }

        [Fact]
        public void PagesWithoutAPageCountStayInOneDocument()
        {
            var filter = new PagesPerDocumentFilter();
            var pages = new[] { 1, 2, 3 }.Select(n => new PageInfo { PageNumber = n }).ToList();
            foreach (var page in pages)
                filter.ApplyAsync(page).Wait();

            Assert.All(pages, p => Assert.Same(pages[0].Document, p.Document));
            Assert.Single(pages.SelectMany(p => p.Messages));
        }
    }
}
