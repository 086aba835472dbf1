/*
 * Sends check-in, check-out, version stamping and check-out lookup requests to the "EDM\\..."
 * operations through the shared service client, identifying targets by document, revision and file
 * type IDs. Check-in uploads one page of content before its request is built. Optional comments
 * and version names are added only when non-empty. Check-out replies become a CheckOutResult built
 * from a status code, an optional checked-out user and optional check-out data.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    /// <summary>
    /// This is the class that interfaces with the EDM service.
    /// </summary>
    internal class EDMServiceAccess : ServiceAccessBase, IEDMServiceAccess
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public EDMServiceAccess(Application application, UnityServiceClient serviceClient) :
            base(application, serviceClient)
        {
        }

        /// <summary>
        /// Uploads newPageData as a single streamed file, then checks it in against the checked-out
        /// document with the given file type and extension.
        /// </summary>
        void IEDMServiceAccess.CheckInDocument(CheckOutData checkOutData, StoreRevisionProperties revisionProperties, PageData newPageData)
        {
            var streamedFileList = Utility.PrepareAndUploadStream(Application, new[] { newPageData });

            var request = ServiceClient.CreateRequest("EDM\\CheckIn");
            request.AddParameter("StreamedFileList", streamedFileList);
            request.AddParameter("DocID", checkOutData.Document.ID);
            request.AddParameter("FileTypeID", revisionProperties.FileType.ID);
            request.AddParameter("Extension", newPageData.Extension);
            // A null or empty comment is left out of the request rather than sent blank; the
            // check-out comment below follows the same rule.
            if (!string.IsNullOrEmpty(revisionProperties.Comment))
            {
                request.AddParameter("Comment", revisionProperties.Comment);
            }

            ServiceClient.Execute(request);
        }

        CheckOutResult IEDMServiceAccess.CheckOutDocument(Document document, string checkOutComment)
        {
            var request = ServiceClient.CreateRequest("EDM\\CheckOut");
            request.AddParameter("DocID", document.ID);
            if (!string.IsNullOrEmpty(checkOutComment))
            {
                request.AddParameter("CheckOutComment", checkOutComment);
            }

            var response = ServiceClient.Execute(request);
            // Status comes back as a number and is cast straight to CheckOutStatus.
            var status = (CheckOutStatus)System.Convert.ToInt64(response.Parameters.Values["Status"]);

            User user = null;
            object userId = response.Parameters.Values["CheckedOutUserID"];
            // A null user ID leaves user null; otherwise the ID is resolved through
            // Application.Core.
            if (userId != null)
            {
                user = Application.Core.GetUser(System.Convert.ToInt64(userId), true);
            }

            CheckOutData checkOutData = null;
            // CheckOutData is deserialized only when the reply includes it, so the result can
            // carry a status with null data.
            if (response.Parameters.Values.ContainsKey("CheckOutData"))
            {
                checkOutData = new CheckOutDataDeserializer(Application).Deserialize((Element)response.Parameters.AccessElement("CheckOutData"));
            }

            return new CheckOutResult(status, checkOutData, user);
        }

        /// <summary>
        /// Lists check-outs from the results list of the reply; allUsers is sent as given.
        /// </summary>
        CheckOutDataList IEDMServiceAccess.GetCheckOuts(bool allUsers)
        {
            var request = ServiceClient.CreateRequest("EDM\\GetCheckOuts");
            request.AddParameter("AllUsers", allUsers);

            var response = ServiceClient.Execute(request);

            var resultsElementsList = response.Parameters.AccessList("results") as ElementList;

            return new CheckOutDataDeserializer(Application).DeserializeList(resultsElementsList);
        }

        /// <summary>
        /// Returns the document's current check-out data, or null when the reply has none.
        /// </summary>
        CheckOutData IEDMServiceAccess.GetExistingCheckOut(Document document)
        {
            var request = ServiceClient.CreateRequest("EDM\\GetExisitingCheckOut");
            request.AddParameter("DocID", document.ID);

            var response = ServiceClient.Execute(request);

            CheckOutData checkOutData = null;
            if (response.Parameters.Values.ContainsKey("CheckOutData"))
            {
                checkOutData = new CheckOutDataDeserializer(Application).Deserialize((Element)response.Parameters.AccessElement("CheckOutData"));
            }
            return checkOutData;
        }

        void IEDMServiceAccess.StampVersion(Rendition rendition, string versionName)
        {
            var request = ServiceClient.CreateRequest("EDM\\StampVersion");
            request.AddParameter("DocumentID", rendition.Revision.Document.ID);
            request.AddParameter("RevisionID", rendition.Revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
            // The version name is optional; when it is null or empty, the request is sent without
            // it.
            if (!string.IsNullOrEmpty(versionName))
            {
                request.AddParameter("VersionName", versionName);
            }

            ServiceClient.Execute(request);
        }

        void IEDMServiceAccess.UndoCheckOut(Document document)
        {
            var request = ServiceClient.CreateRequest("EDM\\UndoCheckOut");
            request.AddParameter("DocID", document.ID);

            ServiceClient.Execute(request);
        }
    }
}
