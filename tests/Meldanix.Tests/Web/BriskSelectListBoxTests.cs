/*
 * Feeds a multiple-selection list box of three items a post through IPostBackDataHandler. The post
 * has two entries under the list's own ID, giving that key the values 1 and 3, as a browser posts
 * a multi-select. The test expects exactly items 1 and 3 selected, with item 2 left unselected.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>106's BriskSelect list box reading its posted selection.</summary>
    public class BriskSelectListBoxTests
    {
        [Fact]
        public void EveryPostedValueOfAMultipleSelectionIsSelected()
        {
            var list = new Meldanix.Controls.Web.BriskSelect.ListBox { ID = "docs", SelectionMode = ListSelectionMode.Multiple };
            list.Items.Add(new ListItem("Invoice", "1"));
            list.Items.Add(new ListItem("Receipt", "2"));
            list.Items.Add(new ListItem("Letter", "3"));

            ((IPostBackDataHandler)list).LoadPostData("docs", new NameValueCollection { { "docs", "1" }, { "docs", "3" } });

            // The expected values follow item order, not post order.
            Assert.Equal(new[] { "1", "3" }, list.Items.Cast<ListItem>().Where(i => i.Selected).Select(i => i.Value));
        }
    }
}
