using System;
using System.Text;
using Meldanix.Core.License;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow;

namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// Service class exposing check-in, check-out, undo, listing and version stamping under the
    /// "EDM" name; every public entry point requires a session and a DMS server license before
    /// touching any document.
    /// </summary>
    [ServiceClass(typeof(UnityProvider), "EDM")]
    class EDMService : ServiceClassBase
    {
        private const string DOCID = "DocID";
        private const string CHECKOUTDATA = "CheckOutData";

        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Unity.ServiceModelLayer.UnityServiceModel"/> using the
        /// current session, request and response. This is cheaper than using a new session altogether
        /// so always use this method wherever possible.
        /// </summary>
        private Meldanix.Core.Unity.ServiceModelLayer.UnityServiceModel getServiceModelInstance()
        {
            return new Unity.ServiceModelLayer.UnityServiceModel(this, this.SoaRequest, this.SoaResponse);
        }

        [ServiceMethod("CheckIn")]
        [ServiceParameter(DOCID, true)]
        [ServiceParameter("FileTypeID", true)]
        [ServiceParameter("StreamedFileList", true)]
        [ServiceParameter("Extension", true)]
        [ServiceParameter("Comment", false)]
        [ServiceParameter("MaximumRevisionID", true, ServiceParameterDirection.Out)]
        private void checkIn()
        {
            ServiceUtility.RequireSession(this.Session);

            // Must run before reading FileTypeID or Comment, since those values come from the
            // model built over this request, not from GetRequestProperty.
            var seriveModel = getServiceModelInstance();
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);

            long docID = GetRequestProperty(DOCID, 0L);
            CheckOutItemPersistent coip;
            // Fails for a check-out owned by another user unless the caller has administrative
            // check-in rights, so an ordinary user can only check in their own items.
            if (!tryGetCheckOutItem(docID, out coip))
            {
                throw new InvalidOperationException(string.Format("Failed to retrieve persistent check out entry for document ID #({0}) with user ID #({1})", docID, this.Session.User.ID));
            }

            // FileTypeID is read through the service model and resolved against the file types of
            // the session's data source.
            FileType fileTypeToStore = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(seriveModel.FileTypeID);
            string extension = GetRequestProperty("Extension", String.Empty);

            PageDataList pageDataList;
            StreamedFileList sfl;
            // Only one extension is passed, so a single page of data is expected; only the first
            // entry is checked in.
            seriveModel.GetPageData(new[] { extension }, out pageDataList, out sfl);
            // The document is captured before check-in so the new maximum revision can be read
            // from it afterwards.
            var doc = coip.Document;

            // The page data list owns the uploaded streams; disposing it after CheckIn releases
            // them even when CheckIn throws.
            using (pageDataList)
            {
                PageData data = pageDataList[0];
                coip.CheckIn(seriveModel.Comment, data.Stream, data.GeneralProperties.Extension, fileTypeToStore);
            }

            // Read after CheckIn so the response carries the revision just created.
            this.SoaResponse.AddParameter("MaximumRevisionID", doc.MaximumRevisionID);
        }

        [ServiceMethod("CheckOut")]
        [ServiceParameter(DOCID, true)]
        [ServiceParameter("CheckoutComment", false)]
        [ServiceParameter("Status", true, ServiceParameterDirection.Out)]
        [ServiceParameter("CheckedOutUserID", false, ServiceParameterDirection.Out)]
        [ServiceParameter(CHECKOUTDATA, false, ServiceParameterDirection.Out)]
        private void checkOut()
        {
            ServiceUtility.RequireSession(this.Session);
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);
            long docID = GetRequestProperty(DOCID, 0L);
            string comment = GetRequestProperty("CheckoutComment", String.Empty);

            // Try to get a previous check out item
            CheckOutStatus status = CheckOutStatus.Failure;
            CheckOutItemPersistent coItemPersist;
            // An existing check-out short-circuits the attempt; status is then
            // AlreadyCheckedOutBySameUser or AlreadyCheckedOutByAnotherUser and no new check-out
            // is tried.
            if (!checkPreviousCheckout(docID, ref status, out coItemPersist))
            {
                // No previous item so try to check out
                CheckOutItemPersistent.CheckOutStatus newCOStatus = default(CheckOutItemPersistent.CheckOutStatus);
                CheckOutItemPersistent.TryCheckOut(this.Session, docID, comment, out coItemPersist, out newCOStatus);

                // Since multiple CO item can have the same doc ID in persist, it means we will need to do
                // an extra check for previous.
                // This is understood to be a race condition where 2 document CO were checked in at the same time.
                if (newCOStatus == CheckOutItemPersistent.CheckOutStatus.AlreadyCheckedOut)
                {
                    // Reloads the competing item so CheckedOutUserID can name its owner; the
                    // status it sets is kept as the result for this case.
                    checkPreviousCheckout(docID, ref status, out coItemPersist);
                }

                // Convert CheckOutStatus to Unity's and Write to diagnostics
                if (newCOStatus != CheckOutItemPersistent.CheckOutStatus.AlreadyCheckedOut)
                    status = convertToUnityEnum(newCOStatus);
                // Called with the item from the re-check, so for AlreadyCheckedOut the logged user
                // is the one who won the race.
                writeToDiagnostics(docID, newCOStatus, coItemPersist);
            }

            // Add output parameters
            if (status == CheckOutStatus.Ok)
                this.SoaResponse.AddParameter(CHECKOUTDATA, this.createElement(coItemPersist));
            // Sent whenever an item exists, including when another user holds it, so clients can
            // show who has the document.
            if (coItemPersist != null)
                this.SoaResponse.AddParameter("CheckedOutUserID", coItemPersist.UserID);
            this.SoaResponse.AddParameter("Status", (long)status);
        }

        /// <summary>
        /// Private helper method to check if a check out item currently exists for specified doc ID
        /// </summary>
        /// <param name="docID">document ID to look for check out item.</param>
        /// <param name="status">status to return</param>
        /// <param name="coItem">the check out item if it was found.</param>
        /// <returns>true if a check out item was found.</returns>
        private bool checkPreviousCheckout(long docID, ref CheckOutStatus status, out CheckOutItemPersistent coItem)
        {
            // Failure is the result whenever no item exists for the document.
            status = CheckOutStatus.Failure;

            if (CheckOutItemPersistent.TryGetCheckOutItem(this.Session, docID, out coItem))
            {
                if (coItem.UserID == this.Session.User.ID)
                    status = CheckOutStatus.AlreadyCheckedOutBySameUser;
                else
                    status = CheckOutStatus.AlreadyCheckedOutByAnotherUser;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Private helper method to help write the status code to Diagnostics, also writes
        /// some entries if the status code is unknown.
        /// </summary>
        /// <param name="docID">Document ID.</param>
        /// <param name="coStatus">Code to write to diagnostics.</param>
        /// <param name="coItem">The check out item for reference.</param>
        private void writeToDiagnostics(long docID, CheckOutItemPersistent.CheckOutStatus coStatus, CheckOutItemPersistent coItem)
        {
            // Nothing here is worth building unless Error-level entries are written at all.
            if (Meldanix.Logging.Logger.MinimumLevel > Microsoft.Extensions.Logging.LogLevel.Error)
                return;

            StringBuilder sb = new StringBuilder();
            switch (coStatus)
            {
                case CheckOutItemPersistent.CheckOutStatus.Ok:
                    // Success is never logged.
                    return;
                case CheckOutItemPersistent.CheckOutStatus.AlreadyCheckedOut:
                    sb.Append("Document# ").Append(docID);
                    // Relies on coItem being set for AlreadyCheckedOut, which checkOut arranges by
                    // re-querying before this call.
                    sb.Append(" has already been checked out by ").Append(coItem.UserID);
                    sb.Append('.');
                    break;
                case CheckOutItemPersistent.CheckOutStatus.UserNotAuthorized:
                    sb.Append("User# ").Append(this.Session.User.ID);
                    sb.Append(" is not authorized to check out.");
                    break;
                case CheckOutItemPersistent.CheckOutStatus.NotAllowed:
                    sb.Append("Document# ").Append(docID);
                    sb.Append(" does not permit checkout.");
                    break;
                case CheckOutItemPersistent.CheckOutStatus.Locked:
                    sb.Append("Document# ").Append(docID);
                    sb.Append(" has a keyword/workflow lock (also known as standard checkout).");
                    break;
                case CheckOutItemPersistent.CheckOutStatus.ObjectFailure:
                    sb.Append("Document# ").Append(docID);
                    sb.Append(" failed to checked out because of unknown error.");
                    break;
                case CheckOutItemPersistent.CheckOutStatus.DocumentLocked:
                    sb.Append("Document# ").Append(docID);
                    sb.Append(" is locked and cannot be checked out.");
                    break;
                default:
                    sb.Append("Unknown Status");
                    break;
            }

            // Always print the status
            sb.AppendLine().Append("The status that was returned: ").AppendLine(coStatus.ToString());
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Error, sb.ToString());
        }

        /// <summary>
        /// Private helper method to convert the internal check out status into
        /// the Unity facing CheckOutStatus.
        /// </summary>
        /// <param name="coStatus">Status to convert to.</param>
        /// <returns>Converted status.</returns>
        private CheckOutStatus convertToUnityEnum(CheckOutItemPersistent.CheckOutStatus coStatus)
        {
            switch (coStatus)
            {
                case CheckOutItemPersistent.CheckOutStatus.Ok:
                    return CheckOutStatus.Ok;
                case CheckOutItemPersistent.CheckOutStatus.UserNotAuthorized:
                    return CheckOutStatus.UserNotAuthorized;
                case CheckOutItemPersistent.CheckOutStatus.NotAllowed:
                    // NotAllowed is surfaced to clients as a document type mismatch.
                    return CheckOutStatus.DocTypeMismatch;
                case CheckOutItemPersistent.CheckOutStatus.Locked:
                // All three lock and error cases collapse to a generic Failure; the detail is only
                // in the diagnostics log.
                case CheckOutItemPersistent.CheckOutStatus.ObjectFailure:
                case CheckOutItemPersistent.CheckOutStatus.DocumentLocked:
                    return CheckOutStatus.Failure;
                default:
                    // AlreadyCheckedOut has no case here; checkOut keeps the status from its
                    // re-check for it instead of converting.
                    throw new InvalidOperationException("Cannot convert CheckoutStatus - " + coStatus.ToString() + " to Unity CheckOutStatus");
            }
        }

        [ServiceMethod("UndoCheckOut")]
        [ServiceParameter(DOCID, true)]
        private void undoCheckOut()
        {
            ServiceUtility.RequireSession(this.Session);
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);
            long docID = GetRequestProperty(DOCID, 0L);

            CheckOutItemPersistent coItemPersist;
            // Same ownership rule as check-in: another user's check-out can only be undone with
            // administrative check-in rights.
            if (!tryGetCheckOutItem(docID, out coItemPersist))
            {
                throw new InvalidOperationException(string.Format("Failed to retrieve persistent check out entry for document ID #({0}) with user ID #({1})", docID, this.Session.User.ID));
            }

            coItemPersist.Undo();
        }

        [ServiceMethod("GetCheckOuts")]
        [ServiceParameter("AllUsers", true)]
        [ServiceParameter("results", true, ServiceParameterDirection.Out)]
        private void getCheckOuts()
        {
            ServiceUtility.RequireSession(this.Session);
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);

            bool returnAll = GetRequestProperty("AllUsers", false);
            // When AllUsers is false only the caller's items are expected; an empty result yields
            // an empty list, not a missing parameter.
            CheckOutItemPersistentList coItemPersistResult = CheckOutItemPersistent.GetAllCheckOutItems(Session, returnAll);
            ElementList resultElementList = new ElementList(CHECKOUTDATA);

            foreach (CheckOutItemPersistent coip in coItemPersistResult)
            {
                Element result = this.createElement(coip);
                resultElementList.Add(result);
            }

            this.SoaResponse.AddParameter("results", resultElementList);
        }

        [ServiceMethod("GetExisitingCheckOut")]
        [ServiceParameter(DOCID, true)]
        [ServiceParameter(CHECKOUTDATA, false, ServiceParameterDirection.Out)]
        private void getExisitingCheckOut()
        {
            ServiceUtility.RequireSession(this.Session);
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);

            long docID = GetRequestProperty(DOCID, 0L);

            CheckOutItemPersistent coItemPersist;
            // No item, or one the caller may not access, leaves CheckOutData out of the response
            // instead of failing.
            if (tryGetCheckOutItem(docID, out coItemPersist))
            {
                this.SoaResponse.AddParameter(CHECKOUTDATA, this.createElement(coItemPersist));
            }
        }

        [ServiceMethod("StampVersion")]
        [ServiceParameter("DocumentID", true)]
        [ServiceParameter("RevisionID", true)]
        [ServiceParameter("FileTypeID", true)]
        [ServiceParameter("VersionName", false)]
        private void stampVersion()
        {
            ServiceUtility.RequireSession(this.Session);
            LicenseManager.GetLicenseManager(this.Session.DataSourceName).AcquireServerLicense(ServerProductCode.Dms);

            Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(this.Session, GetRequestProperty("DocumentID", 0L));
            Revision rev;
            // Revision lookup runs with metadata privilege checks overridden; the override ends
            // before the rendition is resolved and stamped.
            using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewEditMetaData))
            {
                rev = doc.Revisions.Find(GetRequestProperty("RevisionID", 0L));
            }
            // RevisionID and FileTypeID must name an existing revision and rendition; a failed
            // lookup is not handled here.
            Rendition rend = rev.Renditions[GetRequestProperty("FileTypeID", 0L)];
            string versionName = GetRequestProperty("VersionName", string.Empty);

            // An empty VersionName is passed through as is when the parameter is omitted.
            doc.StampVersion(rend, false, versionName);
        }

        /// <summary>
        /// Creates a meldanix element from a specified check out item
        /// </summary>
        /// <param name="checkOutItemPersistent">Check out item from which to create element.</param>
        /// <returns>Created element</returns>
        private Element createElement(CheckOutItemPersistent checkOutItemPersistent)
        {
            // Element name matches the CheckOutData list name used by GetCheckOuts, so single and
            // listed items share one shape.
            Element result = new Element(CHECKOUTDATA);
            result.Properties.Add("Document", UnitySerializer.Serialize(checkOutItemPersistent.Document));
            result.Properties.Add("CheckOutComment", checkOutItemPersistent.CheckOutComment);
            result.Properties.Add("UserID", checkOutItemPersistent.UserID);

            return result;
        }

        /// <summary>
        /// Private helper method to get an existing check out item. If admin checkin
        /// privilege exit, it will ignore the ownership.
        /// <param name="docID">doc ID to lookup</param>
        /// <param name="coip">checkout item if found.</param>
        /// <returns>True if check out item found and is accessible</returns>
        /// </summary>
        private bool tryGetCheckOutItem(long docID, out CheckOutItemPersistent coip)
        {
            // Short-circuit order matters: coip is only dereferenced after the lookup succeeded,
            // and the privilege check only runs when an item exists.
            return CheckOutItemPersistent.TryGetCheckOutItem(this.Session, docID, out coip) && (canPerformAdminCheckin() || coip.UserID == this.Session.User.ID);
        }

        /// <summary>
        /// Private helper method that indicate if the user has the correct
        /// privilege to perform an admin checkin.
        /// </summary>
        /// <returns>True if it has, False otherwise.</returns>
        private bool canPerformAdminCheckin()
        {
            return User.AccessPermissionsWithOverrides(this.Session, ClientPrivilege.AdministrativeCheckIn);
        }
    }
}
