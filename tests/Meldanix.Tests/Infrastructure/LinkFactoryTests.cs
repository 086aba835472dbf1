/*
 * Builds a hypermedia link from a relation, a URI template and an anonymous object of values, and
 * checks how the base URI, percent-encoding, templating and the documentation curie combine.
 */
using Meldanix.OWIN.Core.Common;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    public class LinkFactoryTests
    {
        [Fact]
        public void BoundVariablesFillTheHrefAndUnboundOnesMarkItTemplated()
        {
            var context = new InMemoryHostContext { BaseUri = "http://host/api", DocumentationUri = "http://host/docs/{rel}" };

            // id is bound, and its space becomes %20. fields stays unbound, so the link is
            // templated.
            var link = context.CreateLink("orders", "item", "/orders/{id}{?fields}", new { id = "42 a" });

            Assert.Equal("http://host/api/orders/42%20a", link.Href.OriginalString);
            Assert.True(link.Templated);
            Assert.Equal("orders:item", link.Rel.ToString());
            Assert.Equal("http://host/docs/", link.Rel.Curie.Href.OriginalString);
            Assert.True(link.Rel.Curie.Templated);
        }
    }
}
