/*
 * Creates document links in two steps: an internal link helper registers the document and fills in
 * its store date, repository and content type through ref arguments, then a link writer for that
 * repository's destination records the link against a business object using the returned GUID. The
 * overloads differ in whether a store date or description is passed and whether the writer's out
 * text is reported back. Other methods look up existing links, and GetArchiveLinkConnections
 * resolves a destination by sender ID to query the connections for a document's link GUIDs.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Common.SAPTypes;
    using Meldanix.SAPIntegration.Data;
    using System;
    using System.Configuration;
    using DestinationManager = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;
    using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;
    
    public class GenericLinkingServices {
        public GenericLinkingServices() {
        }
        
        public static string GenerateCompleteLink(long documentID, string businessObjectID, string sapDocumentType, string businessObjectType, out string[] errorResults) {
            DateTime storeDate = default(DateTime);
            RepositoryInfo repository = new RepositoryInfo();
            string contentType = "";
            // storeDate is passed by ref starting from default(DateTime), so whatever the helper
            // leaves in it is what gets formatted as yyyyMMdd for the link.
            string docGuid = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(documentID, ref storeDate, ref repository, ref contentType);
            ILinkWriter writer = DataServiceFactory.NewLinkWriter(repository.Destination);
            string address = "";
            writer.CreateLink(storeDate.ToString("yyyyMMdd"), sapDocumentType, docGuid, repository.Name, businessObjectID, businessObjectType, out address);
            // If it does not return an empty string, some error occurred
            if (!string.IsNullOrEmpty(address)) {
                // The writer's text becomes a one-element array; an empty text gives null rather
                // than an empty array.
                errorResults = new string[] {
                        address};
            }
            else {
                errorResults = null;
            }
            return docGuid;
        }
        
        public static bool CheckLinkExists(long documentID) {
            return ArchiveLinkCreateInternalMethods.CheckLinkExists(documentID);
        }
        
        public static string[] GetLinks(long documentID) {
            return ArchiveLinkCreateInternalMethods.GetLinks(documentID);
        }

        public static string GenerateCompleteLink(long documentID, string businessObjectID, string sapDocumentType, string businessObjectType) {
            // Passes default(DateTime) as the starting store date, so this behaves like the
            // overload below with no date supplied.
            return GenerateCompleteLink(documentID, businessObjectID, sapDocumentType, businessObjectType, default(DateTime));
        }

        public static string GenerateCompleteLink(long documentID, string businessObjectID, string sapDocumentType, string businessObjectType, DateTime storeDate) {
            RepositoryInfo repository = new RepositoryInfo();
            string contentType = "";
            // The caller's storeDate is passed by ref, so the helper may replace it before it is
            // formatted.
            string docGuid = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(documentID, ref storeDate, ref repository, ref contentType);
            ILinkWriter writer = DataServiceFactory.NewLinkWriter(repository.Destination);
            string address = "";
            // Any text the writer returns in address is discarded here.
            writer.CreateLink(storeDate.ToString("yyyyMMdd"), sapDocumentType, docGuid, repository.Name, businessObjectID, businessObjectType, out address);
            
            return docGuid;
        }
        
        public static string GenerateCompleteLink(long documentID, string businessObjectID, string sapDocumentType, string businessObjectType, string dateTime, string descr = "") {
            // DateTime.Parse uses the current culture and throws FormatException for text it
            // cannot read.
            DateTime date = DateTime.Parse(dateTime);
            return GenerateCompleteLinkWDescr(documentID, businessObjectID, sapDocumentType, businessObjectType, date, descr);
        }
        
        public static string GenerateCompleteLinkWDescr(long documentID, string businessObjectID, string sapDocumentType, string businessObjectType, DateTime storeDate, string descr) {
            RepositoryInfo repository = new RepositoryInfo();
            string contentType = "";
            // descr goes by ref as well, so the description sent to the writer is whatever the
            // helper leaves in it.
            string docGuid = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAPWDescr(documentID, ref storeDate, ref repository, ref contentType, ref descr);

            string address = "";
            ILinkWriter writer = DataServiceFactory.NewLinkWriter(repository.Destination);
            writer.CreateLink(storeDate.ToString("yyyyMMdd"), sapDocumentType, docGuid, repository.Name, businessObjectID, businessObjectType, out address, descr);

            return docGuid;
        }
        
        /// <summary>
        /// This API will generate a link in OnBase but it will not create a corresponding SAP link. Other API's 
        /// or COM objects will use the resulting GUID to create the link in SAP. This is used in AP/AR invoice 
        /// process and may be used for other services.
        /// </summary>
        public static string GenerateOBLink(long documentID, out DateTime storeDate, out RepositoryInfo repository, out string contentType) {
            // The out parameters are assigned first because they are passed on as ref arguments,
            // which must be definitely assigned.
            storeDate = new DateTime();
            repository = new RepositoryInfo();
            contentType = "";
            return ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(documentID, ref storeDate, ref repository, ref contentType);
        }
        
        /// <summary>
        /// This API will generate a link in OnBase to support existing SAP link. 
        /// Other API's or COM objects will use the resulting GUID to create the link in SAP and to perform additional sub-type work. 
        /// This is used in AP/AR invoice process and may be used for other services.
        /// </summary>
        public static string GenerateOBLinkForExisting(long documentID, string guid, out DateTime storeDate, out RepositoryInfo repository, out string contentType) {
            storeDate = new DateTime();
            repository = new RepositoryInfo();
            contentType = "";
            // Same as GenerateOBLink except that the caller's existing guid is handed to the
            // helper overload that accepts it.
            return ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(guid, documentID, ref storeDate, ref repository, ref contentType);
        }

        public static string GetArchiveLinkConnections(long documentID, string senderID, out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions) {
            // Both outs are set to null first so they are assigned on every path, including when
            // no link is found or an exception is caught.
            TOAV0Connections = null;
            TOAV0Exceptions = null;

            string[] guids;
            string result;
            try {
                guids = GetLinks(documentID);
                // Only the first GUID is checked; an array that is null, empty, or whose first
                // entry is null or empty returns a message without contacting any destination.
                if (guids == null || guids.Length == 0 || string.IsNullOrEmpty(guids[0])) {
                    result = "Document Link not found in OnBase";
                } else {
                    DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                    DestinationManager destinations = da.GetDestinations();
                    DestinationInfo dest = destinations.FindBySenderID(senderID);
                    IArchiveLinkGetConnections ac = new SAPArchiveLinkConnect(dest);
                    result = ac.GetArchiveLinkConnections(guids, out TOAV0Connections, out TOAV0Exceptions);
                }

            } catch (Exception ex) {
                // Any exception becomes the returned message and is written to the error viewer,
                // so this method reports failures as text rather than throwing.
                result = ex.Message;

                // Log the error
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
            }
            return result;
        }
    }
}
