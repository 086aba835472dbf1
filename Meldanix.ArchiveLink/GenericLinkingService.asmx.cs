using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// This Service will allow an immediate and complete link to an object in R/3
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class GenericLinkingService : System.Web.Services.WebService
    {
        /// <summary>
        /// This is a service methods in order to me compatible with webservices protocols
        /// </summary>
        /// <param name="documentID">OnBase unique document id</param>
        /// <param name="businessObjectID">Object in R/3 that was returned by calling BAPI_CREATE</param>
        /// <param name="businessObjectType">Type of businessObjectID that was created</param>
        /// <param name="sapDocType">Document type code - should be an established code for the outside study that 
        /// created the businessObject</param>
        /// <returns>Returns a well formed link</returns>
        [WebMethod]
        public string GenerateCompleteLink(long documentID, string businessObjectID, string businessObjectType, string sapDocType)
        {
            return GenericLinkingServices.GenerateCompleteLink(documentID, businessObjectID, sapDocType, businessObjectType);
        }

        [WebMethod]
        public string GenerateCompleteLinkWDate(long documentID, string businessObjectID,
            string businessObjectType, string sapDocType, string storeDate, string descr)
        {
            return GenericLinkingServices.GenerateCompleteLink(documentID, businessObjectID, sapDocType,
                businessObjectType, storeDate, descr);
        }

        /// <summary>
        /// This is a service methods in order to me compatible with webservices protocols
        /// </summary>
        /// <param name="documentID">OnBase unique document id</param>
        /// <returns>Returns whether a link exists for the document</returns>
        [WebMethod]
        public bool CheckLinkExists(long documentID)
        {
            return GenericLinkingServices.CheckLinkExists(documentID);
        }

        /// <summary>
        /// Return the links assigned to the document
        /// </summary>
        /// <param name="documentID">OnBase Document ID</param>
        /// <returns>Returns an array of links associated with the document</returns>
        [WebMethod]
        public string[] GetLinks(long documentID)
        {
            return GenericLinkingServices.GetLinks(documentID);
        }

        [WebMethod]
        public string GenerateOBLink(long documentID, out string storeDate,
            out string repositoryName, out string contentType)
        {
            DateTime dt;
            RepositoryInfo repo;
            var value = GenericLinkingServices.GenerateOBLink(documentID, out dt, out repo, out contentType);
            repositoryName = repo.Name;
            storeDate = dt.ToShortDateString();
            return value;
        }

        /// <summary>
        /// Links an existing OnBase document (and any attachments) to a new GUID. You should call 
        /// CheckLinkExists first to make sure the document is can be linked to a new GUID. If it is already linked
        /// to a GUID, get the GUID value from SAP and do not call this method - just call GenerateOBLink to
        /// get the url for the link.
        /// </summary>
        /// <param name="documentID">The document ID</param>
        /// <param name="guid">The New GUID that the doc should be linked to</param>
        /// <param name="storeDate">out - date the document was stored into SAP</param>
        /// <param name="repositoryName">out - the name of the repository where the document was stored</param>
        /// <param name="contentType">out - the MIME content type of the document</param>
        /// <returns>The url to the stored document</returns>
        [WebMethod]
        public string GenerateOBLinkForExisting(long documentID, string guid, out string storeDate,
            out string repositoryName, out string contentType)
        {
            DateTime dt;
            RepositoryInfo repo;
            var value = GenericLinkingServices.GenerateOBLinkForExisting(documentID, guid, out dt, out repo, out contentType);
            repositoryName = repo.Name;
            storeDate = dt.ToShortDateString();
            return value;
        }

        /// <summary>
        /// Returns all the Lookup table entries in SAP for the specified sender ID.
        /// </summary>
        /// <param name="documentID">The ID of a document linked to SAP that has the LE Code on it to check for links 
        /// against.</param>
        /// <param name="senderID">SenderID configured in SAP to link with this OnBase InstallID</param>
        /// <param name="TOAV0Connections">An array of connections found</param>
        /// <param name="TOAV0Exceptions">An array of connections that are not configured that also exist</param>
        /// <returns>An informational string.</returns>
        [WebMethod]
        public string GetArchiveLinkConnections(long documentID, string senderID, 
            out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions)
        {
            return GenericLinkingServices.GetArchiveLinkConnections(documentID, senderID, 
                out TOAV0Connections, out TOAV0Exceptions);
        }
    }
}
