/*
 * Holds the result keys for the scrape event script; its XML key has the same text as the
 * parameter key.
 */
#pragma warning disable IDE1006

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ApplicationEnabler
{
    internal class ResultNames
    {
        public static class IApplicationEnablerScrapeEventScript
        {
            public const string ScrapeEventXml = "ScrapeEventXml";
            public const string ScriptResult = "ScriptResult";
        }
    }
}
