namespace Meldanix.Unity.ApplicationEnabler
{
    /// <summary>
    ///     Contains result information about the current <see cref="ScrapeEvent"/>.
    /// </summary>
    public class ApplicationEnablerScrapeEventResults
    {
        /// <summary>
        ///     Gets the return scrape event
        /// </summary>
        public ScrapeEvent ScrapeEvent { get; internal set; }

        internal ApplicationEnablerScrapeEventResults(ScrapeEvent scrapeEvent)
        {
            ScrapeEvent = scrapeEvent;
        }
    }
}
