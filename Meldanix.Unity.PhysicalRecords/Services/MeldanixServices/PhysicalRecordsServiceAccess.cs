/*
 * Carries out physical-record (locator) operations as calls to the service. Each method builds a
 * request named "PhysicalRecords\…", adds its required parameters and only those optional ones
 * that are set, runs it through the shared ServiceClient and turns the response into a result.
 * Single objects are read from a named response element and handed to a new deserializer bound to
 * Application. Lists come from the "list" entry or from the base class GetList and GetPartialList
 * helpers, and new IDs are converted from a named response value. No state is kept between calls.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices
{
    internal class PhysicalRecordsServiceAccess : ServiceAccessBase, IPhysicalRecordsServiceAccess
    {
        internal PhysicalRecordsServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        /// <summary>
        /// Checks a locator back in by its ID, which the service expects under the name "docID";
        /// the response is not read.
        /// </summary>
        void IPhysicalRecordsServiceAccess.CheckInPhysicalRecord(long locatorID)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CheckInPhysicalRecord");

            request.AddParameter("docID", locatorID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Does the same check-in, but identifies the record by its unique ID string, which is
        /// passed as given with no null or empty check.
        /// </summary>
        void IPhysicalRecordsServiceAccess.CheckInPhysicalRecordByUniqueID(string uniqueID)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CheckInPhysicalRecordByUniqueID");

            request.AddParameter("uniqueID", uniqueID);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Checks out the locator sent as "docID" and returns the check-out record that the service
        /// sends back under "checkOut". Delivery location, reason and number of days are added only
        /// when set. The ByRequest and ByUniqueID variants differ only in how the record is
        /// identified.
        /// </summary>
        LocatorCheckOut IPhysicalRecordsServiceAccess.CheckOutPhysicalRecord(CheckOutLocatorProperties properties, long locatorID)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CheckOutPhysicalRecord");

            request.AddParameter("docID", locatorID);

            if (properties.DeliveryLocation != null)
            {
                request.AddParameter("deliveryLocationID", properties.DeliveryLocation.ID);
            }

            // An empty reason is treated like null and left out. This differs from the strings
            // passed through AddIfNotNull, where only null is left out.
            if (!string.IsNullOrEmpty(properties.Reason))
            {
                request.AddParameter("reason", properties.Reason);
            }

            // NumberOfDays is nullable here; when it is null, the numOfDays parameter is not sent
            // at all.
            if (properties.NumberOfDays != null)
            {
                request.AddParameter("numOfDays", properties.NumberOfDays);
            }

            var response = ServiceClient.Execute(request);
            // The cast yields null if the "checkOut" entry is not an Element, and that null is
            // what the deserializer then receives.
            var checkedOutElement = response.Parameters.AccessElement("checkOut") as Element;
            return new LocatorCheckOutDeserializer(Application).Deserialize(checkedOutElement);
        }

        /// <summary>
        /// Identifies the record by an existing request; properties.Request is read without a null
        /// check, so the caller must set it.
        /// </summary>
        LocatorCheckOut IPhysicalRecordsServiceAccess.CheckOutPhysicalRecordByRequest(CheckOutLocatorProperties properties)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CheckOutPhysicalRecordByRequest");

            request.AddParameter("requestID", properties.Request.ID);

            if (properties.DeliveryLocation != null)
            {
                request.AddParameter("deliveryLocationID", properties.DeliveryLocation.ID);
            }

            if (!string.IsNullOrEmpty(properties.Reason))
            {
                request.AddParameter("reason", properties.Reason);
            }

            if (properties.NumberOfDays != null)
            {
                request.AddParameter("numOfDays", properties.NumberOfDays);
            }

            var response = ServiceClient.Execute(request);
            var checkedOutElement = response.Parameters.AccessElement("checkOut") as Element;
            return new LocatorCheckOutDeserializer(Application).Deserialize(checkedOutElement);
        }

        /// <summary>
        /// UniqueID is always added, even when it is null or empty; the optional parameters follow
        /// the same rules as in CheckOutPhysicalRecord.
        /// </summary>
        LocatorCheckOut IPhysicalRecordsServiceAccess.CheckOutPhysicalRecordByUniqueID(CheckOutLocatorProperties properties)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CheckOutPhysicalRecordByUniqueID");

            request.AddParameter("uniqueID", properties.UniqueID);

            if (properties.DeliveryLocation != null)
            {
                request.AddParameter("deliveryLocationID", properties.DeliveryLocation.ID);
            }

            if (!string.IsNullOrEmpty(properties.Reason))
            {
                request.AddParameter("reason", properties.Reason);
            }

            if (properties.NumberOfDays != null)
            {
                request.AddParameter("numOfDays", properties.NumberOfDays);
            }

            var response = ServiceClient.Execute(request);
            var checkedOutElement = response.Parameters.AccessElement("checkOut") as Element;
            return new LocatorCheckOutDeserializer(Application).Deserialize(checkedOutElement);
        }

        /// <summary>
        /// Creates a locator and returns its new ID. DocumentType and Repository are required and
        /// are read without null checks; the repository ID is sent under the name "repositoryNum".
        /// </summary>
        long IPhysicalRecordsServiceAccess.CreatePhysicalRecord(NewLocatorProperties properties)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\CreatePhysicalRecord");

            request.AddParameter("docTypeID", properties.DocumentType.ID);
            request.AddParameter("repositoryNum", properties.Repository.ID);

            //Optional 
            AddIfNotNull(properties.UniqueID, "uniqueID", request);
            AddIfNotNull(properties.ContentsDescription, "contentsDesc", request);
            AddIfNotNull(properties.LocationDescription, "locationDesc", request);
            // Each sub-location level is sent on its own, so setting only SubLocation3 sends just
            // subLocation3 and no other level.
            AddIfNotNull(properties.SubLocation1, "subLocation1", request);
            AddIfNotNull(properties.SubLocation2, "subLocation2", request);
            AddIfNotNull(properties.SubLocation3, "subLocation3", request);
            AddIfNotNull(properties.SubLocation4, "subLocation4", request);

            var result = ServiceClient.Execute(request);

            // The "createdDocID" value is converted with Convert.ToInt64, so a numeric string such
            // as "1024" becomes 1024.
            return System.Convert.ToInt64(result["createdDocID"]);
        }

        /// <summary>
        /// Reads the current check-out of a locator. The response tag here is "locatorCheckOut",
        /// not the "checkOut" used by the check-out calls, though both go through
        /// LocatorCheckOutDeserializer.
        /// </summary>
        LocatorCheckOut IPhysicalRecordsServiceAccess.GetCheckedOutLocator(long locatorID)
        {
            const string checkoutLocatorCommand = @"PhysicalRecords\GetCheckedOutLocator";

            var request = ServiceClient.CreateRequest(checkoutLocatorCommand);
            request.AddParameter("locatorID", locatorID);

            var response = ServiceClient.Execute(request);

            const string checkoutTag = "locatorCheckOut";

            var resultElement = response.Parameters.AccessElement(checkoutTag) as Element;

            return new LocatorCheckOutDeserializer(Application).Deserialize(resultElement);
        }

        /// <summary>
        /// Lists delivery locations through the base GetList helper, using a
        /// DeliveryLocationDeserializer.
        /// </summary>
        DeliveryLocationList IPhysicalRecordsServiceAccess.GetDeliveryLocations()
        {
            return GetList<DeliveryLocation, DeliveryLocationList>(@"PhysicalRecords\GetDeliveryLocations",
                                                                new DeliveryLocationDeserializer(Application), false);
        }

        /// <summary>
        /// Passes the ID and name collections, along with the command, to the base GetPartialList
        /// helper, which returns a DeliveryLocationList.
        /// </summary>
        DeliveryLocationList IPhysicalRecordsServiceAccess.GetDeliveryLocationsByIdsOrNames(ICollection<long> ids, ICollection<string> names)
        {
            return GetPartialList<DeliveryLocation, DeliveryLocationList>(@"PhysicalRecords\GetDeliveryLocationsByIdsOrNames", ids, names,
                new DeliveryLocationDeserializer(Application));
        }

        /// <summary>
        /// Builds its request directly rather than through GetList because it needs the "repoID"
        /// parameter; the result is read from the "list" entry and handed to DeserializeList.
        /// </summary>
        DeliveryLocationList IPhysicalRecordsServiceAccess.GetDeliveryLocationsForRepository(long repositoryID)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\GetDeliveryLocationsForRepo");
            request.AddParameter("repoID", repositoryID);
            var response = ServiceClient.Execute(request);

            var elements = response.Parameters.AccessList("list") as ElementList;
            return new DeliveryLocationDeserializer(Application).DeserializeList(elements);
        }

        /// <summary>
        /// Fetches one locator by ID and reads it from the "locator" response element.
        /// </summary>
        Locator IPhysicalRecordsServiceAccess.GetLocator(long locatorID)
        {
            const string docCommand = @"PhysicalRecords\GetLocator";

            var request = ServiceClient.CreateRequest(docCommand);
            request.AddParameter("locatorID", locatorID);

            var response = ServiceClient.Execute(request);

            const string docTag = "locator";

            var resultElement = response.Parameters.AccessElement(docTag) as Element;

            return new LocatorDeserializer(Application).Deserialize(resultElement);
        }

        /// <summary>
        /// Returns a list rather than a single locator: the "list" entry is passed to
        /// LocatorDeserializer.DeserializeList.
        /// </summary>
        LocatorList IPhysicalRecordsServiceAccess.GetLocators(string uniqueID)
        {
            const string docCommand = @"PhysicalRecords\GetLocators";

            var request = ServiceClient.CreateRequest(docCommand);
            request.AddParameter("uniqueID", uniqueID);

            var response = ServiceClient.Execute(request);

            const string listTag = "list";

            var resultElements = response.Parameters.AccessList(listTag) as ElementList;
            return new LocatorDeserializer(Application).DeserializeList(resultElements);
        }

        /// <summary>
        /// Sends no parameters and returns a single number, taken from the response's "uniqueID"
        /// entry and converted to long.
        /// </summary>
        long IPhysicalRecordsServiceAccess.GetMaxColumnWidths()
        {
            const string maxWidthCommand = @"PhysicalRecords\GetMaxColumnWidths";

            var request = ServiceClient.CreateRequest(maxWidthCommand);

            var response = ServiceClient.Execute(request);

            const string uniqueIDTag = "uniqueID";

            return System.Convert.ToInt64(response[uniqueIDTag]);
        }

        /// <summary>
        /// Does the same partial lookup as GetDeliveryLocationsByIdsOrNames, but for repositories;
        /// the command name keeps the spelling "Repositorys".
        /// </summary>
        RepositoryList IPhysicalRecordsServiceAccess.GetRepositorysByIdsOrNames(ICollection<long> ids, ICollection<string> names)
        {
            return GetPartialList<Repository, RepositoryList>(@"PhysicalRecords\GetRepositorysByIdsOrNames", ids, names,
                new RepositoryDeserializer(Application));
        }

        /// <summary>
        /// Lists repositories through GetList, using a RepositoryDeserializer.
        /// </summary>
        RepositoryList IPhysicalRecordsServiceAccess.GetRepositories()
        {
            return GetList<Repository, RepositoryList>(@"PhysicalRecords\GetRepositories",
                                                                  new RepositoryDeserializer(Application),
                                                                  false);
        }

        /// <summary>
        /// Requests a locator for delivery and returns the request record read from the "request"
        /// element. DeliveryLocation is required and is read without a null check. Reason and
        /// RequiredBy are always sent, even when null or empty.
        /// </summary>
        Request IPhysicalRecordsServiceAccess.RequestPhysicalRecord(RequestLocatorProperties properties, long locatorID)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\RequestPhysicalRecord");

            request.AddParameter("docID", locatorID);
            request.AddParameter("deliveryLocationID", properties.DeliveryLocation.ID);
            request.AddParameter("reason", properties.Reason);
            request.AddParameter("requiredByDate", properties.RequiredBy);

            if (properties.NumberOfDays != null)
            {
                request.AddParameter("numOfDays", properties.NumberOfDays);
            }
            // IsUrgent is nullable, so an explicit false is still sent and only null leaves the
            // parameter out.
            if (properties.IsUrgent != null)
            {
                request.AddParameter("isUrgent", properties.IsUrgent);
            }
            if (!string.IsNullOrEmpty(properties.DeliveryInstructions))
            {
                request.AddParameter("deliveryInst",
                                     properties.DeliveryInstructions);
            }
            if (properties.Type != null)
            {
                // The request type is reduced to a flag: Copy sends true, any other non-null type
                // sends false, and a null Type sends nothing.
                request.AddParameter("isCopyRequest", properties.Type == RequestType.Copy);
            }

            var result = ServiceClient.Execute(request);

            const string requestTag = "request";

            var resultElement = result.Parameters.AccessElement(requestTag) as Element;

            return new RequestDeserializer(Application).Deserialize(resultElement);
        }

        /// <summary>
        /// Works the same as RequestPhysicalRecord, except that the record is named by
        /// properties.UniqueID instead of a locator ID.
        /// </summary>
        Request IPhysicalRecordsServiceAccess.RequestPhysicalRecordByUniqueID(RequestLocatorProperties properties)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\RequestPhysicalRecordByUniqueID");

            request.AddParameter("uniqueID", properties.UniqueID);
            request.AddParameter("deliveryLocationID", properties.DeliveryLocation.ID);
            request.AddParameter("reason", properties.Reason);
            request.AddParameter("requiredByDate", properties.RequiredBy);

            if (properties.NumberOfDays != null)
            {
                request.AddParameter("numOfDays", properties.NumberOfDays);
            }
            if (properties.IsUrgent != null)
            {
                request.AddParameter("isUrgent", properties.IsUrgent);
            }
            if (!string.IsNullOrEmpty(properties.DeliveryInstructions))
            {
                request.AddParameter("deliveryInst",
                                     properties.DeliveryInstructions);
            }
            if (properties.Type != null)
            {
                request.AddParameter("isCopyRequest", properties.Type == RequestType.Copy);
            }

            var result = ServiceClient.Execute(request);

            const string requestTag = "request";

            var resultElement = result.Parameters.AccessElement(requestTag) as Element;

            return new RequestDeserializer(Application).Deserialize(resultElement);
        }

        /// <summary>
        /// Updates the existing locator named by properties.Document, which must be set. Repository
        /// and each text field are sent only when non-null, so an empty string goes out as a value
        /// while null leaves that field out of the request.
        /// </summary>
        void IPhysicalRecordsServiceAccess.UpdatePhysicalRecord(UpdateLocatorProperties properties)
        {
            var request = ServiceClient.CreateRequest(@"PhysicalRecords\UpdatePhysicalRecord");

            request.AddParameter("docID", properties.Document.ID);

            if (properties.Repository != null)
            {
                request.AddParameter("repositoryNum", properties.Repository.ID);
            }

            AddIfNotNull(properties.UniqueID, "uniqueID", request);
            AddIfNotNull(properties.ContentsDescription, "contentsDesc", request);
            AddIfNotNull(properties.LocationDescription, "locationDesc", request);
            AddIfNotNull(properties.SubLocation1, "subLocation1", request);
            AddIfNotNull(properties.SubLocation2, "subLocation2", request);
            AddIfNotNull(properties.SubLocation3, "subLocation3", request);
            AddIfNotNull(properties.SubLocation4, "subLocation4", request);        

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Adds the parameter only when the value is not null. Unlike the reason checks above, an
        /// empty string is still sent.
        /// </summary>
        private static void AddIfNotNull(string propertyValue, string propertyName, Meldanix.Types.Request request)
        {
            if (propertyValue != null)
            {
                request.AddParameter(propertyName, propertyValue);
            }
        }
    }
}
