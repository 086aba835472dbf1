/*
 * Sets the inline edit option on a filter view item, then checks that it lands in the flags of the
 * filter record passed in and that the property reads back true.
 */
using Meldanix.Providers;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.Solutions;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The options of a view's items, kept in their records' flags.
    /// </summary>
    public class ViewItemTests
    {
        [Fact]
        public void AFilterItemsOptionIsStoredInItsRecord()
        {
            var record = new FenteLor.rmviewitemfilter();
            var item = new ViewItemFilter("ds", new FenteLor.rmviewitem(), Fakes.Of<IV2StyleProvider>(), Fakes.Of<ILocalizedConfigItemProvider>(), null, record);

            item.IsInlineEdit = true;

            // The record starts with flags 0, so after the set they equal the InlineEdit value
            // alone.
            Assert.Equal((long)FilterOption.InlineEdit, record.flags);
            Assert.True(item.IsInlineEdit);
        }
    }
}
