/*
 * Builds a ScrapeEvent from one screen, a KEYWORD and a SEARCHKEYWORD that share id 105 under
 * different names, and a DOCTYPE, then checks the parsed screen id, the keyword list and the
 * summary XML in XMLSIK.
 */
using Meldanix.Applications.AppEnabler.Connector;
using Xunit;

namespace Meldanix.Tests.AppEnabler
{
    // A scrape event's XML as the App Enabler connector hands it to part 151's ScrapeEvent.
    public class ScrapeEventTests
    {
        [Fact]
        public void KeywordSummaryKeepsTheShortestNameOfEachKeywordAndEscapesItsValue()
        {
            var scrapeEvent = new ScrapeEvent("<SCRAPE><SCREEN name='Lookup' id='17'/>"
                + "<KEYWORD id='105' name='Account Number' value='A&amp;B' indexonly='0' dataType='1'/>"
                + "<SEARCHKEYWORD id='105' name='Acct' value='A&amp;B' indexonly='0' dataType='1'/>"
                + "<DOCTYPE id='12' name='Invoice'/></SCRAPE>");

            Assert.Equal("17", scrapeEvent.Screen.ID);
            // Both keyword elements are listed, so the KEYWORD and the SEARCHKEYWORD with the same
            // id are not merged at this stage.
            Assert.Equal(2, scrapeEvent.KeywordList.Count);
            // Only one KEYWORD line is left in the summary, under the shorter name, Acct (4
            // characters against 14). The value A&B is escaped again as A&amp;B. The expected
            // string also pins the CRLF breaks and the double space before dataType.
            Assert.Equal("<SCRAPE>\r\n<KEYWORD id=\"105\" name=\"Acct\" value=\"A&amp;B\" indexonly=\"0\"  dataType=\"1\" />\r\n"
                + "<DOCTYPE id=\"12\" name=\"Invoice\"/></SCRAPE>", scrapeEvent.XMLSIK);
        }
    }
}
