/*
 * Creates the internal HTMLTextSearchResults over an in-memory UTF-8 page and checks that a search
 * for "Invoice" yields exactly one hit, on page 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class HtmlTextSearchTests
    {
        [Fact]
        public void AnHtmlPageHoldingTheTextGivesOneHit()
        {
            var page = new MemoryStream(Encoding.UTF8.GetBytes("<html><head><title>T</title></head><body><p>Invoice 42</p></body></html>"));
            var results = (ITextSearchResults)Activator.CreateInstance(
                typeof(ITextSearchResults).Assembly.GetType("Meldanix.Core.HTML.HTMLTextSearchResults"),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { page, "Invoice" }, null);

            // Take(3) lets Single detect a second hit without enumerating the whole result.
            Assert.Equal(0L, results.Take(3).Single().Page);
        }
    }
}
