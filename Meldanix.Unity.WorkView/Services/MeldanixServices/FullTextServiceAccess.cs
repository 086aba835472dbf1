/*
 * Runs a full-text search against one catalog and converts the reply into a
 * FullTextQueryResultItemList. The request carries the catalog ID and search string, plus Count
 * and serialized Options only when supplied. The reply is a single Result element whose Errors or
 * Results property decides the outcome.
 */
using System;
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Serializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    class FullTextServiceAccess : Meldanix.Unity.Services.MeldanixServices.ServiceAccessBase, IFullTextServiceAccess
    {
        internal FullTextServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        FullTextQueryResultItemList IFullTextServiceAccess.ExecuteSearch(long CatalogID, string SearchString, FullTextSearchParameters searchParameters, long count)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "WorkViewFullText\\ExecuteSearch");

            request.AddParameter("CatalogID", CatalogID);
            request.AddParameter("SearchString", SearchString);
            // A count of zero or less leaves Count out of the request entirely.
            if (count > 0)
            {
                request.AddParameter("Count", count);
            }
            // With null search parameters the Options parameter is omitted rather than sent empty.
            if (searchParameters != null)
            {
                Serializers.FullTextSearchParametersSerializer serializer = new Serializers.FullTextSearchParametersSerializer();
                request.AddParameter("Options", serializer.Serialize(searchParameters));
            }

            Meldanix.Types.Element resultObject = ServiceClient.Execute(request).Parameters.AccessElement("Result") as Meldanix.Types.Element;
            FullTextQueryResultItemList returnList = new FullTextQueryResultItemList();

            if (resultObject != null)
            {
                // Errors is checked before Results, so a reply holding both throws
                // InvalidOperationException with the error text. A missing Result element, or one
                // with neither key, returns the empty list created above.
                if (((System.Collections.IDictionary)resultObject.Properties).Contains("Errors"))
                {
                    throw new InvalidOperationException(resultObject["Errors"].ToString());
                }
                if (((System.Collections.IDictionary)resultObject.Properties).Contains("Results"))
                {
                    Meldanix.Types.ElementList results = (Meldanix.Types.ElementList)resultObject["Results"];
                    return new Deserializers.FullTextQueryResultObjectDeserializer(Application).DeserializeList(results);
                }
            }
            return returnList;
        }
    }
}
