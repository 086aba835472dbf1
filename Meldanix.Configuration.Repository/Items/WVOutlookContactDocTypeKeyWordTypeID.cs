/*
 * Defines a fixed catalog of 169 repository item identifiers that all share the
 * RepositoryItemType.WVOutlookContactDocTypeKeyWordType item type and differ only in a negative
 * long number. Each public static readonly field is built once from that pair, so other code can
 * refer to an entry by field name rather than by a bare number. The numbers run from -1 to -169
 * with no gaps and no repeats, one per field, in the same order as the fields. The fields
 * themselves are listed alphabetically without regard to case. The class has no methods and no
 * mutable state; the only ordering at work is the runtime's static field initialization, which
 * runs these initializers top to bottom.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items
{
  /// <summary>
  /// As a static class it cannot be instantiated and holds only these fields. It has no static
  /// constructor, so the runtime may run the initializers at any point before the first field is
  /// read. All 169 run together as one type initializer, so reading any single field builds every
  /// ItemID in the class. Being readonly, none of the fields can be pointed at a different ItemID
  /// once initialization is done.
  /// </summary>
  public static class WVOutlookContactDocTypeKeyWordTypeID
  {
    /// <summary>
    /// Numbering starts here at -1 and drops by one on each following line, so every field's number
    /// is minus its position in the list. Account is first and gets -1; Actions is second and gets
    /// -2. The item type argument is the same on every line, so within this class only the number
    /// tells the fields apart.
    /// </summary>
    public static readonly ItemID Account = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -1L);
    public static readonly ItemID Actions = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -2L);
    public static readonly ItemID Anniversary = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -3L);
    public static readonly ItemID Application = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -4L);
    public static readonly ItemID AssistantName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -5L);
    public static readonly ItemID AssistantTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -6L);
    public static readonly ItemID Attachments = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -7L);
    public static readonly ItemID AutoResolvedWinner = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -8L);
    public static readonly ItemID BillingInformation = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -9L);
    public static readonly ItemID Birthday = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -10L);
    public static readonly ItemID Body = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -11L);
    /// <summary>
    /// Business2TelephoneNumber gets -12 and sorts ahead of BusinessAddress at -13 because the
    /// digit 2 compares lower than any letter. The numbering follows that spelling order, not any
    /// grouping by meaning.
    /// </summary>
    public static readonly ItemID Business2TelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -12L);
    /// <summary>
    /// The seven BusinessAddress fields take the consecutive numbers -13 through -19: the bare name
    /// first, then City, Country, PostalCode, PostOfficeBox, State and Street. PostalCode comes
    /// before PostOfficeBox because, with case ignored, "posta" sorts before "posto".
    /// </summary>
    public static readonly ItemID BusinessAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -13L);
    public static readonly ItemID BusinessAddressCity = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -14L);
    public static readonly ItemID BusinessAddressCountry = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -15L);
    public static readonly ItemID BusinessAddressPostalCode = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -16L);
    public static readonly ItemID BusinessAddressPostOfficeBox = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -17L);
    public static readonly ItemID BusinessAddressState = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -18L);
    public static readonly ItemID BusinessAddressStreet = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -19L);
    public static readonly ItemID BusinessCardLayoutXml = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -20L);
    public static readonly ItemID BusinessCardType = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -21L);
    public static readonly ItemID BusinessFaxNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -22L);
    public static readonly ItemID BusinessHomePage = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -23L);
    public static readonly ItemID BusinessTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -24L);
    public static readonly ItemID CallbackTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -25L);
    public static readonly ItemID CarTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -26L);
    public static readonly ItemID Categories = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -27L);
    public static readonly ItemID Children = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -28L);
    public static readonly ItemID Class = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -29L);
    public static readonly ItemID Companies = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -30L);
    /// <summary>
    /// CompanyAndFullName through CompanyName fill -31 to -35. CompanyMainTelephoneNumber sits at
    /// -34, between the CompanyLastFirst entries and CompanyName, purely because of how it is
    /// spelled.
    /// </summary>
    public static readonly ItemID CompanyAndFullName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -31L);
    public static readonly ItemID CompanyLastFirstNoSpace = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -32L);
    public static readonly ItemID CompanyLastFirstSpaceOnly = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -33L);
    public static readonly ItemID CompanyMainTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -34L);
    public static readonly ItemID CompanyName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -35L);
    public static readonly ItemID ComputerNetworkName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -36L);
    public static readonly ItemID Conflicts = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -37L);
    public static readonly ItemID ConversationIndex = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -38L);
    public static readonly ItemID ConversationTopic = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -39L);
    public static readonly ItemID CreationTime = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -40L);
    public static readonly ItemID CustomerID = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -41L);
    public static readonly ItemID Department = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -42L);
    public static readonly ItemID DownloadState = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -43L);
    /// <summary>
    /// The Email fields come in three sets of four (Address, AddressType, DisplayName, EntryID):
    /// -44 to -47 for Email1, -48 to -51 for Email2 and -52 to -55 for Email3. Each set starts four
    /// below the one before, so set n starts at -44 minus 4 times (n - 1); for Email3 that is -44 -
    /// 8 = -52.
    /// </summary>
    public static readonly ItemID Email1Address = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -44L);
    public static readonly ItemID Email1AddressType = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -45L);
    public static readonly ItemID Email1DisplayName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -46L);
    public static readonly ItemID Email1EntryID = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -47L);
    public static readonly ItemID Email2Address = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -48L);
    public static readonly ItemID Email2AddressType = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -49L);
    public static readonly ItemID Email2DisplayName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -50L);
    public static readonly ItemID Email2EntryID = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -51L);
    public static readonly ItemID Email3Address = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -52L);
    public static readonly ItemID Email3AddressType = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -53L);
    public static readonly ItemID Email3DisplayName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -54L);
    public static readonly ItemID Email3EntryID = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -55L);
    /// <summary>
    /// EntryID at -56 follows the Email3 set directly, because with case ignored "em" sorts before
    /// "en".
    /// </summary>
    public static readonly ItemID EntryID = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -56L);
    public static readonly ItemID FileAs = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -57L);
    public static readonly ItemID FirstName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -58L);
    public static readonly ItemID FormDescription = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -59L);
    /// <summary>
    /// FTPSite at -60 comes after FormDescription at -59, which shows that the order ignores case.
    /// By raw character codes the capital T would sort before the lowercase o, and the two numbers
    /// would be swapped.
    /// </summary>
    public static readonly ItemID FTPSite = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -60L);
    public static readonly ItemID FullName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -61L);
    public static readonly ItemID FullNameAndCompany = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -62L);
    public static readonly ItemID Gender = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -63L);
    public static readonly ItemID GetInspector = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -64L);
    public static readonly ItemID GovernmentIDNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -65L);
    public static readonly ItemID HasPicture = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -66L);
    public static readonly ItemID Hobby = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -67L);
    /// <summary>
    /// Home2TelephoneNumber at -68 sits ahead of the HomeAddress block for the same
    /// digit-before-letter reason as Business2TelephoneNumber. The HomeAddress fields then fill -69
    /// through -75 in the same seven-part pattern as the business block, 56 numbers further down:
    /// -13 - 56 = -69.
    /// </summary>
    public static readonly ItemID Home2TelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -68L);
    public static readonly ItemID HomeAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -69L);
    public static readonly ItemID HomeAddressCity = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -70L);
    public static readonly ItemID HomeAddressCountry = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -71L);
    public static readonly ItemID HomeAddressPostalCode = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -72L);
    public static readonly ItemID HomeAddressPostOfficeBox = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -73L);
    public static readonly ItemID HomeAddressState = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -74L);
    public static readonly ItemID HomeAddressStreet = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -75L);
    public static readonly ItemID HomeFaxNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -76L);
    public static readonly ItemID HomeTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -77L);
    public static readonly ItemID IMAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -78L);
    public static readonly ItemID Importance = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -79L);
    public static readonly ItemID Initials = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -80L);
    public static readonly ItemID InternetFreeBusyAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -81L);
    /// <summary>
    /// IsConflict at -82 and ISDNNumber at -83 are ordered by "isc" before "isd" once case is
    /// dropped. This is another place where the listing depends on case-insensitive comparison.
    /// </summary>
    public static readonly ItemID IsConflict = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -82L);
    public static readonly ItemID ISDNNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -83L);
    public static readonly ItemID IsMarkedAsTask = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -84L);
    public static readonly ItemID ItemProperties = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -85L);
    public static readonly ItemID JobTitle = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -86L);
    public static readonly ItemID Journal = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -87L);
    public static readonly ItemID Language = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -88L);
    /// <summary>
    /// Numbers -89 through -97 cover the nine fields whose names start with Last, including
    /// LastModificationTime at -95. Because the numbering follows spelling only, a range of numbers
    /// picks up every Last-prefixed name, whatever each one refers to.
    /// </summary>
    public static readonly ItemID LastFirstAndSuffix = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -89L);
    public static readonly ItemID LastFirstNoSpace = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -90L);
    public static readonly ItemID LastFirstNoSpaceAndSuffix = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -91L);
    public static readonly ItemID LastFirstNoSpaceCompany = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -92L);
    public static readonly ItemID LastFirstSpaceOnly = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -93L);
    public static readonly ItemID LastFirstSpaceOnlyCompany = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -94L);
    public static readonly ItemID LastModificationTime = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -95L);
    public static readonly ItemID LastName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -96L);
    public static readonly ItemID LastNameAndFirstName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -97L);
    public static readonly ItemID Links = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -98L);
    /// <summary>
    /// MailingAddress and its six parts take -99 through -105, in the same order as the business
    /// and home blocks. In all four address blocks, each part sits at a fixed offset from its
    /// block's first entry; Street is six below it, for example -99 - 6 = -105.
    /// </summary>
    public static readonly ItemID MailingAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -99L);
    public static readonly ItemID MailingAddressCity = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -100L);
    public static readonly ItemID MailingAddressCountry = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -101L);
    public static readonly ItemID MailingAddressPostalCode = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -102L);
    public static readonly ItemID MailingAddressPostOfficeBox = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -103L);
    public static readonly ItemID MailingAddressState = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -104L);
    public static readonly ItemID MailingAddressStreet = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -105L);
    public static readonly ItemID ManagerName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -106L);
    /// <summary>
    /// MAPIOBJECT at -107 follows ManagerName at -106 because "man" sorts before "map". Its
    /// all-capitals spelling has no effect on where it falls.
    /// </summary>
    public static readonly ItemID MAPIOBJECT = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -107L);
    public static readonly ItemID MarkForDownload = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -108L);
    public static readonly ItemID MessageClass = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -109L);
    public static readonly ItemID MiddleName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -110L);
    public static readonly ItemID Mileage = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -111L);
    public static readonly ItemID MobileTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -112L);
    public static readonly ItemID NetMeetingAlias = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -113L);
    public static readonly ItemID NetMeetingServer = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -114L);
    public static readonly ItemID NickName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -115L);
    public static readonly ItemID NoAging = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -116L);
    public static readonly ItemID OfficeLocation = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -117L);
    public static readonly ItemID OrganizationalIDNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -118L);
    /// <summary>
    /// The OtherAddress fields fill -119 through -125, the fourth and last seven-field address
    /// block. Together the four address blocks use 28 of the 169 numbers.
    /// </summary>
    public static readonly ItemID OtherAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -119L);
    public static readonly ItemID OtherAddressCity = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -120L);
    public static readonly ItemID OtherAddressCountry = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -121L);
    public static readonly ItemID OtherAddressPostalCode = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -122L);
    public static readonly ItemID OtherAddressPostOfficeBox = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -123L);
    public static readonly ItemID OtherAddressState = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -124L);
    public static readonly ItemID OtherAddressStreet = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -125L);
    public static readonly ItemID OtherFaxNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -126L);
    public static readonly ItemID OtherTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -127L);
    public static readonly ItemID OutlookInternalVersion = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -128L);
    public static readonly ItemID OutlookVersion = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -129L);
    public static readonly ItemID PagerNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -130L);
    public static readonly ItemID Parent = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -131L);
    public static readonly ItemID PersonalHomePage = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -132L);
    public static readonly ItemID PrimaryTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -133L);
    public static readonly ItemID Profession = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -134L);
    public static readonly ItemID PropertyAccessor = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -135L);
    public static readonly ItemID RadioTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -136L);
    public static readonly ItemID ReferredBy = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -137L);
    public static readonly ItemID ReminderOverrideDefault = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -138L);
    public static readonly ItemID ReminderPlaySound = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -139L);
    public static readonly ItemID ReminderSet = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -140L);
    public static readonly ItemID ReminderSoundFile = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -141L);
    public static readonly ItemID ReminderTime = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -142L);
    public static readonly ItemID Saved = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -143L);
    public static readonly ItemID SelectedMailingAddress = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -144L);
    public static readonly ItemID Sensitivity = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -145L);
    public static readonly ItemID Session = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -146L);
    public static readonly ItemID Size = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -147L);
    public static readonly ItemID Spouse = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -148L);
    public static readonly ItemID Subject = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -149L);
    public static readonly ItemID Suffix = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -150L);
    /// <summary>
    /// The four Task-prefixed fields take -151 through -154 without interruption, because no other
    /// name in the list sorts between them.
    /// </summary>
    public static readonly ItemID TaskCompletedDate = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -151L);
    public static readonly ItemID TaskDueDate = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -152L);
    public static readonly ItemID TaskStartDate = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -153L);
    public static readonly ItemID TaskSubject = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -154L);
    public static readonly ItemID TelexNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -155L);
    public static readonly ItemID Title = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -156L);
    public static readonly ItemID ToDoTaskOrdinal = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -157L);
    public static readonly ItemID TTYTDDTelephoneNumber = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -158L);
    public static readonly ItemID UnRead = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -159L);
    /// <summary>
    /// User1 through User4 take -160 to -163 in digit order. They precede UserCertificate and
    /// UserProperties because digits sort before letters.
    /// </summary>
    public static readonly ItemID User1 = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -160L);
    public static readonly ItemID User2 = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -161L);
    public static readonly ItemID User3 = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -162L);
    public static readonly ItemID User4 = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -163L);
    public static readonly ItemID UserCertificate = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -164L);
    public static readonly ItemID UserProperties = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -165L);
    public static readonly ItemID WebPage = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -166L);
    /// <summary>
    /// The last three fields share a prefix and close the list at -167, -168 and -169.
    /// </summary>
    public static readonly ItemID YomiCompanyName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -167L);
    public static readonly ItemID YomiFirstName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -168L);
    /// <summary>
    /// YomiLastName holds -169, the lowest number in use, which also equals the number of fields. A
    /// new entry can take -170 and leave every existing number alone. Slotting it in alphabetically
    /// and shifting the numbers after it would instead change the type-and-number pair behind every
    /// later field.
    /// </summary>
    public static readonly ItemID YomiLastName = new ItemID(RepositoryItemType.WVOutlookContactDocTypeKeyWordType, -169L);
  }
}
