namespace Meldanix.Unity.ApplicationEnabler
{
    using System;

    /// <summary>
    ///     Provides data for the application enabler scrape event.
    /// </summary>
    public class ApplicationEnablerScrapeEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets the results by EventType.  See instance classes <see cref="ApplicationEnablerScrapeEventResults"/>
        /// </summary>
        public ApplicationEnablerScrapeEventResults Results { get; internal set; }

        /// <summary>
        ///     Gets which <see cref="ScrapeEvent"/> could be returned.
        /// </summary>
        public ScrapeEvent ScrapeEvent { get; internal set; }

        /// <summary>
        ///     Gets or sets which <see cref="ApplicationEnablerScrapeScriptResults"/> to process on return.
        /// </summary>
        public ApplicationEnablerScrapeScriptResults ScriptResults
        {
            get
            {
                return _scriptResult;
            }

            set
            {
                if (value == null)
                {
                    // Null is refused so the result read back is always one of the defined
                    // outcomes.
                    throw ArgumentExceptions.ObjectNull("value");
                }

                _scriptResult = value;
            }
        }

        /// <summary>
        /// Defaults to Continue so a script that sets nothing lets the scrape go on.
        /// </summary>
        ApplicationEnablerScrapeScriptResults _scriptResult = ApplicationEnablerScrapeScriptResults.Continue;

        internal ApplicationEnablerScrapeEventArgs(ScrapeEvent scrapeEvent)
        {
            ScrapeEvent = scrapeEvent;
            // Results share the same ScrapeEvent as the args.
            Results = new ApplicationEnablerScrapeEventResults(scrapeEvent);
        }
    }
}
