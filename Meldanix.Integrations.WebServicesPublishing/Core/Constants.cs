namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// Names the web services publishing handlers share.
    /// </summary>
    public static class Constants
    {
        /// <summary>The prefix the project namespace is bound to in XPath queries of a request.</summary>
        public const string NamespaceManagerPrefix = "ns0";

        /// <summary>The reply element suffixes, as <see cref="Core.ActionStrings"/>.</summary>
        public static class ActionStrings
        {
            public const string Response = Core.ActionStrings.Response;
            public const string Result = Core.ActionStrings.Result;
        }
    }
}
