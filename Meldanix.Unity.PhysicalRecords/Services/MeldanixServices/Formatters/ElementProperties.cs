/*
 * Defines the property key strings for physical-records elements: delivery locations, locators,
 * locator check-outs, repositories and requests. Each nested class holds the keys of one element
 * kind, and the string, not the constant name, is the key.
 */
using System.Xml;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters
{
	internal static class ElementProperties
	{
		internal static class DeliveryLocation
		{
			public const string ID = "ID";
			public const string Name = "Name";
		}

		internal static class Locator
		{
			public const string ContentsDesc = "ContentsDesc";
			public const string DocID = "DocID";
			public const string LocationDesc = "LocationDesc";
			/// <summary>
			/// This key starts with a lowercase repoID, unlike the other Locator keys, and it is
			/// the same string as the repoID service parameter.
			/// </summary>
			public const string RepoID = "repoID";
			public const string Subloc1 = "Subloc1";
			public const string Subloc2 = "Subloc2";
			public const string Subloc3 = "Subloc3";
			public const string Subloc4 = "Subloc4";
			public const string UniqueID = "UniqueID";
		}

		internal static class LocatorCheckOut
		{
			public const string CheckOutDate = "CheckOutDate";
			public const string CheckOutUser = "CheckOutUser";
			public const string DeliveryLocation = "DeliveryLocation";
			public const string DocID = "DocID";
			public const string PosessionUser = "PosessionUser";
			public const string Reason = "Reason";
			public const string ReturnDate = "ReturnDate";
			public const string Status = "Status";
			public const string UniqueID = "UniqueID";
		}

		internal static class Repository
		{
			public const string ContentsDescription = "ContentsDescription";
			public const string CustodyType = "CustodyType";
			/// <summary>
			/// The constant is named DeliveryLocationIDs, but its key is DeliveryLocations.
			/// </summary>
			public const string DeliveryLocationIDs = "DeliveryLocations";
			public const string Description = "Description";
			public const string ID = "ID";
			public const string LocationDescName = "LocationDescName";
			public const string MaxCheckOutDays = "MaxCheckOutDays";
			public const string MaxIsDefault = "MaxIsDefault";
			public const string Name = "Name";
			public const string Rules = "Rules";
			/// <summary>
			/// Repository has its own four SubLocationName keys, which are different strings from
			/// the Locator keys Subloc1 to Subloc4.
			/// </summary>
			public const string SubLocation1Name = "SubLocation1Name";
			public const string SubLocation2Name = "SubLocation2Name";
			public const string SubLocation3Name = "SubLocation3Name";
			public const string SubLocation4Name = "SubLocation4Name";
			public const string SubLocationMaxLength = "SubLocationMaxLength";
			public const string TransferOfCustody = "TransferOfCustody";
			/// <summary>
			/// Repository spells this key UniqueId, while Locator and LocatorCheckOut use UniqueID.
			/// </summary>
			public const string UniqueId = "UniqueId";
		}

		internal static class Request
		{
			public const string ID = "ID";
			public const string Status = "Status";
		}
	}
}
