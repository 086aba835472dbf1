using Meldanix.Common;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Entity;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.PhysicalRecords
{
    /// <summary>
    /// Helpers for working with physical records.<br/>
    /// This class only uses transactions in OnBase.<br/>
    /// It does not commit or rollback transactions, so one can be opened prior to or within calls<br/>
    /// to this manager's methods and one or all of the affected transactions will be committed or rolled back when
    /// the parent transaction is manipulated. You can always use an AbortTransaction block if you want to use
    /// a new transaction for each method call and ignore the existing transaction.
    /// </summary>
    public partial class PhysicalRecordsManager
    {
        private Meldanix.Entity.TypeRepository _typeRepository = null;
        private static long _uniqueIDWidth = 0;
        private static long _contentsDescWidth = 0;
        private static long _locationDescWidth = 0;
        private static long _sublocWidth = 0;
        private static long _reasonWidth = 0;
        private static long _delivInstWidth = 0;
        private Session _session;

        private Meldanix.Entity.TypeRepository Repository
        {
            get
            {
                // The repository is resolved lazily from the session's data source and then reused
                // for the life of this manager.
                if (null == _typeRepository)
                    _typeRepository = Meldanix.Entity.TypeRepository.GetRepository(_session.DataSourceName);
                return _typeRepository;
            }
        }

        /// <summary>
        /// The maximum width of the Unique ID column in the pritemlocation. This value is used for validation in the UI and when editing locators.
        /// </summary>
        public static long MaxUniqueIDWidth
        {
            // The width is read once per process and kept in a static field. A width of 0 is never
            // cached, so it is fetched again on every call.
            get
            {
                if (0 == _uniqueIDWidth)
                    _uniqueIDWidth = CoreUtility.GetTableColumnWidth(typeof(pritemlocation), "pruniqueid");

                return _uniqueIDWidth;
            }
        }

        /// <summary>
        /// The maximum width of the Contents Description column in the pritemlocation. This value is used for validation in the UI and when editing locators.
        /// </summary>
        public static long MaxContentsDescWidth
        {
            get
            {
                if (0 == _contentsDescWidth)
                    _contentsDescWidth = CoreUtility.GetTableColumnWidth(typeof(pritemlocation), "contentsdesc");

                return _contentsDescWidth;
            }
        }

        /// <summary>
        /// The maximum width of the Location Description column in the pritemlocation. This value is used for validation in the UI and when editing locators.
        /// </summary>
        public static long MaxLocationDescWidth
        {
            get
            {
                if (0 == _locationDescWidth)
                    _locationDescWidth = CoreUtility.GetTableColumnWidth(typeof(pritemlocation), "locationdesc");

                return _locationDescWidth;
            }
        }

        /// <summary>
        /// The maximum width of each of the sub location columns (sublocation1, 2, 3, 4). This value is used for validation in the UI and when editing locators.
        /// </summary>
        public static long MaxSublocationWidth
        {
            get
            {
                if (0 == _sublocWidth)
                    _sublocWidth = CoreUtility.GetTableColumnWidth(typeof(pritemlocation), "sublocation1");

                return _sublocWidth;
            }
        }

        /// <summary>
        /// The maximum width of the Reason For Request column in the prrequest. This value is used for validation in the UI and when creating and editing locator requests.
        /// </summary>
        public static long MaxReasonWidth
        {
            get
            {
                if (0 == _reasonWidth)
                    _reasonWidth = CoreUtility.GetTableColumnWidth(typeof(FenteLor.prrequest), "reasonforrequest");

                return _reasonWidth;
            }
        }

        /// <summary>
        /// The maximum width of the Delivery Instructions column for the prrequest. This value is used for validation in the UI and when creating and editing locator requests.
        /// </summary>
        public static long MaxDeliveryInstructionsWidth
        {
            get
            {
                if (0 == _delivInstWidth)
                    _delivInstWidth = CoreUtility.GetTableColumnWidth(typeof(FenteLor.prrequest), "delivinstructions");

                return _delivInstWidth;
            }
        }

        /// <summary>
        /// Constructor for the <see cref="PhysicalRecordsManager"/> class. Takes a <see cref="Session"/> to use when interacting with the physical record tables and items.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> that will be used for queries. For UI code, this should normally be the same as your SessionProvider session. For eCM or Unity Script precesses, this should be the same as the session ProcessData provides.</param>
        public PhysicalRecordsManager(Session session)
        {
            // Using the caller's session makes every query and save join whatever transaction that
            // session already has open.
            Guard.VerifyArgumentNotNull(session, "session");
            // use the same session for queries that was passed in, as above we ensured it cannot be null; will be the same transaction state as well
            _session = session;
        }

        /// <summary>
        /// Request an available locator.<br/>
        /// Validates that the passed in locator exists, is in a repository the current user has permission to request from, that loc exists and the current user
        /// is authorized to create the request, the reason is not null and, if configured, the user can specify the number of days the user has the locator for.
        /// Also validates the delivery location is valid for the repository.
        /// Uses the repository:checkout lengths and supplied max days to determine the number of days to check out the locator for.
        /// Optional parameters are valid or null (not passed)
        /// </summary>
        /// <param name="locatorID">The locator ID to create request for.</param>
        /// <param name="deliveryLocationID">The delivery method ID; should be a valid method for the repository or an exception is thrown.</param>
        /// <param name="reason">A valid reason for requesting the locator that is not empty or whitespace.</param>
        /// <param name="requiredByDate">The date the locator is needed by.</param>
        /// <param name="numberOfDays">The number of days the user needs to have the locator checked out, if the repository is configured to allow the user to choose and if provided. Optional, pass in null if not needed or desired.</param>
        /// <param name="isUrgent">Whether this request is marked as urgent or not. If not supplied will be false (user's handling of the request can be impacted based on this flag).</param>
        /// <param name="deliveryInstructions">Any additional delivery instructions for the request. If not supplied will be no delivery instructions.</param>
        /// <param name="recordType">The desired record type. Should be record type original (copy requests have their own method to use).</param>
        /// <returns>The EntityItem for the request that was created in prrequest.</returns>
        public EntityItem RequestLocator(long locatorID
            , long deliveryLocationID
            , string reason
            , DateTime requiredByDate
            , long? numberOfDays
            , bool? isUrgent = null
            , string deliveryInstructions = null
            , RecordType recordType = RecordType.Undefined)
        {
            //If invalid locator exception will be thrown
            EntityItem locator = GetLocatorById(locatorID);

            long repoID = getLongValueAndVerify(locator, "repositorynum");
            // This searches the unsecured repository cache, so a repository the user cannot see is
            // still found. Access is decided by isAuthorizedForRequest.
            EntityItem requestRepository = this.GetAllRepositories().Find(repoID);
            if (null == requestRepository)
                throw new InvalidOperationException("The repository #" + repoID + " was not found.");

            string extraErrorMsg;
            if (!isAuthorizedForRequest(locator, requestRepository, out extraErrorMsg))
                throw new InvalidOperationException(extraErrorMsg);

            EntityItem delivLocationItem = GetDeliveryLocationsForRepository(repoID).Find(deliveryLocationID);
            if (null == delivLocationItem)
                throw new ArgumentException("Delivery Location #" + deliveryLocationID + " does not exist or is not assigned to this repository.");

            // The reason is checked only after the locator, the repository, the authorization and
            // the delivery location, so those errors are reported first.
            Guard.StringIsNotNullOrEmpty(reason, "reason");

            EntityItem request = this.Repository.GetType(ResourceName.prrequest)
                                         .CreateItem(_session);
            request.SetValue("itemnum", locator.ID);
            request.SetValue("repositorynum", getValueAndVerify(locator, "repositorynum"));
            request.SetValue("pruniqueid", getValueAndVerify(locator, "pruniqueid"));
            request.SetValue("reasonforrequest", reason);
            request.SetValue("daterequired", requiredByDate);
            request.SetValue("delivmethodnum", delivLocationItem.ID);
            // The repository's checkout-day rules are applied when the request is created, so the
            // days stored on the request are already valid for a later checkout.
            long numDays = getNumberOfCheckOutDays(numberOfDays, getLongValueAndVerify(locator, "repositorynum"));
            request.SetValue("numberofdays", numDays);
            // Only an explicit true marks the request urgent. Both null and false store 0.
            request.SetValue("urgent", (isUrgent == true) ? 1 : 0);
            request.SetValue("delivinstructions", deliveryInstructions);
            // Undefined is stored as Original, so a request never keeps the Undefined type.
            if (recordType != RecordType.Undefined)
                request.SetValue("recordtype", (long)recordType);
            else
                request.SetValue("recordtype", (long)RecordType.Original);
            request.SetValue("requestingusernum", _session.User.ID);
            request.SetValue("requestdate", DataSource.GetDataSourceTime(_session.DataSourceName));
            // This runs before Save, so the new request is not in the list yet. An empty list
            // means this request is the first original request for the locator.
            EntityItemList locatorRequests = this.GetLocatorRequestItems(locatorID, RecordType.Original);
            // The first original request for a locator is marked pending 2, the status
            // getNextRequestItem looks for. Later requests and copy requests get 1 and wait until
            // deleteAndQueueNextRequest promotes one after a checkout.
            if (recordType != RecordType.Copy && (locatorRequests == null || locatorRequests.Count == 0))
                request.SetValue("pending", 2);
            else
                request.SetValue("pending", 1);

            request.Save();

            return request;
        }

        /// <summary>
        /// Check out a locator. Validates that the passed in locator exists, is in a repository the current user has permission to check out from,
        /// that loc exists, the current user is authorized to fulfil the request (manager/agent/responsible party) and is not already checked out.<br/>
        /// Optional parameters are valid or null (not passed). At the moment, overriding the number of days and delivery location is
        /// not possible using this method; that is only available presently when checking out via a request id.
        /// When overriding the number of days via a request you can allow a value larger than the repo's configured max<br/>
        /// In addition:<br/>
        /// If userNumOfDays is specified...will only check against repo max<br/>
        /// May attempt to queue up the next request depending on repo settings (custodytype:1 and not System Access or custodytype:2 and not System Access>Owner/Unowned)
        /// </summary>
        /// <param name="locatorID">The locator ID to check out. If there is more than one request the oldest request (older request date) will be fulfilled first.</param>
        /// <param name="deliveryLocationID">The delivery location id to use as the check out delivery method, defaults to the delivery method on the request. Optional, pass in null if not desired.</param>
        /// <param name="numberofDays">The user-specified number of days to check out. Optional, pass in null if not desired.</param>
        /// <param name="reason">The user-specified reason for the check out. Optional, pass in null if not desired to use request.</param>
        public EntityItem CheckOutLocator(long locatorID, long? deliveryLocationID = null, long? numberofDays = null, string reason = null)
        {
            return checkOutLocator(locatorID, deliveryLocationID, numberofDays, reason, null);
        }

        /// <summary>
        /// Check out a locator via the request id. Validates that the passed in request exists, is valid, valid type and has a locator, is in a repository the current user has permission to check out from,
        /// that loc exists, the current user is authorized to fulfil the request (manager/agent/responsible party) and is not already checked out.<br/>
        /// Optional parameters are valid or null (not passed).<br/>
        /// When overriding the number of days you can allow a value larger than the repo's configured max
        /// In addition:<br/>
        /// If requestItem exists, can override repo configured number of days by specifying a number no more than repo max<br/>
        /// May attempt to queue up the next request depending on repo settings (custodytype:1 and not System Access or custodytype:2 and not System Access>Owner/Unowned)
        /// </summary>
        /// <param name="requestID">The request id to filfill to check the locator out.</param>
        /// <param name="deliveryLocationID">The delivery location id to use as the check out delivery method, defaults to the delivery method on the request. Optional, pass in null if not desired.</param>
        /// <param name="numberofDays">The user-specified number of days to check out. Optional, pass in null if not desired.</param>
        /// <param name="reason">The user-specified reason for the check out. Optional, pass in null if not desired to use request.</param>
        public EntityItem CheckOutLocatorByRequest(long requestID, long? deliveryLocationID = null, long? numberofDays = null, string reason = null)
        {
            EntityItem request = this.GetRequestById(requestID);
            if (null == request)
                throw new ArgumentException("Cannot find request #" + requestID);
            long locatorID = Convert.ToInt64(request["itemnum"], CultureInfo.InvariantCulture);
            long requestType = Convert.ToInt64(request["recordtype"], CultureInfo.InvariantCulture);
            // Copy requests are refused here. Only original requests can be fulfilled by a
            // checkout.
            if (requestType == (long)RecordType.Copy)
                throw new ArgumentException("The request for locator " + getLocatorNameAndUnique(GetLocatorById(locatorID)) + " cannot be checked out because it is a copy request.");
            return checkOutLocator(locatorID, deliveryLocationID, numberofDays, reason, request);
        }

        private EntityItem checkOutLocator(long locatorID, long? deliveryLocationID = null, long? numberofDays = null, string reason = null, EntityItem request = null)
        {
            //If invalid locator exception will be thrown
            EntityItem locator = GetLocatorById(locatorID);
            //Verify it is not already checked out; if so we throw an exception because only one request and checkout is allowed at a time
            EntityItem checkout = GetCheckOutItem(locatorID);
            // Only one open checkout is allowed per locator. This check comes before choosing a
            // request, so an already checked-out locator fails with this message even when it has
            // no pending request.
            if (null != checkout)
                throw new InvalidOperationException("Locator " + getLocatorNameAndUnique(locator) + " is already checked out by user " + getUserNameAndID(checkout["checkoutusernum"].ToString()));

            if (null == request)
            {
                // Without a request id, only an original request with pending status 2 can be
                // fulfilled. Requests with status 1 are never picked here directly.
                request = getNextRequestItem(locatorID);
                if (null == request)
                    throw new ArgumentException("Cannot find a pending request for locator " + getLocatorNameAndUnique(locator));
            }
            else if (Convert.ToInt64(request["itemnum"], CultureInfo.InvariantCulture) != locatorID)
                throw new ArgumentException("Request #" + request["requestnum"] + " is not for locator " + getLocatorNameAndUnique(locator));

            long repositoryNum = getLongValueAndVerify(locator, "repositorynum");
            EntityItem repository = this.GetAllRepositories().Find(repositoryNum);
            if (null == repository)
                throw new ArgumentException("The repository #" + repositoryNum + " was not found.");

            string extraErrorMsg;
            if (!this.isAuthorizedForCheckout(request, repository, out extraErrorMsg))
                throw new InvalidOperationException("User " + getUserNameAndID() + " is not authorized to check out locator " + getLocatorNameAndUnique(locator) +
                    "." + extraErrorMsg);

            checkout = this.Repository.GetType(ResourceName.prcheckout).CreateItem(_session);
            checkout.SetValue("pruniqueid", getValueAndVerify(locator, "pruniqueid"));
            checkout.SetValue("itemnum", getValueAndVerify(locator, "itemnum"));
            checkout.SetValue("posessionusernum", getValueAndVerify(request, "requestingusernum"));
            checkout.SetValue("checkoutusernum", _session.User.ID);
            checkout.SetValue("checkedout", 1);

            // A value passed by the caller is checked against the repository rules again.
            // Otherwise the days saved on the request are reused as they are.
            long numDays = 0;
            if (numberofDays.HasValue)
                numDays = getNumberOfCheckOutDays(numberofDays.Value, repositoryNum);
            else
                numDays = getLongValueAndVerify(request, "numberofdays");

            DateTime currentTime = DataSource.GetDataSourceTime(_session.DataSourceName);
            // Both dates come from the same data-source clock reading. For example, checking out
            // at 10:00 for 14 days gives an expected return at 10:00 fourteen days later.
            checkout.SetValue("expectreturndate", currentTime.AddDays(numDays));
            checkout.SetValue("datecheckedout", currentTime);
            checkout.SetValue("reasonforrequest", reason ?? getValueAndVerify(request, "reasonforrequest"));

            long delivLoc = getLongValueAndVerify(request, "delivmethodnum");
            // A delivery location that is not assigned to the repository is silently ignored, and
            // the request's own location is kept. No exception is thrown.
            if (deliveryLocationID.HasValue && GetDeliveryLocationsForRepository(repositoryNum).Find(deliveryLocationID.Value) != null)
                delivLoc = deliveryLocationID.Value;

            checkout.SetValue("delivmethodnum", delivLoc);

            // The check-in date is set to the platform's empty-time value and the check-in user to
            // 0, marking the checkout as still open. checkIn later overwrites both.
            checkout.SetValue("datecheckedin", BelviZaEmptyTime.Value);
            checkout.SetValue("checkinusernum", 0);
            checkout.Save();

            // The audit entry and the request delete both come after the checkout is saved, and
            // they share the caller's transaction. This class does not commit or roll back
            // anything.
            this.writeToTransactionLog<PhysicalRecordsCheckOut>(locator);

            // The fulfilled request is always removed here, including one passed in by id.
            deleteAndQueueNextRequest(request);

            return checkout;
        }

        /// <summary>
        /// Check in a locator; if the locator is not checked out, throws. Validates that the passed in locator exists, is in a repository the current user has permission to check in to
        /// and user is allowed to check in (the checkout user or admin/manager of the repo).
        /// This method does nothing with any other pending requests for this locator.
        /// </summary>
        /// <param name="locatorID">The locator ID to check in.</param>
        public void CheckInLocator(long locatorID)
        {
            //If invalid locator exception will be thrown
            EntityItem locator = GetLocatorById(locatorID);
            //Get existing CheckOut. If there's not one, we will throw an exception
            EntityItem checkout = GetCheckOutItem(locatorID);
            if (null == checkout)
                throw new ArgumentException("Locator " + getLocatorNameAndUnique(locator) + " is not checked out.");

            checkIn(locator, checkout);
        }

        private void checkIn(EntityItem locator, EntityItem checkoutItem)
        {
            long repositoryNum = getLongValueAndVerify(locator, "repositorynum");
            EntityItem repository = this.GetAllRepositories().Find(repositoryNum);

            if (null == repository)
                throw new InvalidOperationException("The repository #" + repositoryNum + " was not found.");

            // Checking in ignores any pending requests; they stay queued as they are.
            if (!this.isAuthorizedForCheckin(checkoutItem, repository))
                throw new InvalidOperationException("User " + getUserNameAndID() + " is not authorized to check in locator " + getLocatorNameAndUnique(locator));

            checkoutItem.SetValue("datecheckedin", DataSource.GetDataSourceTime(_session.DataSourceName));
            checkoutItem.SetValue("checkedout", 0);
            checkoutItem.SetValue("checkinusernum", _session.User.ID);
            checkoutItem.Save();

            this.writeToTransactionLog<PhysicalRecordsCheckIn>(locator);
        }

        /// <summary>
        /// Create a new physical records locator for a combination of repository, document type. Unique ID, Contents Desc and sub locations are optional (pass null if not needed or desired).
        /// Validates the repository exists, the current user has rights to create a locator in the passed in repository
        /// and the user has rights to the doc type, the repo requiring unique IDs has that info, the unique ID is not already in use
        /// and sublocations are not set if not configured in the repository.
        /// </summary>
        /// <param name="docTypeID">The document type in which to use for the new physical record locator.</param>
        /// <param name="repositoryNum">The repository in which to use for the new physical record locator.</param>
        /// <param name="uniqueID">The unique ID of the given physical record. Optional, pass in null if not needed or desired, unless your repository requires it.</param>
        /// <param name="contentsDesc">The contents description of the given physical record. Optional, pass in null if not needed or desired.</param>
        /// <param name="locationDesc">The location description in which to use for the new physical record locator. Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation1">The sublocation in which to use for the new physical record locator, valid only if configured in the repository. Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation2">The sublocation in which to use for the new physical record locator, valid only if configured in the repository. Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation3">The sublocation in which to use for the new physical record locator, valid only if configured in the repository. Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation4">The sublocation in which to use for the new physical record locator, valid only if configured in the repository. Optional, pass in null if not needed or desired.</param>
        /// <returns>The EntityItem for the new physical record locator in pritemlocation.</returns>
        public EntityItem CreateLocator(long docTypeID, long repositoryNum, string uniqueID = null, string contentsDesc = null,
            string locationDesc = null, string subLocation1 = null, string subLocation2 = null, string subLocation3 = null,
            string subLocation4 = null)
        {
            EntityItem repository = this.GetRepositoryByID(repositoryNum);
            if (null == repository)
                throw new ArgumentException("The repository #" + repositoryNum.ToString(CultureInfo.InvariantCulture) + " was not found.");

            if (!this.isAuthorizedToCreateLocator(docTypeID, repository))
                throw new InvalidOperationException("User " + getUserNameAndID() +
                    " is not authorized to create a locator for document type " + getDocTypeNameAndID(docTypeID));

            // The unique ID is trimmed before both the availability check and the save, so " A1 "
            // and "A1" count as the same ID. A whitespace-only ID becomes an empty string, which
            // is not null and passes the required check.
            string sanitizedUniqueID = (null == uniqueID) ? null : uniqueID.Trim();
            // Uniqueness is enforced only when bit 1 of the repository flags is set. In other
            // repositories, duplicate IDs are allowed.
            if (repositoryRequiresUniqueID(repository))
            {
                if (null == sanitizedUniqueID)
                    throw new ArgumentException("Repository " + getRepositoryNameAndID(repository) + " requires a Unique ID for new physical record locators.");
                if (!this.isUniqueIDAvailable(repository, sanitizedUniqueID))
                    throw new ArgumentException("Unique ID '" + sanitizedUniqueID + "' is already in use for repository " + getRepositoryNameAndID(repository));
            }

            EntityItem newLocator = this.Repository.GetType(ResourceName.pritemlocation).CreateItem(_session);

            newLocator.SetValue("repositorynum", repositoryNum);
            setValueIfNotNull(newLocator, "pruniqueid", sanitizedUniqueID);
            setValueIfNotNull(newLocator, "contentsdesc", contentsDesc);
            // Every other path uses "locationdesc". This depends on column names being matched
            // without regard to case.
            setValueIfNotNull(newLocator, "locationDesc", locationDesc);
            setSublocationIfConfigured(newLocator, subLocation1, repository, "sublocation1");
            setSublocationIfConfigured(newLocator, subLocation2, repository, "sublocation2");
            setSublocationIfConfigured(newLocator, subLocation3, repository, "sublocation3");
            setSublocationIfConfigured(newLocator, subLocation4, repository, "sublocation4");

            // The backing document is stored before the locator row is saved. Its id becomes the
            // locator's itemnum, which is the id later used for the view-privilege checks.
            long itemData = createNewPhysicalRecordItemdata(docTypeID);
            newLocator.SetValue("itemnum", itemData);

            newLocator.Save();
            return newLocator;
        }

        private long createNewPhysicalRecordItemdata(long docTypeID)
        {
            StorageProvider storageProvider = new StorageProvider(_session);

            DocumentStorageProperties props = new DocumentStorageProperties();
            props.DocumentProperties.DocumentType = DocumentType.FromID(_session, docTypeID);
            props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, FileTypes.PhysicalRecordLocator);

            // A physical record document has no pages, so an empty page list is stored.
            using (PageDataList pages = new PageDataList())
            {
                return storageProvider.StoreNewDocument(pages, props).ID;
            }
        }

        /// <summary>
        /// Update a locator. Validates that the passed in locator exists, is in a repository the current user has permission to update in,
        /// and that locator exists and the current user is authorized to update the locator (repo agent) <br />
        /// A new repository, unique id, contents description, locations and sub locations can be supplied. Optional parameters are valid or null (not passed).<br />
        /// If a location or sub location previously configured in the repository is supplied in the locator update the location defined by the (optional) new repository.
        /// </summary>
        /// <param name="locatorID">The locator id to update.</param>
        /// <param name="repositoryNum">The new repository num to place the locator into. Optional, pass in null to leave the locator in the current repository.</param>
        /// <param name="uniqueID">The new Unique ID. Optional, pass in null if not desired to set a new value.</param>
        /// <param name="contentsDesc">The new Contents Description. Optional, pass in null if not desired to set a new value.</param>
        /// <param name="locationDesc">The new Location Description. Optional, pass in null if not desired to set a new value.</param>
        /// <param name="subLocation1">The sublocation in which to use for the physical record locator (only valid if using, old or new, repo config). Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation2">The sublocation in which to use for the physical record locator (only valid if using, old or new, repo config). Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation3">The sublocation in which to use for the physical record locator (only valid if using, old or new, repo config). Optional, pass in null if not needed or desired.</param>
        /// <param name="subLocation4">The sublocation in which to use for the physical record locator (only valid if using, old or new, repo config). Optional, pass in null if not needed or desired.</param>
        /// <returns>The <see cref="EntityItem"/> for the updated physical record locator in pritemlocation.</returns>
        public EntityItem UpdateLocator(long locatorID, long? repositoryNum = null, string uniqueID = null, string contentsDesc = null,
            string locationDesc = null, string subLocation1 = null, string subLocation2 = null, string subLocation3 = null,
            string subLocation4 = null)
        {
            EntityItem locator = this.GetLocatorById(locatorID);
            Document locDoc = this.getDocumentForLocator(locator);
            long oldRepositoryNum = getLongValueAndVerify(locator, "repositorynum");
            EntityItem oldRepository = this.GetAllRepositories().Find(oldRepositoryNum);
            if (!this.isAuthorizedToUpdateLocator(locDoc, oldRepository))
                throw new InvalidOperationException("User " + getUserNameAndID() + " is not authorized to update locator " + getLocatorNameAndUnique(locator));

            EntityItem repository = oldRepository;
            if (repositoryNum.HasValue)
            {
                repository = this.GetRepositoryByID(repositoryNum.Value);
                if (null == repository)
                    throw new ArgumentException("The repository #" + repositoryNum + " was not found.");
                if (!this.isAuthorizedToUpdateLocator(locDoc, repository))
                    throw new InvalidOperationException("User " + getUserNameAndID() + " is not authorized to move locator " + getLocatorNameAndUnique(locator) + " to repository " + getRepositoryNameAndID(repository));
                // The repository change is logged right away, before later validation. If a later
                // step throws, the audit entry is still there unless the caller's transaction is
                // rolled back.
                locator.SetValue("repositorynum", repositoryNum);
                this.writeToTransactionLog<PhysicalRecordsRepositoryChange>(locator);
                // clear out the sublocations the new repository does not configure
                clearUnconfiguredSublocations(locator, repository);
            }

            string sanitizedUniqueID = (null == uniqueID) ? null : uniqueID.Trim();
            // When moving to a repository that requires unique IDs, the existing ID is not checked
            // again unless a new one is passed.
            if (null != sanitizedUniqueID && repositoryRequiresUniqueID(repository)
                && !this.isUniqueIDAvailable(repository, sanitizedUniqueID))
            {
                throw new InvalidOperationException("Unique ID '" + sanitizedUniqueID + "' is already in use for repository " + getRepositoryNameAndID(repository));
            }

            setValueIfNotNull(locator, "pruniqueid", sanitizedUniqueID);
            setValueIfNotNull(locator, "contentsdesc", contentsDesc);

            // The old value is read before it is overwritten, so the audit entry records both the
            // old and new values. Nothing is logged when the argument is null.
            updateLocationAndLog(locator, "locationdesc", locationDesc, repository["locationdescname"].ToString());
            updateSublocationAndLog(locator, "sublocation1", subLocation1, repository);
            updateSublocationAndLog(locator, "sublocation2", subLocation2, repository);
            updateSublocationAndLog(locator, "sublocation3", subLocation3, repository);
            updateSublocationAndLog(locator, "sublocation4", subLocation4, repository);

            locator.Save();

            return locator;
        }

        private bool isAuthorizedForRequest(EntityItem locator, EntityItem repository, out string extraErrorMessage)
        {
            bool isRequestableRepo = (1 == getLongValueAndVerify(repository, "allowrequest"));
            bool isSystemAccessRepo = (1 == getLongValueAndVerify(repository, "custodytype"));
            // Any one of the four privilege flags is enough to request.
            bool isUserHasPrivilege = HasPrivilege(PrivilegeType.User, repository.ID)
                                            || HasPrivilege(PrivilegeType.Agent, repository.ID)
                                            || HasPrivilege(PrivilegeType.Manager, repository.ID)
                                            || HasPrivilege(PrivilegeType.Admin, repository.ID);
            if (!isRequestableRepo)
                extraErrorMessage = "Unable to request locator " + getLocatorNameAndUnique(locator) + ". Repository " + getRepositoryNameAndID(repository) + " does not allow requests.";
            else
                extraErrorMessage = "User " + getUserNameAndID() + " is not authorized to request locator " + getLocatorNameAndUnique(locator) + ".";
            // Requests need the repository's allowrequest flag set to 1. Privileges are checked
            // only when custodytype is 1, so in other custody types any user who can view the
            // locator may request it.
            return isRequestableRepo &&
                (!isSystemAccessRepo || isUserHasPrivilege);
        }

        private bool isAuthorizedForCheckout(EntityItem request, EntityItem repository, out string extraErrorMessage)
        {
            bool isOwnerRepo = (1 == getLongValueAndVerify(repository, "custodytype"));
            bool isValidOwner = (getLongValueAndVerify(request, "requestingusernum") == _session.User.ID);
            bool isManagerOrAdmin = HasPrivilege(PrivilegeType.Manager, repository.ID) || HasPrivilege(PrivilegeType.Admin, repository.ID);
            bool isAgentOrUser = HasPrivilege(PrivilegeType.User, repository.ID) || HasPrivilege(PrivilegeType.Agent, repository.ID);
            // In an owner repository (custodytype 1), only the user who made the request may check
            // it out, and that user needs some privilege on the repository.
            bool isAuthorizedForCheckout = (isOwnerRepo && isValidOwner && (isManagerOrAdmin || isAgentOrUser));
            // In any other custody type, only managers and admins may check out, whoever made the
            // request.
            bool isAuthorized = (!isOwnerRepo && isManagerOrAdmin);
            // The extra message is set only when the user has a privilege but the request belongs
            // to someone else. All other denials return an empty suffix, so the caller's message
            // ends with just the period.
            if (!isAuthorized && !isAuthorizedForCheckout && isOwnerRepo && !isValidOwner && (isManagerOrAdmin || isAgentOrUser))
            {
                extraErrorMessage = " The request that would be fulfilled was created by another user.";
            }
            else
            {
                extraErrorMessage = "";
            }
            return (isAuthorized || isAuthorizedForCheckout);
        }

        private bool isAuthorizedForCheckin(EntityItem locatorCheckout, EntityItem repository)
        {
            bool isOwnerRepo = (1 == getLongValueAndVerify(repository, "custodytype"));
            bool isValidOwner = (getLongValueAndVerify(locatorCheckout, "checkoutusernum") == _session.User.ID);
            bool isAdminOrManager = HasPrivilege(PrivilegeType.Admin, repository.ID) || HasPrivilege(PrivilegeType.Manager, repository.ID);
            // In an owner repository, only the user who did the checkout can check the item in,
            // even an admin cannot. In other repositories, only admins and managers can.
            return ((isOwnerRepo && isValidOwner) || (!isOwnerRepo && isAdminOrManager));
        }

        private bool isAuthorizedToCreateLocator(long documentTypeID, EntityItem repository)
        {
            bool isDTAdmin = User.GetDocumentTypePrivileges(_session, DocumentPrivilege.CREATE, documentTypeID);
            bool isAdmin = HasPrivilege(PrivilegeType.Admin, repository.ID);
            // Creating a locator needs both the CREATE right on the document type and Admin on the
            // repository. Manager alone is not enough, unlike update.
            return isDTAdmin && isAdmin;
        }

        private bool isAuthorizedToUpdateLocator(Document locatorDocument, EntityItem repository)
        {
            bool isDTAdmin = User.GetDocumentTypePrivileges(_session, DocumentPrivilege.ALTER, locatorDocument);
            bool isAdminOrManager = HasPrivilege(PrivilegeType.Admin, repository.ID) || HasPrivilege(PrivilegeType.Manager, repository.ID);
            // Authorization is checked against the given repository only. When UpdateLocator
            // moves the locator, it checks both the current and the target repository.
            return isDTAdmin && isAdminOrManager;
        }

        private bool HasPrivilege(PrivilegeType privilegeType, long repositoryID)
        {
            long privs;
            if(getRepositoryXUserPrivilege().TryGetValue(repositoryID, out privs))
                return FlagUtility.IsFlagSet(privs, privilegeType);
            return false;
        }

        private List<long> getRepositoryIDsUserhasPrivilege(PrivilegeType privilege)
        {
            List<long> repositoryIDs = new List<long>();

            foreach (KeyValuePair<long, long> priv in getRepositoryXUserPrivilege())
            {
                if (FlagUtility.IsFlagSet(priv.Value, privilege))
                    repositoryIDs.Add(priv.Key);
            }
            return repositoryIDs;
        }

        private Dictionary<long, long> getRepositoryXUserPrivilege()
        {
            object result;

            // This is cached per session, so privilege changes made while the session is open are
            // not seen until the session cache is cleared.
            _session.Cache.TryAddItem(CacheKey.RepositoryXUserPrivilege, () => getRepositoryXUserPrivilegeUncached(), out result);

            return result as Dictionary<long, long>;
        }

        private Dictionary<long, long> getRepositoryXUserPrivilegeUncached()
        {
            EntityType type = Repository.GetType(ResourceName.pruserprivilege);
            Query query = Repository.CreateQuery(_session, type);
            query.AddColumn(pruserprivilege.repositorynum);
            query.AddColumn(pruserprivilege.flags);
            // The string "~usergroups" is passed as the IN value. It is a query token for the
            // current user's groups, not a literal list.
            query.AddConstraint(pruserprivilege.usergroupnum, "~usergroups", Meldanix.Entity.Common.QueryOperator.In);
            Dictionary<long, long> retValue = new Dictionary<long, long>();

            using (Results results = query.Execute())
            {
                foreach (EntityItem item in results)
                {
                    long repID = getLongValueAndVerify(item, "repositorynum");
                    long flags = getLongValueAndVerify(item, "flags");
                    // A user in several groups can have several rows for one repository. Rows are
                    // merged by keeping the higher tier, not by OR-ing the flags.
                    if (retValue.ContainsKey(repID))
                        retValue[repID] = GetPrivilegeWithGreaterAccess(retValue[repID], flags);
                    else
                        retValue.Add(repID, flags);
                }
            }
            return retValue;
        }

        // Given two PrivilegeTypes compare them and return the one with greater access.
        // This assumes that the PrivilegeTypes given are additive and each privilege
        // type higher on the list encompasses all lower privilege types
        long GetPrivilegeWithGreaterAccess(long oldPriv, long newPriv)
        {
            // Tiers are compared from highest to lowest: Admin, then Manager, then Agent. The
            // first tier where exactly one value has the flag decides the winner.
            bool adminAccessSet = FlagUtility.IsFlagSet(oldPriv, PrivilegeType.Admin);
            if (adminAccessSet != FlagUtility.IsFlagSet(newPriv, PrivilegeType.Admin))
            {
                return (adminAccessSet) ? oldPriv : newPriv;
            }

            bool managerAccessSet = FlagUtility.IsFlagSet(oldPriv, PrivilegeType.Manager);
            if (managerAccessSet != FlagUtility.IsFlagSet(newPriv, PrivilegeType.Manager))
            {
                return (managerAccessSet) ? oldPriv : newPriv;
            }

            bool agentAccessSet = FlagUtility.IsFlagSet(oldPriv, PrivilegeType.Agent);
            if (agentAccessSet != FlagUtility.IsFlagSet(newPriv, PrivilegeType.Agent))
            {
                return (agentAccessSet) ? oldPriv : newPriv;
            }

            // If neither value outranks the other at any tier, the later row wins.
            return newPriv;
        }

        /// <summary>
        /// Get all the checkout related history for a given locator. Sorted by date checked in.
        /// No security/privilege checks.
        /// </summary>
        /// <param name="locatorID">The locator id to use for searching prcheckout.</param>
        /// <returns>The <see cref="EntityItemList"/> of items from prcheckout related to the passed in locator; empty list if there are no items.</returns>
        public EntityItemList GetCheckOutItems(long locatorID)
        {
            EntityType type = Repository.GetType(ResourceName.prcheckout);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prcheckout.itemnum, locatorID);
            query.AddSort(prcheckout.datecheckedin, true);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get the checkout history for a given locator that is still checked out. This should be of a count of 0 or 1 because a
        /// locator can only be checked out once at a time, whether the user is checking it out concurrently or via a process/workflow. Returns null if no
        /// matches to prcheckout with the check out column set.<br/>
        /// Returns the item from prcheckout.
        /// No security/privilege checks across repositories; simple permissions check on doc type for the locator only.
        /// </summary>
        /// <param name="locatorID">The locator id to use for searching prcheckout.</param>
        /// <returns>The <see cref="EntityItem"/> of the check out item (prcheckout row) or null if none match the locator.</returns>
        public EntityItem GetCheckOutItem(long locatorID)
        {
            // The document-type VIEW check runs first, so a user without it gets an exception
            // instead of null, even when no checkout exists.
            VerifyDocTypeViewPrivs(locatorID);
            EntityType type = Repository.GetType(ResourceName.prcheckout);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prcheckout.itemnum, locatorID);
            // Only rows still marked checked out match. The first row is returned if more than one
            // exists.
            query.AddConstraint(prcheckout.checkedout, Convert.ToInt64(CheckOutStatusType.CheckedOut, CultureInfo.InvariantCulture));
            using (Results results = query.Execute())
            {
                foreach (EntityItem item in results)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all of the <see cref="EntityItem"/>s that are currently checked out by the authenticated user under prcheckout
        /// No security/privilege checks.
        /// </summary>
        /// <returns>The <see cref="EntityItemList"/> (empty if no items checked out by this user).</returns>
        public EntityItemList GetUserCheckedOutItems()
        {
            EntityType type = Repository.GetType(ResourceName.prcheckout);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prcheckout.checkedout, Convert.ToInt64(CheckOutStatusType.CheckedOut, CultureInfo.InvariantCulture));
            query.AddConstraint(prcheckout.posessionusernum, _session.User.ID);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get all of the <see cref="EntityItem"/>s that are currently checked out across repositories that the user is allowed to see based on admin privilege.
        /// </summary>
        /// <returns>The <see cref="EntityItemList"/> (empty if no locators are checked out that this user is allowed to see).</returns>
        public EntityItemList GetAllCheckedOutItems()
        {
            EntityType type = Repository.GetType(ResourceName.prcheckout);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prcheckout.checkedout, Convert.ToInt64(CheckOutStatusType.CheckedOut, CultureInfo.InvariantCulture));
            // This returns only checkouts in repositories where the user is Admin. Manager alone
            // is not enough here, unlike the request listings.
            query.AddConstraint("itemnum.repositorynum", flattenListForInClause(getRepositoryIDsUserhasPrivilege(PrivilegeType.Admin)), Meldanix.Entity.Common.QueryOperator.In);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get a repository by it's repository num.
        /// </summary>
        /// <param name="repositoryID">The id of the repository to find.</param>
        /// <returns>The <see cref="EntityItem"/> for the repo, or null if no such repo exists in prrepository.</returns>
        public EntityItem GetRepositoryByID(long repositoryID)
        {
            return this.GetAllRepositories().Find(repositoryID);
        }

        /// <summary>
        /// Get all the <see cref="EntityItem"/>s in prrepository and return them.
        /// </summary>
        /// <returns>a cached <see cref="EntityItemList"/> of those items.</returns>
        public EntityItemList GetAllRepositories()
        {
            object result;
            // This is cached per data source, not per session, and is queried with UserSecureQuery
            // off. So every user sees the full repository list, and the first caller's query fills
            // it for everyone.
            Globals.GetCache(_session.DataSourceName).TryAddItem(CacheKey.GlobalEntityBasedRepositories, () => getAllRepositories(), out result);
            return result as EntityItemList;
        }

        private EntityItemList getAllRepositories()
        {
            EntityType type = Repository.GetType(ResourceName.prrepository);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.UserSecureQuery = false;
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Gets the user repositories items from the cache or queries them if not yet in it's cache.
        /// </summary>
        /// <returns>The <see cref="EntityItemList"/> of the cached repository items (or those found via query - will add to cache).</returns>
        public EntityItemList GetRepositories()
        {
            object result;
            // This is cached per session and uses a user-secured query. Unlike GetAllRepositories,
            // it holds only the repositories this user is allowed to see.
            _session.Cache.TryAddItem(CacheKey.SessionEntityBasedRepositories, () => getUserRepositories(), out result);
            return result as EntityItemList;
        }

        private EntityItemList getUserRepositories()
        {
            EntityType type = Repository.GetType(ResourceName.prrepository);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            return executeQueryAndReturnResultAsList(query);
        }

        private List<long> getRepositoryIDsForUser()
        {
            EntityItemList usrRepositories = GetRepositories();
            List<long> repositoryIDs = new List<long>();

            usrRepositories.ForEach(delegate(EntityItem item)
            {
                repositoryIDs.Add(item.ID);
            });

            return repositoryIDs;
        }

        private static string getRepositoryNameAndID(EntityItem repository)
        {
            return repository["repositoryname"] + " (" + repository["repositorynum"] + ")";
        }

        private static bool repositoryRequiresUniqueID(EntityItem repository)
        {
            // Bit 1 of the repository flags means the repository requires unique IDs.
            return (Int64.Parse(repository["flags"].ToString(), CultureInfo.InvariantCulture) & 1) > 0;
        }

        private bool isUniqueIDAvailable(EntityItem repository, string uniqueID)
        {
            EntityType type = Repository.GetType(ResourceName.pritemlocation);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint("repositorynum", Convert.ToInt64(repository["repositorynum"], CultureInfo.InvariantCulture))
                 .AddConstraint("pruniqueid", uniqueID);
            return (query.ExecuteForCount() < 1);
        }

        /// <summary>
        /// Get a Locator by it's item ID.
        /// </summary>
        /// <param name="locatorID">The id of the locator (DocID).</param>
        /// <returns>The <see cref="EntityItem"/> for pritemlocation.</returns>
        public EntityItem GetLocatorById(long locatorID)
        {
            // The VIEW check comes before the lookup, so a missing document fails with the
            // authorization message rather than "Cannot find locator".
            VerifyDocTypeViewPrivs(locatorID);
            EntityType type = Repository.GetType(ResourceName.pritemlocation);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            EntityItem locator = query.GetItem(locatorID);

            if (null == locator)
                throw new ArgumentException("Cannot find locator #" + locatorID);

            return locator;
        }

        /// <summary>
        /// Get a locator ID for a given Unique ID. The Unique ID can only be associated with a single locator.
        /// Checks permissions for the user on the resulting locator for this Unique ID (does not check privilege on another locator that the user cannot see if two locators share the Unique ID).
        /// </summary>
        /// <param name="prUniqueID">The unique ID of the physical record to retreive.</param>
        /// <returns>A locatorID, if a locator with the passed in unique ID is found and the user has permission to it.</returns>
        public long GetLocatorIDByUniqueID(string prUniqueID)
        {
            EntityType type = Repository.GetType(ResourceName.pritemlocation);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            string sanitizedUniqueID = (null == prUniqueID) ? null : prUniqueID.Trim();
            query.AddConstraint("pruniqueid", sanitizedUniqueID);
            using (Results results = query.Execute())
            {
                long count = 0;
                long itemNum = 0;
                foreach (EntityItem pritemlocation in results)
                {
                    // Two or more locators with the same ID throw before any privilege check, so a
                    // user may learn about a duplicate even when one locator is hidden from them.
                    if (++count > 1)
                        throw new ArgumentException("Unable to complete operation: multiple physical record locators are associated with this Unique ID (" + sanitizedUniqueID + ").");
                    itemNum = getLongValueAndVerify(pritemlocation, "itemnum");
                }
                if (count == 0)
                    throw new ArgumentException("Unable to find a locator for Unique ID '" + sanitizedUniqueID + "'");

                // Privilege is checked only after the single match is found.
                VerifyDocTypeViewPrivs(itemNum);
                return itemNum;
            }
        }

        /// <summary>
        /// Get all locators with a given Unique ID. This will allow you to get all locators related to a unique ID (since the OnBase system allows this using the API).
        /// </summary>
        /// <param name="uniqueID">The unique ID of the physical record to retrieve.</param>
        /// <returns>An EntityItemList with all results of pritemlocation that match the uniqueID</returns>
        public EntityItemList GetLocatorsByUniqueID(string uniqueID)
        {
            EntityType type = Repository.GetType(ResourceName.pritemlocation);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            string sanitizedUniqueID = (null == uniqueID) ? null : uniqueID.Trim();
            query.AddConstraint("pruniqueid", sanitizedUniqueID);
            EntityItemList itemList = new EntityItemList();

            using (Results results = query.Execute())
            {
                foreach (EntityItem pritemlocation in results)
                {
                    // Rows whose document is missing or not viewable are left out quietly instead
                    // of throwing, unlike GetLocatorIDByUniqueID.
                    Document doc = Document.FromID(_session, pritemlocation.ID);
                    if (null != doc && User.GetDocumentTypePrivileges(_session, DocumentPrivilege.VIEW, doc))
                        itemList.Add(pritemlocation);
                }
            }

            return itemList;
        }

        private static string getLocatorNameAndUnique(EntityItem locator)
        {
            string val = "#" + locator["itemnum"];
            string uniqueID = locator["pruniqueid"].ToString();
            if (StringUtils.IsNotNullOrEmpty(uniqueID))
                val += " (Unique ID '" + uniqueID + "')";
            return val;
        }

        /// <summary>
        /// Get all available delivery locations.
        /// </summary>
        /// <returns>The cached <see cref="EntityItemList"/> of the prdeliverymethod items (or the query of them if not added to the cache).</returns>
        public EntityItemList GetAllDeliveryLocations()
        {
            object result;
            Globals.GetCache(_session.DataSourceName).TryAddItem(CacheKey.GlobalEntityBasedDeliveryLocations, () => getAllDeliveryLocations(), out result);
            return result as EntityItemList;
        }

        private EntityItemList getAllDeliveryLocations()
        {
            EntityType type = Repository.GetType(ResourceName.prdeliverymethod);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.UserSecureQuery = false;
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get distinct list of delivery locations the current user is able to use (based on the join table repositories they are authorized for).
        /// </summary>
        /// <returns>The cached <see cref="EntityItemList"/> of the prdeliverymethod items (or the query of them if not added to the cache).</returns>
        public EntityItemList GetDeliveryLocations()
        {
            object result;
            _session.Cache.TryAddItem(CacheKey.SessionEntityBasedDeliveryLocation, () => getUserDeliveryLocations(), out result);
            return result as EntityItemList;
        }

        private EntityItemList getUserDeliveryLocations()
        {
            EntityType repDelType = Repository.GetType(ResourceName.prrepxdelivmethod);
            Query query = Repository.CreateQuery(_session, repDelType);
            query.AddColumn("delivmethodnum");
            query.AddColumn("delivmethodnum.delivmethodname");
            // This uses the session-secured repository list, so only locations of repositories the
            // user can see are included.
            query.AddConstraint(prrepxdelivmethod.repositorynum, flattenListForInClause(getRepositoryIDsForUser()), Meldanix.Entity.Common.QueryOperator.In);

            using (Results results = query.Execute())
            {
                // distinct list of locations
                EntityItemList delivMethods = new EntityItemList();
                EntityType type = Repository.GetType(ResourceName.prdeliverymethod);
                foreach (EntityItem item in results)
                {
                    // While we're in the loop save off each location for potential re-use in the delivmethods list since
                    // most repositories will probably share locations. Could be possibility to not dupe entity items at all with this.
                    EntityItem deliveryMethod = type.CreateItem(_session);
                    deliveryMethod.ID = item.GetLongValue("delivmethodnum");
                    // Delivery methods shared by several repositories are added only once. The
                    // throwaway item is created first only to carry the id into Find.
                    if (null == delivMethods.Find(deliveryMethod.ID))
                    {
                        deliveryMethod.SetValue("delivmethodnum", deliveryMethod.ID);
                        deliveryMethod.SetValue(prdeliverymethod.delivmethodname, item.GetValue("delivmethodnum.delivmethodname"));
                        delivMethods.Add(deliveryMethod);
                    }
                }
                return delivMethods;
            }
        }

        /// <summary>
        /// Get the prrepxdelivmethod relationships based on a given repository.
        /// </summary>
        /// <param name="repositoryID">The repository to search prrepxdelivmethod for and build the <see cref="EntityItemList"/> of delivery methods.</param>
        /// <returns>The <see cref="EntityItemList"/> (not cached) of the prrepxdelivmethod results for the given repository; empty if no delivery methods exist.</returns>
        public EntityItemList GetDeliveryLocationsForRepository(long repositoryID)
        {
            EntityType repDelType = Repository.GetType(ResourceName.prrepxdelivmethod);
            Query query = Repository.CreateQuery(_session, repDelType);
            query.AddColumn("delivmethodnum");
            query.AddColumn("delivmethodnum.delivmethodname");
            query.AddConstraint(prrepxdelivmethod.repositorynum, repositoryID);

            using (Results results = query.Execute())
            {
                // assuming there cannot be duplicates in the prrepxdelivmethod
                EntityItemList delivMethods = new EntityItemList();
                EntityType type = Repository.GetType(ResourceName.prdeliverymethod);
                foreach (EntityItem item in results)
                {
                    EntityItem deliveryMethod = type.CreateItem(_session);
                    deliveryMethod.ID = item.GetLongValue("delivmethodnum");
                    deliveryMethod.SetValue("delivmethodnum", deliveryMethod.ID);
                    deliveryMethod.SetValue(prdeliverymethod.delivmethodname, item.GetValue("delivmethodnum.delivmethodname"));
                    delivMethods.Add(deliveryMethod);
                }
                return delivMethods;
            }
        }

        private EntityItem getNextRequestItem(long locatorID)
        {
            EntityType type = Repository.GetType(ResourceName.prrequest);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint("pending", 2);
            query.AddConstraint("recordtype", (long)RecordType.Original);
            query.AddConstraint(prrequest.itemnum, locatorID);

            // This query has no sort. If more than one request is pending 2, which one is returned
            // is not fixed.
            EntityItemList itemList = executeQueryAndReturnResultAsList(query);

            if (itemList.HasItems())
            {
                return itemList[0];
            }
            return null;
        }
        private void deleteAndQueueNextRequest(EntityItem request)
        {
            // Delete, and if there are no other requests with the 'pending' status,
            // queue up the oldest remaining request by setting it to the 'pending' status

            request.Delete();
            // The lookup runs after the delete, so the request just fulfilled can no longer be
            // found as the pending one. Only when no other request already holds pending status 2
            // is a new one promoted, which keeps at most one promoted request per locator.
            if (null == getNextRequestItem(getLongValueAndVerify(request, "itemnum")))
            {
                EntityItemList results = this.GetLocatorRequestItems(getLongValueAndVerify(request, "itemnum"), RecordType.Original);

                if (results.HasItems())
                {
                    EntityItem nextRequest = results[0];
                    nextRequest.SetValue(prrequest.pending, 2);
                    nextRequest.Save();
                }
            }
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for a given locator, of any record type.
        /// </summary>
        /// <param name="locatorID">The locator id to search for in the prrequest table.</param>
        /// <returns>The <see cref="EntityItemList"/> with items from prrequest matching the passed in locatorID</returns>
        public EntityItemList GetRequestsForLocator(long locatorID)
        {
            // Undefined leaves out the record-type constraint, so both original and copy requests
            // are returned.
            return this.GetLocatorRequestItems(locatorID, RecordType.Undefined);
        }

        /// <summary>
        /// Gets a list of requests for a given locator id.
        /// </summary>
        /// <param name="locatorID">The locator id to search for in the prrequest table.</param>
        /// <param name="recordType">The type of request; can be 0 to search for all request types (usually not needed since original or copy should show up in different contexts...)</param>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest
        /// for a given locator</returns>
        public EntityItemList GetLocatorRequestItems(long locatorID, RecordType recordType)
        {
            EntityType type = Repository.GetType(ResourceName.prrequest);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prrequest.itemnum, locatorID);
            if (recordType != RecordType.Undefined)
                query.AddConstraint(prrequest.recordtype, Convert.ToInt64(recordType, CultureInfo.InvariantCulture));
            // Sorting is ascending by request date, so index 0 is the oldest request. Queue
            // promotion relies on this.
            query.AddSort(prrequest.requestdate, true);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for the logged in user. This will only gather original recordtype requests.
        /// </summary>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest
        /// for the current logged in user.</returns>
        public EntityItemList GetUserRequestItems()
        {
            return this.getUserRequests(RecordType.Original);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for the logged in user. This will only gather copy recordtype requests.
        /// </summary>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest
        /// for the current logged in user.</returns>
        public EntityItemList GetUserCopyRequestItems()
        {
            return this.getUserRequests(RecordType.Copy);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for the logged in user, of a specific recordType.
        /// </summary>
        /// <param name="recordType">The record type to look up, 0 will return all requests</param>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest
        /// for the current logged in user.</returns>
        private EntityItemList getUserRequests(RecordType recordType)
        {
            EntityType type = Repository.GetType(ResourceName.prrequest);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prrequest.requestingusernum, _session.User.ID);
            if (recordType != RecordType.Undefined)
                query.AddConstraint(prrequest.recordtype, Convert.ToInt64(recordType, CultureInfo.InvariantCulture));
            query.AddSort(prrequest.requestdate, true);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for all repositories that the admin user has access to.
        /// </summary>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest for all repositories
        /// available to the current user.</returns>
        public EntityItemList GetAllLocatorRequestItems()
        {
            return this.getAllRecordRequestItemsForAdminUser(RecordType.Original);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for all repositories that the admin user has access to with recordtype copy.
        /// </summary>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest for all repositories
        /// available to the current user.</returns>
        public EntityItemList GetAllCopyRequestItems()
        {
            return this.getAllRecordRequestItemsForAdminUser(RecordType.Copy);
        }

        /// <summary>
        /// Get all <see cref="EntityItem"/>s in prrequest for all repositories that the admin user has access to of a given record type.
        /// </summary>
        /// <param name="recordType">The recordType to use for querying in the where clause. Allows original or copy records to be selected.</param>
        /// <returns>An <see cref="EntityItemList"/> containing all <see cref="EntityItem"/>s in prrequest for all repositories
        /// available to the current user.</returns>
        private EntityItemList getAllRecordRequestItemsForAdminUser(RecordType recordType)
        {
            EntityType type = Repository.GetType(ResourceName.prrequest);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            query.AddConstraint(prrequest.recordtype, (long)recordType);
            // The last two arguments appear to set parenthesis nesting. The intent is that the
            // record type must match, and the repository must be one where the user is Admin or
            // Manager, or the custody type is Unowned.
            query.AddConstraint("itemnum.repositorynum",
                flattenListForInClause(getRepositoryIDsUserhasPrivilege(PrivilegeType.Admin)), Meldanix.Entity.Common.QueryOperator.In, Meldanix.Entity.Common.QueryConnector.And, 1, 0);
            query.AddConstraint("itemnum.repositorynum",
                flattenListForInClause(getRepositoryIDsUserhasPrivilege(PrivilegeType.Manager)), Meldanix.Entity.Common.QueryOperator.In, Meldanix.Entity.Common.QueryConnector.Or, 1, 0);
            // The custody type is compared as a string, so the enum is converted to an
            // invariant-culture number.
            query.AddConstraint(
                "itemnum.repositorynum.custodytype",
                ((long)CustodyType.Unowned).ToString(CultureInfo.InvariantCulture), Meldanix.Entity.Common.QueryOperator.Equal, Meldanix.Entity.Common.QueryConnector.Or, 0, 2);
            query.AddSort(prrequest.requestdate, true);
            return executeQueryAndReturnResultAsList(query);
        }

        /// <summary>
        /// Get an <see cref="EntityItem"/> in prrequest for a given locator.
        /// </summary>
        /// <param name="requestId">The <see cref="EntityItem"/> id of the request to find.</param>
        /// <returns>The <see cref="EntityItem"/> in prrequest or null if key doesn't exist.</returns>
        public EntityItem GetRequestById(long requestId)
        {
            EntityType type = Repository.GetType(ResourceName.prrequest);
            Query query = Repository.CreateQuery(_session, type);
            query.AddAllColumnsForType();
            return query.GetItem(requestId);
        }

        private void updateSublocationAndLog(EntityItem locator, string subColName, string sublocationValue, EntityItem repository)
        {
            string oldLocationValue = getValueAndVerify(locator, subColName).ToString();
            if (setSublocationIfConfigured(locator, sublocationValue, repository, subColName))
                this.writeToTransactionLog<PhysicalRecordsLocationChange>(locator, log =>
                {
                    log.LocationDescription = repository[subColName + "name"].ToString();
                    log.OldLocationValue = oldLocationValue;
                    log.NewLocationValue = sublocationValue;
                });
        }

        private static bool setSublocationIfConfigured(EntityItem newLocator, string sublocationValue, EntityItem repository, string subColName)
        {
            if (null != sublocationValue)
            {
                // A sublocation may be set only if the repository gives that column a display
                // name. Otherwise the call throws rather than silently dropping the value.
                if (!columnHasValue(repository, subColName + "name"))
                    throw new InvalidOperationException(subColName + " is not configured in repository " + getRepositoryNameAndID(repository));

                // Unlike setValueIfNotNull, sublocation values are stored without trimming.
                newLocator.SetValue(subColName, sublocationValue);

                return true;
            }
            return false;
        }

        private void updateLocationAndLog(EntityItem locator, string locationColumn, string newLocation, string locationDescription)
        {
            string oldLocation = getValueAndVerify(locator, locationColumn).ToString();
            if (setValueIfNotNull(locator, locationColumn, newLocation))
                this.writeToTransactionLog<PhysicalRecordsLocationChange>(locator, log =>
                {
                    log.LocationDescription = locationDescription;
                    log.OldLocationValue = oldLocation;
                    log.NewLocationValue = newLocation;
                });
        }

        private void clearUnconfiguredSublocations(EntityItem locator, EntityItem repository)
        {
            // An empty string is stored instead of null, matching what the locator columns hold
            // when they are unset.
            if (StringUtils.IsNullOrEmpty(repository["sublocation1name"].ToString()))
                locator["sublocation1"] = string.Empty;
            if (StringUtils.IsNullOrEmpty(repository["sublocation2name"].ToString()))
                locator["sublocation2"] = string.Empty;
            if (StringUtils.IsNullOrEmpty(repository["sublocation3name"].ToString()))
                locator["sublocation3"] = string.Empty;
            if (StringUtils.IsNullOrEmpty(repository["sublocation4name"].ToString()))
                locator["sublocation4"] = string.Empty;
        }

        private Document getDocumentForLocator(EntityItem locator)
        {
            Guard.VerifyArgumentNotNull(locator, "locator");
            long itemNum = Convert.ToInt64(locator["itemnum"], CultureInfo.InvariantCulture);
            return Document.FromID(_session, itemNum);
        }

        private long getNumberOfCheckOutDays(long? userSpecifiedDays, long requestRepositoryID)
        {
            EntityItem repository = this.GetRepositoryByID(requestRepositoryID);
            // Any checkouttype outside the two handled values falls to the default case and
            // throws.
            CheckOutDuration checkOutType = (CheckOutDuration)Convert.ToInt64(repository["checkouttype"], CultureInfo.InvariantCulture);
            long configuredMaxSpan = getLongValueAndVerify(repository, "checkoutlength");
            switch (checkOutType)
            {
                // Under UserSet, the caller must give a day count no larger than checkoutlength. A
                // negative count becomes 0 rather than being rejected.
                case CheckOutDuration.UserSet:
                    if (!userSpecifiedDays.HasValue)
                        throw new InvalidOperationException("Repository " + getRepositoryNameAndID(repository) + " requires the number of days to be set for a request or check out.");
                    else if (userSpecifiedDays > configuredMaxSpan)
                        throw new InvalidOperationException("The number of days specified (" + userSpecifiedDays + ") is greater than the maximum allowed (" + configuredMaxSpan + ") in repository " + getRepositoryNameAndID(repository) + ".");
                    else if (userSpecifiedDays.Value < 0)
                        return 0;
                    else
                        return userSpecifiedDays.Value;
                // Under MaxAsDefault, giving any day count is an error, and the configured
                // checkoutlength is always used.
                case CheckOutDuration.MaxAsDefault:
                    if (userSpecifiedDays.HasValue)
                        throw new InvalidOperationException("Repository " + getRepositoryNameAndID(repository) + " does not allow you to set the number of days for a request or checkout.");
                    else
                        return configuredMaxSpan;
                default:
                    throw new InvalidOperationException("Unrecognized CheckOutDays value");
            }
        }

        private void writeToTransactionLog<T>(EntityItem locator, Action<T> completeLogItem = null) where T : PhysicalRecordsLogItem, new()
        {
            T log = AuditEntry.NewEntry<T>(_session);
            log.Document = this.getDocumentForLocator(locator);
            log.UniqueID = locator["pruniqueid"].ToString();
            log.RepositoryID = locator["repositorynum"].ToString();
            // The repository name comes from the unsecured cache, so the log can name a repository
            // this user cannot list.
            log.RepositoryName = this.GetRepositoryByID(Convert.ToInt64(log.RepositoryID, CultureInfo.InvariantCulture))["repositoryname"].ToString();
            if (null != completeLogItem)
            {
                completeLogItem(log);
            }
            log.Save();
        }

        /// <summary>
        /// Rudimentary query helper that assumes no 'update' of the EntityItems in the query results.
        /// </summary>
        /// <param name="query">The <see cref="Query"/> object to execute and return the results of as an EntityItem List</param>
        /// <returns>The <see cref="EntityItemList"/> of the query</returns>
        private static EntityItemList executeQueryAndReturnResultAsList(Query query)
        {
            using (Results results = query.Execute())
            {
                EntityItemList list = new EntityItemList();
                foreach (EntityItem item in results)
                {
                    list.Add(item);
                }
                return list;
            }
        }

        private string flattenListForInClause(IEnumerable<long> list)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('(');
            foreach (long val in list)
            {
                // A length of 1 means only the opening parenthesis is there, so no comma is needed
                // before the first value.
                if (sb.Length != 1)
                    sb.Append(',');
                sb.Append(val);
            }

            // An empty list becomes "(0)", which keeps the IN clause valid SQL. For example, {}
            // becomes "(0)" and {3,7} becomes "(3,7)".
            if (sb.Length == 1)
                // append a 0, the list is empty and won't be part of any repos
                sb.Append('0');
            sb.Append(')');
            return sb.ToString();
        }

        private static object getValueAndVerify(EntityItem item, string columnName)
        {
            object columnValue;
            // A missing column throws, while a present null value is returned.
            // getLongValueAndVerify turns that null into 0 through Convert.
            if (!item.TryGetValue(columnName, out columnValue))
                throw new InvalidOperationException("The column '" + columnName + "' was not found in the provided item.");
            return columnValue;
        }

        private static long getLongValueAndVerify(EntityItem item, string columnName)
        {
            return Convert.ToInt64(getValueAndVerify(item, columnName), CultureInfo.InvariantCulture);
        }

        private static bool columnHasValue(EntityItem repository, string subColName)
        {
            object val = repository[subColName];
            // Both null and the empty string count as not configured.
            return (null != val && StringUtils.IsNotNullOrEmpty(val.ToString()));
        }

        private static bool setValueIfNotNull(EntityItem item, string columnName, string value)
        {
            if (null != value)
            {
                // The stored value is trimmed, but the caller's untrimmed value is still the one
                // written to the location-change audit entry.
                item.SetValue(columnName, value.Trim());
                return true;
            }

            return false;
        }

        private string getUserNameAndID()
        {
            return "'" + _session.User.DisplayName + "' (" + _session.User.ID + ")";
        }

        private string getUserNameAndID(string userID)
        {
            long id = Convert.ToInt64(userID, CultureInfo.InvariantCulture);
            // The user is looked up in the cached user list. The display name is read from the
            // result without a null check.
            string name = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(id).DisplayName;
            return "'" + name + "' (" + id + ")";
        }

        private string getDocTypeNameAndID(long docTypeID)
        {
            return "'" + DocumentType.FromID(_session, docTypeID).Name + "' (" + docTypeID + ")";
        }
        private void VerifyDocTypeViewPrivs(long docId)
        {
            // retrieve document object
            Document doc = Document.FromID(_session, docId);
            // A missing document and a denied privilege give the same message, so the caller
            // cannot tell them apart.
            if (null == doc || !Meldanix.Core.User.GetDocumentTypePrivileges(_session, DocumentPrivilege.VIEW, doc))
                throw new InvalidOperationException("The current user is not authorized to view this document type.");
        }
    }
}
