using System;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// The <see cref="PhysicalRecords"/> class exposes the Physical Records API for Physical Records Management.
    /// </summary>
    public sealed class PhysicalRecords : UnityObject
    {
        /// <summary>
        /// Created on first read of DeliveryLocations and kept for the life of this object; it is
        /// never rebuilt, so later changes on the server are not seen through it.
        /// </summary>
        private  DeliveryLocationList            _deliveryLocationList;
        /// <summary>
        /// Key under which the unique ID maximum length is stored in the private session cache, so
        /// the server is asked for it at most once per session.
        /// </summary>
        private const string                     KeyPhysicalrecordsidMaxlength    = "PhysicalRecordsID_MaxLength";
        /// <summary>
        /// Created on first read of Repositories; the list object itself holds no data and reads
        /// through the application's user cache on each access.
        /// </summary>
        private RepositoryListImplementation     _repositories;

        #region Properties

        /// <summary>
        /// Gets a list of delivery locations associated with the repositories that are applicable to the current user.
        /// </summary>
        /// <value>The list of delivery locations associated with the repositories that are applicable to the current user.</value>
        /// <returns>A <see cref="DeliveryLocationList"/>.</returns>
        public DeliveryLocationList DeliveryLocations
        {
            get
            {
                // The ??= pattern builds the list only once; two threads reading this at the same
                // time could each build one, and the last assignment wins.
                return _deliveryLocationList ?? (_deliveryLocationList = new DeliveryLocationListImplementation(Application));
            }
        }
        /// <summary>
        ///   <para>Gets a list of repositories that are applicable to the current user.</para>
        /// </summary>
        /// <value>The list of repositories that are applicable to the current user.</value>
        /// <returns>A <see cref="RepositoryList" />.</returns>
        public RepositoryList Repositories
        {
            get { return _repositories ?? (_repositories = new RepositoryListImplementation(Application)); }
        }
        /// <summary>
        /// Gets unique ID maximum length.
        /// </summary>
        /// <value>The unique ID maximum length.</value>
        /// <returns>An <see cref="System.Int64" />.</returns>
        public long UniqueIDMaxLength
        {
            get
            {
                // The session cache is checked by key, not by value, so a stored value is reused
                // even if it is zero.
                if (!Application.PrivateSessionCache.ContainsKey(KeyPhysicalrecordsidMaxlength))
                {
                    Application.PrivateSessionCache[KeyPhysicalrecordsidMaxlength] = GetMaxColumnWidths();
                }
                // The cast assumes the cached entry is a boxed long; storing any other type under
                // this key would make this throw InvalidCastException.
                return (long)Application.PrivateSessionCache[KeyPhysicalrecordsidMaxlength];
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal so that callers reach this class only through the application object that owns
        /// it.
        /// </summary>
        internal PhysicalRecords(Application application)
            : base(application)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks in the locator associated with the given properties. If the associated document is currently checked out physically to the current user, 
        /// it will also be checked in physically.
        /// </summary>
        /// <param name="properties">The properties for the locator being checked in.</param>
        /// <exception cref="ArgumentException"><paramref name="properties"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> contains neither a Document, Locator, nor Unique ID.</exception>
        public void CheckInLocator(CheckInLocatorProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }

            // A Document or Locator wins over a UniqueID; when both are set, the unique ID is
            // ignored.
            long locID;
            // TryGetLocatorID prefers Document over Locator, so a Document always decides which
            // locator is checked in.
            if (properties.TryGetLocatorID(out locID))
            {
                Application.CoreContext.PhysicalRecordsServiceAccess.CheckInPhysicalRecord(locID);
            }
            else if (properties.UniqueID != null)
            {
                Application.CoreContext.PhysicalRecordsServiceAccess.CheckInPhysicalRecordByUniqueID(properties.UniqueID);
            }
            else
            {
                // The message names CheckOutProperties although this is check-in; callers matching
                // on the text should expect that wording.
                throw ArgumentExceptions.Custom("properties", "CheckOutProperties must contain either a valid Document, Locator, or Unique ID");
            }
        }

        /// <summary>
        /// Checks out the locator associated with the given properties. If the associated document is currently digitally checked in, 
        /// it will also be checked out physically to the current user.
        /// </summary>
        /// <param name="properties">The properties for the locator being checked out.</param>
        /// <returns>The <see cref="LocatorCheckOut" /> representing the now checked out locator.</returns>
        /// <exception cref="ArgumentException"><paramref name="properties"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> contains none of a Document, Locator, Unique ID, or Physical Record Request.</exception>
        public LocatorCheckOut CheckOutLocator(CheckOutLocatorProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }

            // Lookup order is Document, then Locator, then UniqueID, then Request; the first one
            // present decides which service call is made and the rest are ignored.
            long locID;
            if (properties.TryGetLocatorID(out locID))
            {
                return Application.CoreContext.PhysicalRecordsServiceAccess.CheckOutPhysicalRecord(properties, locID);
            }
            if (properties.UniqueID != null)
            {
                return Application.CoreContext.PhysicalRecordsServiceAccess.CheckOutPhysicalRecordByUniqueID(properties);
            }
            if (properties.Request != null)
            {
                return Application.CoreContext.PhysicalRecordsServiceAccess.CheckOutPhysicalRecordByRequest(properties);
            }
            // Reached only when no Document, Locator, UniqueID or Request is set; the factory
            // methods reject null, so this is hit only through a properties object built
            // otherwise.
            throw ArgumentExceptions.Custom("properties", "CheckOutProperties must contain a valid Document, Locator, Unique ID, or Request.");
        }

        /// <summary>
        /// Creates a new <see cref="CheckInLocatorProperties" /> object.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The <see cref="CheckInLocatorProperties" /> object.</returns>
        public CheckInLocatorProperties CreateCheckInLocatorProperties(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            return new CheckInLocatorProperties(document);
        }

        /// <summary>
        /// Creates a new <see cref="CheckInLocatorProperties" /> object.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <returns>The <see cref="CheckInLocatorProperties" /> object.</returns>
        public CheckInLocatorProperties CreateCheckInLocatorProperties(string uniqueID)
        {
            // Only null is rejected here; an empty unique ID is passed through and left to the
            // server.
            if (uniqueID == null)
            {
                throw ArgumentExceptions.ObjectNull("uniqueID");
            }
            return new CheckInLocatorProperties(uniqueID);
        }

        /// <summary>
        /// Creates a new <see cref="CheckInLocatorProperties" /> object.
        /// </summary>
        /// <param name="locator">The locator.</param>
        /// <returns>The <see cref="CheckInLocatorProperties" /> object.</returns>
        public CheckInLocatorProperties CreateCheckInLocatorProperties(Locator locator)
        {
            if (locator == null)
            {
                throw ArgumentExceptions.ObjectNull("locator");
            }
            return new CheckInLocatorProperties(locator);
        }

        /// <summary>
        /// Creates a new <see cref="CheckOutLocatorProperties" /> object.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>A <see cref="CheckOutLocatorProperties" />.</returns>
        public CheckOutLocatorProperties CreateCheckOutLocatorProperties(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            return new CheckOutLocatorProperties(document);
        }

        /// <summary>
        /// Creates a new <see cref="CheckOutLocatorProperties" /> object with the Unique ID of the 
        /// corresponding document.
        /// </summary>
        /// <param name="uniqueID">The unique ID of the corresponding document.</param>
        /// <returns>A <see cref="CheckOutLocatorProperties" />.</returns>
        public CheckOutLocatorProperties CreateCheckOutLocatorProperties(string uniqueID)
        {
            if (uniqueID == null)
            {
                throw ArgumentExceptions.ObjectNull("uniqueID");
            }
            return new CheckOutLocatorProperties(uniqueID);
        }

        /// <summary>
        /// Creates a new <see cref="CheckOutLocatorProperties" /> object with the given request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>A <see cref="CheckOutLocatorProperties" />.</returns>
        public CheckOutLocatorProperties CreateCheckOutLocatorProperties(Request request)
        {
            if (request == null)
            {
                throw ArgumentExceptions.ObjectNull("request");
            }
            return new CheckOutLocatorProperties(request);
        }

        /// <summary>
        /// Creates a new <see cref="CheckOutLocatorProperties" /> object.
        /// </summary>
        /// <param name="locator">The locator.</param>
        /// <returns>A <see cref="CheckOutLocatorProperties" />.</returns>
        public CheckOutLocatorProperties CreateCheckOutLocatorProperties(Locator locator)
        {
            if (locator == null)
            {
                throw ArgumentExceptions.ObjectNull("locator");
            }
            return new CheckOutLocatorProperties(locator);
        }

        /// <summary>
        /// Creates a new locator with the given properties.
        /// </summary>
        /// <param name="properties">The properties for the locator being created.</param>
        /// <returns>The <see cref="Document" /> corresponding to the new locator.</returns>
        /// <exception cref="ArgumentException"><paramref name="properties"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> specifies a RecordType of null or a <see cref="Repository" /> of null.</exception>
        /// <exception cref="ConfigurationException"><paramref name="properties"/> specifies a RecordType that is not associated with a Repository specified in <paramref name="properties"/>.</exception>
        public Document CreateNewLocator(NewLocatorProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }
            // DocumentType and Repository are get-only and already checked in
            // CreateNewLocatorProperties, so these checks guard only objects built by other means.
            if (properties.DocumentType == null)
            {
                throw ArgumentExceptions.ObjectNull("properties", "DocumentType");
            }
            if (properties.Repository == null)
            {
                throw ArgumentExceptions.ObjectNull("properties", "Repository");
            }

            // The service returns the new locator's ID, and it is looked up as a document ID;
            // locators are stored as documents and share their ID.
            var locID = Application.CoreContext.PhysicalRecordsServiceAccess.CreatePhysicalRecord(properties);
            // This is a second round trip after creation, so the returned Document reflects the
            // server's stored state, not the properties sent.
            return Application.Core.GetDocumentByID(locID);
        }

        /// <summary>
        /// Creates a new <see cref="NewLocatorProperties" />.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <param name="repository">The repo.</param>
        /// <returns>A <see cref="NewLocatorProperties" /> object.</returns>
        public NewLocatorProperties CreateNewLocatorProperties(DocumentType documentType, Repository repository)
        {
            if (documentType == null)
            {
                throw ArgumentExceptions.ObjectNull("documentType");
            }
            if (repository == null)
            {
                throw ArgumentExceptions.ObjectNull("repository");
            }
            return new NewLocatorProperties(documentType, repository);
        }

        /// <summary>
        /// This method Creates the request locator properties.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <param name="numberOfDays">The number of days.</param>
        /// <returns>A <see cref="RequestLocatorProperties" /> object.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(Document document, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy,
                                                                       long numberOfDays)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            // An empty reason is rejected as well as null; a whitespace-only reason passes.
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            // This overload sets NumberOfDays; the overload without numberOfDays leaves it null,
            // which is not the same as zero.
            return new RequestLocatorProperties(document, deliveryLocation, reasonForRequest, requiredBy, numberOfDays);
        }

        /// <summary>
        /// Creates the request locator properties.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <returns>A <see cref="RequestLocatorProperties" />.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(Document document, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            // NumberOfDays stays null here.
            return new RequestLocatorProperties(document, deliveryLocation, reasonForRequest, requiredBy);            
        }

        /// <summary>
        /// Creates the request locator properties.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <param name="numberOfDays">The number of days.</param>
        /// <returns>A <see cref="RequestLocatorProperties" />.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(string uniqueID, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy,
                                                                       long numberOfDays)
        {
            // Only null is checked; an empty unique ID is accepted and, being non-null, selects
            // the unique ID path in RequestLocator.
            if (uniqueID == null)
            {
                throw ArgumentExceptions.ObjectNull("uniqueID");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            return new RequestLocatorProperties(uniqueID, deliveryLocation, reasonForRequest, requiredBy, numberOfDays);
        }

        /// <summary>
        /// Creates the request locator properties.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <returns>A <see cref="RequestLocatorProperties" />.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(string uniqueID, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy)
        {
            if (uniqueID == null)
            {
                throw ArgumentExceptions.ObjectNull("uniqueID");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            return new RequestLocatorProperties(uniqueID, deliveryLocation, reasonForRequest, requiredBy);
        }

        /// <summary>
        /// Creates the request locator properties.
        /// </summary>
        /// <param name="locator">The locator.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <param name="numberOfDays">The number of days.</param>
        /// <returns>A <see cref="RequestLocatorProperties" />.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(Locator locator, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy,
                                                                       long numberOfDays)
        {
            if (locator == null)
            {
                throw ArgumentExceptions.ObjectNull("locator");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            return new RequestLocatorProperties(locator, deliveryLocation, reasonForRequest, requiredBy, numberOfDays);
        }

        /// <summary>
        /// Creates the request locator properties.
        /// </summary>
        /// <param name="locator">The locator.</param>
        /// <param name="deliveryLocation">The delivery location.</param>
        /// <param name="reasonForRequest">The reason for request.</param>
        /// <param name="requiredBy">The required by.</param>
        /// <returns>A <see cref="RequestLocatorProperties" />.</returns>
        public RequestLocatorProperties CreateRequestLocatorProperties(Locator locator, 
                                                                       DeliveryLocation deliveryLocation, 
                                                                       string reasonForRequest, 
                                                                       DateTime requiredBy)
        {
            if (locator == null)
            {
                throw ArgumentExceptions.ObjectNull("locator");
            }
            if (deliveryLocation == null)
            {
                throw ArgumentExceptions.ObjectNull("deliveryLocation");
            }
            if (string.IsNullOrEmpty(reasonForRequest))
            {
                throw ArgumentExceptions.StringNullOrEmpty("reasonForRequest", reasonForRequest);
            }

            return new RequestLocatorProperties(locator, deliveryLocation, reasonForRequest, requiredBy);
        }

        /// <summary>
        /// Creates the update locator properties.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>A <see cref="UpdateLocatorProperties" />.</returns>
        public UpdateLocatorProperties CreateUpdateLocatorProperties(Document document)
        {
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull("document");
            }
            return new UpdateLocatorProperties(document);
        }

        /// <summary>
        /// Gets an existing <see cref="LocatorCheckOut" />.
        /// </summary>
        /// <param name="locator">The locator.</param>
        /// <returns>A <see cref="LocatorCheckOut" />.</returns>
        /// <exception cref="ArgumentException"><paramref name="locator"/> is null.</exception>
        /// <exception cref="ConfigurationException"><paramref name="locator"/> is not checked out to any user.</exception>
        public LocatorCheckOut GetCheckedOutLocator(Locator locator)
        {
            if (locator == null)
            {
                throw ArgumentExceptions.ObjectNull("locator");
            }
            // Only the locator's ID is sent; the rest of the Locator object is not used.
            return Application.CoreContext.PhysicalRecordsServiceAccess.GetCheckedOutLocator(locator.ID);
        }

        /// <summary>
        /// Gets the locator for the given document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>A <see cref="Locator" />.</returns>
        /// <exception cref="ArgumentException"><paramref name="doc"/> is null.</exception>
        /// <exception cref="ConfigurationException"><paramref name="doc"/> is not a Physical Record.</exception>
        public Locator GetLocator(Document doc)
        {
            if (doc == null)
            {
                throw ArgumentExceptions.ObjectNull("doc");
            }
            // Uses the document ID as the locator ID, the same mapping TryGetLocatorID relies on.
            return GetLocator(doc.ID);
        }

        /// <summary>
        /// Gets locators with the given unique ID. Generally the given unique ID should be
        /// obtained from the Unique ID of the <see cref="Document" />. More than one locator may be retrieved, as multiple
        /// locators may exist with a given Unique ID in a case where a file's contents are reorganized
        /// into two or more physical locations. In this case each locator may contain a discrete portion of
        /// the Physical Record's contents. This method will return all locators that exist for the given unique ID.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <returns>A <see cref="LocatorList" />.</returns>
        /// <exception cref="ArgumentException"><paramref name="uniqueID"/> is null.</exception>
        public LocatorList GetLocators(string uniqueID)
        {
            if (uniqueID == null)
            {
                throw ArgumentExceptions.ObjectNull("uniqueID");
            }

            // May return several locators for one unique ID; see the summary above.
            return Application.CoreContext.PhysicalRecordsServiceAccess.GetLocators(uniqueID);
        }

        /// <summary>
        /// Requests a locator with the given properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>A <see cref="Request" />.</returns>
        /// <exception cref="ArgumentException"><paramref name="properties"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> has no DeliveryLocation.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> has no Reason String or and empty Reason String.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> contains neither a valid Document, Locator, nor Unique ID.</exception>
        public Request RequestLocator(RequestLocatorProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }
            
            // DeliveryLocation and Reason are checked again because the properties object may have
            // been built by means other than the factory methods that already check them.
            long locID;
            if (properties.TryGetLocatorID(out locID))
            {
                if (properties.DeliveryLocation == null)
                {
                    throw ArgumentExceptions.ObjectNull("properties", "DeliveryLocation");
                }
                if (string.IsNullOrEmpty(properties.Reason))
                {
                    throw ArgumentExceptions.StringNullOrEmpty("properties", "Reason", properties.Reason);
                }
                return Application.CoreContext.PhysicalRecordsServiceAccess.RequestPhysicalRecord(properties, locID);
            }
            else if (properties.UniqueID != null)
            {
                if (properties.DeliveryLocation == null)
                {
                    throw ArgumentExceptions.ObjectNull("properties", "DeliveryLocation");
                }
                if (string.IsNullOrEmpty(properties.Reason))
                {
                    throw ArgumentExceptions.StringNullOrEmpty("properties", "Reason", properties.Reason);
                }
                return Application.CoreContext.PhysicalRecordsServiceAccess.RequestPhysicalRecordByUniqueID(properties);
            }

            // Reached only when no Document, Locator or UniqueID is set; DeliveryLocation and
            // Reason are not checked before this throw.
            throw ArgumentExceptions.Custom("properties", "RequestProperties must contain either a valid Document, Locator, or Unique ID");
        }

        /// <summary>
        /// Updates a given locator with the new properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentException"><paramref name="properties"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="properties"/> contains no Document.</exception>
        ///  <exception cref="ConfigurationException"><paramref name="properties"/> Document is not a Physical Record.</exception>
        public void UpdateLocator(UpdateLocatorProperties properties)
        {
            if (properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }
            // Only the Document is required; null fields such as Repository or SubLocation values
            // are passed through to the service as they are.
            if (properties.Document == null)
            {
                throw ArgumentExceptions.ObjectNull("properties", "Document");
            }

            Application.CoreContext.PhysicalRecordsServiceAccess.UpdatePhysicalRecord(properties);
        }

        /// <summary>
        /// Called by Repository.DeliveryLocations on first read; each call goes to the server and
        /// nothing is cached here.
        /// </summary>
        internal DeliveryLocationList GetDeliveryLocationsForRepository(long repositoryID)
        {
            return Application.CoreContext.PhysicalRecordsServiceAccess.GetDeliveryLocationsForRepository(repositoryID);
        }

        internal Locator GetLocator(long locatorID)
        {
            return Application.CoreContext.PhysicalRecordsServiceAccess.GetLocator(locatorID);
        }

        /// <summary>
        /// Despite its name, the value returned is the unique ID maximum length, which
        /// UniqueIDMaxLength caches.
        /// </summary>
        private long GetMaxColumnWidths()
        {
            return Application.CoreContext.PhysicalRecordsServiceAccess.GetMaxColumnWidths();
        }

        #endregion
    }
}
