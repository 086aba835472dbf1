namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// One keyword that a query requires, as the web config's RequiredKeywords section lists it
    /// (a query ID, or "*" for every query, and a keyword ID).
    /// </summary>
    public class RequiredKeywordItem
    {
        public RequiredKeywordItem(string queryID, string keywordID)
        {
            QueryID = queryID;
            KeywordID = keywordID;
        }

        public string QueryID { get; private set; }

        public string KeywordID { get; private set; }
    }
}
