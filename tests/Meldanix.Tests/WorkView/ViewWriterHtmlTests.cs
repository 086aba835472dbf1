/*
 * Renders HTML elements to strings and checks that special characters in attribute values are
 * escaped exactly once.
 */
using System.IO;
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The viewer's HTML elements as they write their attributes into the page.
    /// </summary>
    public class ViewWriterHtmlTests
    {
        [Fact]
        public void AttributeValuesAreEncodedOnce()
        {
            var image = new HTMLImg { Alt = "Smith & \"Sons\"" };
            var tab = new HTMLElement("div");
            tab.Data.Add("title", "Smith & Sons");

            // The & becomes &amp; and each quote becomes &quot;, with no second pass that would
            // turn &amp; into &amp;amp;.
            Assert.Equal("<img alt=\"Smith &amp; &quot;Sons&quot;\">", Render(image).Trim());
            // A Data entry renders as an attribute with the data- prefix.
            Assert.Contains(" data-title=\"Smith &amp; Sons\"", Render(tab));
        }

        private static string Render(HTMLElement element)
        {
            var text = new StringWriter();
            element.Render(new HtmlTextWriter(text));
            return text.ToString();
        }
    }
}
