/*
 * Sanitizes an iframe that has inline srcdoc content and no src, under the All sandbox type, and
 * checks that the output carries sandbox="allow-scripts".
 */
using Meldanix.Applications.Web.Security;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>The HTML editor's sanitizer, with iframes kept in a sandbox.</summary>
    public class HtmlEditorSanitizerTests
    {
        [Fact]
        public void AnIframeWithInlineContentAndNoSourceIsSandboxed()
        {
            string html = HtmlEditorSanitizer.SanitizeHtml("<p>Agenda</p><iframe srcdoc=\"Minutes\"></iframe>",
                HtmlEditorSanitizer.IFrameSandboxType.All);

            Assert.Contains("sandbox=\"allow-scripts\"", html);
        }
    }
}
