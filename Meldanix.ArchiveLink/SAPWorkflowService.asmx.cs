using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Types;
using Meldanix.Web.ArchiveLink.Authentication;
using Meldanix.Core;
using System.Web;
using System.Web.Services;
using Meldanix.Logging;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// This webservice is designed to allow OnBase documents to create work items in SAP directly by calling a web service.
    /// The service name is localized by default:  http://machinename/Product_Name/ArchiveLink/services/SAPWorkflowService.asmx 
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class SAPWorkflowService : System.Web.Services.WebService
    {
        /// <summary>
        /// Takes care of creating all the work items in the remote systems.
        /// </summary>
        /// <param name="documentID">onbase doc id</param>
        /// <param name="objectType">object type, used to retrieve start object from document</param>
        /// <param name="sapDocType">code indicates which remote system the work item will get created in</param>
        /// <param name="processingOptions">Tells the webservice what to do to the document once it has created the work item</param>
        [WebMethod]
        public void CreateWorkItem(long documentID, 
                                   string objectType,
                                   string sapDocType,  
                                   string processingOptions)
        {
            CreateItem(documentID, objectType, sapDocType, processingOptions, new NameValueCollection());
        }

        [WebMethod]
        public void CreateWorkItemWContainer(long documentID, 
                                   string objectType,
                                   string sapDocType,  
                                   string processingOptions,
                                   string[] Names,
                                   string[] Values)
        {
            if(Names.Length!=Values.Length)
            {
                throw new Exception("Improperly formatted container. The total number of names must match the total number of values.");
            }
            NameValueCollection container = new NameValueCollection(Names.Length);
            for (int i=0;i<Names.Length;i++)
            {
                container.Add(Names[i],Values[i]);
            }
            CreateItem(documentID, objectType, sapDocType, processingOptions, container);
        }

        private static void CreateItem(long documentID, string objectType, string sapDocType, string processingOptions,
            NameValueCollection container)
        {
            ArchiveLinkRequest docPopRequest = new ArchiveLinkRequest();
            docPopRequest.Name = "CreateWorkItem";
            docPopRequest.ServiceProvider = "ARCHIVELINK";
            docPopRequest.AuthenticationToken = ArchiveLinkAuthentication.CreateAuthenticationToken();
            docPopRequest.Parameters.Add(new Parameter("docId", Convert.ToString(documentID)));
            docPopRequest.Parameters.Add(new Parameter("objectType", objectType));
            docPopRequest.Parameters.Add(new Parameter("sapDocType", sapDocType));
            docPopRequest.Parameters.Add(new Parameter("processingOptions", processingOptions));
            docPopRequest.Parameters.Add(new Parameter("container", container));
            docPopRequest.Parameters.Add(new Parameter("form", ""));

            Meldanix.Services.LocalServiceClient serviceClient = new Meldanix.Services.LocalServiceClient();
            
            RequestList inputRequests = new RequestList();
            inputRequests.Add(docPopRequest);

            Response response = serviceClient.Execute(inputRequests)[0] as Response;

            response.Validate();
        }
    }
}
