/*
 * Declares the physical-records service contract for creating, reading, updating, requesting,
 * checking out and checking in locators, and for reading repositories and delivery locations,
 * along with the method paths and parameter keys for those calls. Several operations come in
 * pairs: one form takes a numeric locator ID, and the other works by unique ID or by request
 * without that numeric argument. Lookups by ID or name take two collections at once.
 */
using System.Collections.Generic;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.PhysicalRecords.Services
{
	internal interface IPhysicalRecordsServiceAccess
	{
		void CheckInPhysicalRecord(long locatorID);

		/// <summary>
		/// Unlike CheckInPhysicalRecord, this names the record by a unique ID string instead of a
		/// numeric locator ID.
		/// </summary>
		void CheckInPhysicalRecordByUniqueID(string uniqueID);

		LocatorCheckOut CheckOutPhysicalRecord(CheckOutLocatorProperties properties, long locatorID);

		/// <summary>
		/// The ByRequest and ByUniqueID check-outs take no locator ID argument, only the properties
		/// object.
		/// </summary>
		LocatorCheckOut CheckOutPhysicalRecordByRequest(CheckOutLocatorProperties properties);

		LocatorCheckOut CheckOutPhysicalRecordByUniqueID(CheckOutLocatorProperties properties);

		/// <summary>
		/// Returns a long rather than a Locator.
		/// </summary>
		long CreatePhysicalRecord(NewLocatorProperties properties);

		LocatorCheckOut GetCheckedOutLocator(long locatorID);

		DeliveryLocationList GetDeliveryLocations();

		/// <summary>
		/// Takes an ID collection and a name collection in one call; GetRepositorysByIdsOrNames has
		/// the same shape.
		/// </summary>
		DeliveryLocationList GetDeliveryLocationsByIdsOrNames(ICollection<long> ids, ICollection<string> names);

		DeliveryLocationList GetDeliveryLocationsForRepository(long repositoryID);

		Locator GetLocator(long locatorID);

		/// <summary>
		/// A unique ID lookup returns a LocatorList, not the single Locator that GetLocator
		/// returns.
		/// </summary>
		LocatorList GetLocators(string uniqueID);

		long GetMaxColumnWidths();

		RepositoryList GetRepositorysByIdsOrNames(ICollection<long> ids, ICollection<string> names);

		RepositoryList GetRepositories();

		/// <summary>
		/// Both request calls return a Request, whose keys in ElementProperties.Request are ID and
		/// Status.
		/// </summary>
		Request RequestPhysicalRecord(RequestLocatorProperties properties, long locatorID);

		Request RequestPhysicalRecordByUniqueID(RequestLocatorProperties properties);

		void UpdatePhysicalRecord(UpdateLocatorProperties properties);
	}
}

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class PhysicalRecords
		{
			public const string CheckInPhysicalRecord = "PhysicalRecords\\CheckInPhysicalRecord";
			public const string CheckInPhysicalRecordByUniqueID = "PhysicalRecords\\CheckInPhysicalRecordByUniqueID";
			public const string CheckOutPhysicalRecord = "PhysicalRecords\\CheckOutPhysicalRecord";
			public const string CheckOutPhysicalRecordByRequest = "PhysicalRecords\\CheckOutPhysicalRecordByRequest";
			public const string CheckOutPhysicalRecordByUniqueID = "PhysicalRecords\\CheckOutPhysicalRecordByUniqueID";
			public const string CreatePhysicalRecord = "PhysicalRecords\\CreatePhysicalRecord";
			public const string GetCheckedOutLocator = "PhysicalRecords\\GetCheckedOutLocator";
			public const string GetDeliveryLocations = "PhysicalRecords\\GetDeliveryLocations";
			public const string GetDeliveryLocationsByIdsOrNames = "PhysicalRecords\\GetDeliveryLocationsByIdsOrNames";
			/// <summary>
			/// The path ends in GetDeliveryLocationsForRepo, shorter than the interface member
			/// GetDeliveryLocationsForRepository.
			/// </summary>
			public const string GetDeliveryLocationsForRepo = "PhysicalRecords\\GetDeliveryLocationsForRepo";
			public const string GetLocator = "PhysicalRecords\\GetLocator";
			public const string GetLocators = "PhysicalRecords\\GetLocators";
			public const string GetMaxColumnWidths = "PhysicalRecords\\GetMaxColumnWidths";
			public const string GetRepositorysByIdsOrNames = "PhysicalRecords\\GetRepositorysByIdsOrNames";
			public const string GetRepositories = "PhysicalRecords\\GetRepositories";
			public const string RequestPhysicalRecord = "PhysicalRecords\\RequestPhysicalRecord";
			public const string RequestPhysicalRecordByUniqueID = "PhysicalRecords\\RequestPhysicalRecordByUniqueID";
			public const string UpdatePhysicalRecord = "PhysicalRecords\\UpdatePhysicalRecord";
		}
	}
	internal static class ServiceParameters
	{
		internal static class PhysicalRecords
		{
			/// <summary>
			/// Parameter keys are camelCase strings; repoID here is the same string as
			/// ElementProperties.Locator.RepoID.
			/// </summary>
			public const string checkOut = "checkOut";
			public const string contentsDesc = "contentsDesc";
			public const string createdDocID = "createdDocID";
			public const string deliveryInst = "deliveryInst";
			public const string deliveryLocationID = "deliveryLocationID";
			public const string deliveryLocationName = "deliveryLocationName";
			public const string docID = "docID";
			public const string docTypeID = "docTypeID";
			public const string id = "id";
			public const string isCopyRequest = "isCopyRequest";
			public const string isUrgent = "isUrgent";
			public const string item = "item";
			public const string list = "list";
			public const string locationDesc = "locationDesc";
			public const string locator = "locator";
			public const string locatorCheckOut = "locatorCheckOut";
			public const string locatorID = "locatorID";
			public const string name = "name";
			public const string numOfDays = "numOfDays";
			public const string reason = "reason";
			public const string repoID = "repoID";
			public const string repositoryNum = "repositoryNum";
			public const string request = "request";
			public const string requestID = "requestID";
			public const string requiredByDate = "requiredByDate";
			public const string subLocation1 = "subLocation1";
			public const string subLocation2 = "subLocation2";
			public const string subLocation3 = "subLocation3";
			public const string subLocation4 = "subLocation4";
			public const string uniqueID = "uniqueID";
		}
	}
}
