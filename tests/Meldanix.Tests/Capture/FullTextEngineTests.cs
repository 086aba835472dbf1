using System.IO;
using System.Reflection;
using System.Text;
using Meldanix.Core.FullText;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The full-text engine's indexing run and the data source that feeds queued items to the
    /// indexer; in memory.
    /// </summary>
    public class FullTextEngineTests
    {
        private sealed class Item : FullTextData
        {
            public string Text;
            public override Stream GetStream(Meldanix.Common.Core.FullText.ContentType format) =>
                Text == null ? throw new IOException("unreadable") : new MemoryStream(Encoding.UTF8.GetBytes(Text));
        }

        [Fact]
        public void AnUnreadableItemIsSkippedAndTheNextItemOfTheBatchIsIndexed()
        {
            var source = new DTDataSource();
            source.Add(new Item { SourceName = "doc:1" });
            source.Add(new Item { SourceName = "doc:2", Text = "second" });

            Assert.True(source.GetNextDoc());
            Assert.Equal("doc:2", source.DocName);
            Assert.False(source.GetNextDoc());
        }

        [Fact]
        public void AFailedRunReturnsFromTheTimerCallback()
        {
            var engine = new Engine("NoSuchDataSource");
            // The timer callback, as the thread pool calls it; the data source cannot be reached.
            typeof(Engine).GetMethod("Process", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engine, new object[] { null });
            engine.Stop();
        }
    }
}
