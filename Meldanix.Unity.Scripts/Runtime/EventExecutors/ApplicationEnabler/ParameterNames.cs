/*
 * Holds the parameter key under which the scrape event script receives its event XML.
 */
#pragma warning disable IDE1006

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ApplicationEnabler
{
    internal class ParameterNames
    {
        public ParameterNames() { }

        public static class IApplicationEnablerScrapeEventScript
        {
            public const string ScrapeEventXml = "ScrapeEventXml";
        }
    }
}
