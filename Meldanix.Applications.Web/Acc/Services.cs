using Meldanix.Public;

using System.Collections.Specialized;


namespace Meldanix.Applications.Web.Acc
{
    /// <summary>
    /// Enterprise Oracle Service calls
    /// </summary>
    public class Services
    {
        /// <summary>
        /// The reference to the Onbase SOAAccessor
        /// </summary>
        private static MeldanixWebUtility.SoaAccessor Soa
        {
            // Every call goes through the one shared accessor instance.
            get { return MeldanixWebUtility.SoaAccessor.Instance; }
        }

        // Service Provider for Enterprise Oracle Code...
        private const string ServiceProvider = "ORACLE";

        /// <summary>
        /// Performs a query against the Enterprise Oracle Object to recieve a keyset
        /// that can be used against the DISPLO_OBDocument type to present the
        /// resultset in a browser
        /// </summary>
        /// <param name="sessionId">Current Onbase Session Id</param>
        /// <param name="oracleEnvelopeId">Value of primary key of Onbase Envelope Type associated with the Oracle Attachment Envelope Object</param>
        /// <param name="queryKeywords">Name-value pairs of keyword names and values</param>
        /// <returns>The query results key used by the display service</returns>
        public static string PerformDynamicFolderDocumentQuery(string sessionId, long oracleEnvelopeId, NameValueCollection queryKeywords)
        {
            // The session is passed on explicitly instead of relying on the current request.
            IRequest req = Soa.CreateRequest(ServiceProvider, @"Oracle\Attachments\PerformDynamicFolderDocumentQuery", sessionId);
            req.AddParameter("oracleEnvelopeTypeId", oracleEnvelopeId);

            Meldanix.Types.Element queryKeywordValues = new Meldanix.Types.Element("OracleObjectValues");

            // Each key becomes one property of the element. NameValueCollection joins repeated
            // values of a key with commas, so they go out as a single value.
            foreach (string keyName in queryKeywords.Keys)
            {
                queryKeywordValues.SetProperty(keyName, queryKeywords[keyName]);
            }

            req.AddParameter("keywordQueryList", queryKeywordValues);

            // The "as" cast gives null when the value is missing or is not a string, and no
            // exception is thrown.
            return (Soa.ExecuteRequest(req).Parameters.Values["resultsKey"]) as string;
        }
    }
}
