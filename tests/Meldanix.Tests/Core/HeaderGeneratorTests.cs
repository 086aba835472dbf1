/*
 * Checks how HeaderGenerator parses a leading header line. An EmailHeader line sets the mail
 * priority and is cut from the body. For the OnBase header, the last of several Header lines gives
 * the header text.
 */
using System.Net.Mail;
using Meldanix.Core.Distribution;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class HeaderGeneratorTests
    {
        [Fact]
        public void EmailHeaderLineSetsThePriorityAndLeavesTheBody()
        {
            var generator = new HeaderGenerator();

            Assert.True(generator.TryGenerateNormalHeader("\\EmailHeader X-Priority: 1\nHello", out MailPriority priority, out string body));
            Assert.Equal(MailPriority.High, priority);
            Assert.Equal("Hello", body);

            // Importance: low is read as well as X-Priority, and it maps to MailPriority.Low.
            Assert.True(generator.TryGenerateNormalHeader("\\EmailHeader Importance: low\nHi", out priority, out body));
            Assert.Equal(MailPriority.Low, priority);
        }

        [Fact]
        public void OnBaseHeaderIsTakenFromTheLastHeaderLine()
        {
            var generator = new HeaderGenerator();

            Assert.True(generator.TryGenerateOnBaseHeader("\\Header A\r\n\\Header DocType=5\r\nBody", out string header, out string body));
            Assert.Equal(" DocType=5", header);
            Assert.Equal("Body", body);

            // With no header line, the call returns false and still hands back the whole text as
            // the body.
            Assert.False(generator.TryGenerateOnBaseHeader("Body only", out header, out body));
            Assert.Equal("Body only", body);
        }
    }
}
