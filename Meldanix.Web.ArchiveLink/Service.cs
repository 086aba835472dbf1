/*
 * Exposes a SOAP method that asks the ARCHIVELINK provider to create a work item. It builds a
 * CreateWorkItem request with the service token, the document ID, the object type, the SAP type
 * and the processing options. An empty container and an empty form go along with them. The request
 * runs through LocalServiceClient, and the single response is validated.
 */
using Meldanix.ServiceHandler.ArchiveLink;
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.Services;

namespace Meldanix.Web.ArchiveLink
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service : System.Web.Services.WebService
    {
        [WebMethod]
        public void CreateWorkItem(long docID, string objectType, string sapDocType, string processingOptions)
        {
            var request = new ArchiveLinkRequest();
            request.Name = "CreateWorkItem";
            request.ServiceProvider = "ARCHIVELINK";
            request.AuthenticationToken = Authentication.ArchiveLinkAuthentication.CreateAuthenticationToken();
            // The long document ID is sent as its decimal string, e.g. 1234 becomes "1234".
            request.Parameters.Add(new Meldanix.Types.Parameter("docId", Convert.ToString(docID)));
            request.Parameters.Add(new Meldanix.Types.Parameter("objectType", objectType));
            request.Parameters.Add(new Meldanix.Types.Parameter("sapDocType", sapDocType));
            request.Parameters.Add(new Meldanix.Types.Parameter("processingOptions", processingOptions));
            request.Parameters.Add(new Meldanix.Types.Parameter("container", new NameValueCollection()));
            request.Parameters.Add(new Meldanix.Types.Parameter("form", ""));

            var client = new Meldanix.Services.LocalServiceClient();
            var list = new Meldanix.Types.RequestList();
            list.Add(request);
            // The list holds exactly one request, so index 0 is its result.
            var resposne = client.Execute(list)[0] as Meldanix.Types.Response;
            // The method returns nothing, so the caller learns the outcome only through what
            // Validate does.
            resposne.Validate();
        }
    }
}
