/*
 * Builds the in-memory set of keyword-type repository items for contact fields, one per entry of a
 * fixed table of field identifiers. Each table entry pairs a localized display name with an
 * identifier whose DatabaseID becomes the numeric key of a keytypetable row. The method turns each
 * row into a RepositoryItemData, hands it to RepositoryItemFactory to create a KeywordType item,
 * and appends the result to the _wvOutlookIntegrationContactKeywordTypeList field. Items are
 * created one at a time, in table order, so the list ends up in the same order as the table.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.Localization;
using System.Threading;

namespace Meldanix.Configuration.Repository
{
	public abstract partial class Repository : INotifyPropertyChanged, IRepository, ILicenseService, IService, IRepositoryTest, System.IDisposable
	{
		/// <summary>
		/// Fills _wvOutlookIntegrationContactKeywordTypeList by creating one KeywordType repository
		/// item per table entry and awaiting each creation before starting the next. The list is
		/// not cleared here, so entries from an earlier call stay and another call appends a second
		/// full set after them. The token is only passed on to RepositoryItemFactory.CreateAsync;
		/// the method itself never checks it. Cancellation or an exception from that call ends the
		/// loop early and leaves the items already added in the list. Entries from the start of the
		/// table are present, and entries from the failing one onward are missing.
		/// </summary>
		private async Task CreateWVContactDocTypeKeyWordListAsync(CancellationToken cancellation)
		{
			// The table is rebuilt on every call, so Strings.GetString runs once per entry each
			// time, before any item is created. Display names therefore come from whatever the
			// localization lookup returns at that moment, and items created later in the loop do
			// not pick up a change made during the awaits. Every element uses the same property
			// names, Name and ID, with the same types and order, so C# infers one anonymous type
			// for the whole implicitly typed array. An element with a different shape would not
			// compile. Nothing checks for repeated IDs or names; a duplicate entry would produce a
			// second item with the same key. Table order decides list order.
			var OutlookKeywordTypes = new[] {
				new { Name = Strings.GetString("Account"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Account },
				new { Name = Strings.GetString("Actions"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Actions },
				new { Name = Strings.GetString("Anniversary"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Anniversary },
				new { Name = Strings.GetString("Application"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Application },
				new { Name = Strings.GetString("AssistantName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.AssistantName },
				new { Name = Strings.GetString("AssistantTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.AssistantTelephoneNumber },
				new { Name = Strings.GetString("Attachments"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Attachments },
				new { Name = Strings.GetString("AutoResolvedWinner"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.AutoResolvedWinner },
				new { Name = Strings.GetString("BillingInformation"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BillingInformation },
				new { Name = Strings.GetString("Birthday"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Birthday },
				new { Name = Strings.GetString("Body"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Body },
				new { Name = Strings.GetString("Business2TelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Business2TelephoneNumber },
				new { Name = Strings.GetString("BusinessAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddress },
				new { Name = Strings.GetString("BusinessAddressCity"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressCity },
				new { Name = Strings.GetString("BusinessAddressCountry"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressCountry },
				new { Name = Strings.GetString("BusinessAddressPostalCode"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressPostalCode },
				new { Name = Strings.GetString("BusinessAddressPostOfficeBox"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressPostOfficeBox },
				new { Name = Strings.GetString("BusinessAddressState"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressState },
				new { Name = Strings.GetString("BusinessAddressStreet"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessAddressStreet },
				new { Name = Strings.GetString("BusinessCardLayoutXml"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessCardLayoutXml },
				new { Name = Strings.GetString("BusinessCardType"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessCardType },
				new { Name = Strings.GetString("BusinessFaxNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessFaxNumber },
				new { Name = Strings.GetString("BusinessHomePage"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessHomePage },
				new { Name = Strings.GetString("BusinessTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.BusinessTelephoneNumber },
				new { Name = Strings.GetString("CallbackTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CallbackTelephoneNumber },
				new { Name = Strings.GetString("CarTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CarTelephoneNumber },
				new { Name = Strings.GetString("Categories"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Categories },
				new { Name = Strings.GetString("Children"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Children },
				new { Name = Strings.GetString("Class"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Class },
				new { Name = Strings.GetString("Companies"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Companies },
				new { Name = Strings.GetString("CompanyAndFullName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CompanyAndFullName },
				new { Name = Strings.GetString("CompanyLastFirstNoSpace"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CompanyLastFirstNoSpace },
				new { Name = Strings.GetString("CompanyLastFirstSpaceOnly"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CompanyLastFirstSpaceOnly },
				new { Name = Strings.GetString("CompanyMainTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CompanyMainTelephoneNumber },
				new { Name = Strings.GetString("CompanyName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CompanyName },
				new { Name = Strings.GetString("ComputerNetworkName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ComputerNetworkName },
				new { Name = Strings.GetString("Conflicts"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Conflicts },
				new { Name = Strings.GetString("ConversationIndex"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ConversationIndex },
				new { Name = Strings.GetString("ConversationTopic"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ConversationTopic },
				new { Name = Strings.GetString("CreationTime"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CreationTime },
				new { Name = Strings.GetString("CustomerID"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.CustomerID },
				new { Name = Strings.GetString("Department"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Department },
				new { Name = Strings.GetString("DownloadState"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.DownloadState },
				new { Name = Strings.GetString("Email1Address"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email1Address },
				new { Name = Strings.GetString("Email1AddressType"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email1AddressType },
				new { Name = Strings.GetString("Email1DisplayName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email1DisplayName },
				new { Name = Strings.GetString("Email1EntryID"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email1EntryID },
				new { Name = Strings.GetString("Email2Address"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email2Address },
				new { Name = Strings.GetString("Email2AddressType"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email2AddressType },
				new { Name = Strings.GetString("Email2DisplayName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email2DisplayName },
				new { Name = Strings.GetString("Email2EntryID"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email2EntryID },
				new { Name = Strings.GetString("Email3Address"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email3Address },
				new { Name = Strings.GetString("Email3AddressType"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email3AddressType },
				new { Name = Strings.GetString("Email3DisplayName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email3DisplayName },
				new { Name = Strings.GetString("Email3EntryID"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Email3EntryID },
				new { Name = Strings.GetString("EntryID"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.EntryID },
				new { Name = Strings.GetString("FileAs"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FileAs },
				new { Name = Strings.GetString("FirstName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FirstName },
				new { Name = Strings.GetString("FormDescription"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FormDescription },
				new { Name = Strings.GetString("FTPSite"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FTPSite },
				new { Name = Strings.GetString("FullName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FullName },
				new { Name = Strings.GetString("FullNameAndCompany"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.FullNameAndCompany },
				new { Name = Strings.GetString("Gender"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Gender },
				new { Name = Strings.GetString("GetInspector"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.GetInspector },
				new { Name = Strings.GetString("GovernmentIDNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.GovernmentIDNumber },
				new { Name = Strings.GetString("HasPicture"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HasPicture },
				new { Name = Strings.GetString("Hobby"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Hobby },
				new { Name = Strings.GetString("Home2TelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Home2TelephoneNumber },
				new { Name = Strings.GetString("HomeAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddress },
				new { Name = Strings.GetString("HomeAddressCity"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressCity },
				new { Name = Strings.GetString("HomeAddressCountry"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressCountry },
				new { Name = Strings.GetString("HomeAddressPostalCode"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressPostalCode },
				new { Name = Strings.GetString("HomeAddressPostOfficeBox"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressPostOfficeBox },
				new { Name = Strings.GetString("HomeAddressState"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressState },
				new { Name = Strings.GetString("HomeAddressStreet"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeAddressStreet },
				new { Name = Strings.GetString("HomeFaxNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeFaxNumber },
				new { Name = Strings.GetString("HomeTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.HomeTelephoneNumber },
				new { Name = Strings.GetString("IMAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.IMAddress },
				new { Name = Strings.GetString("Importance"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Importance },
				new { Name = Strings.GetString("Initials"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Initials },
				new { Name = Strings.GetString("InternetFreeBusyAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.InternetFreeBusyAddress },
				new { Name = Strings.GetString("IsConflict"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.IsConflict },
				new { Name = Strings.GetString("ISDNNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ISDNNumber },
				new { Name = Strings.GetString("IsMarkedAsTask"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.IsMarkedAsTask },
				new { Name = Strings.GetString("ItemProperties"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ItemProperties },
				new { Name = Strings.GetString("JobTitle"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.JobTitle },
				new { Name = Strings.GetString("Journal"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Journal },
				new { Name = Strings.GetString("Language"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Language },
				new { Name = Strings.GetString("LastFirstAndSuffix"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstAndSuffix },
				new { Name = Strings.GetString("LastFirstNoSpace"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstNoSpace },
				new { Name = Strings.GetString("LastFirstNoSpaceAndSuffix"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstNoSpaceAndSuffix },
				new { Name = Strings.GetString("LastFirstNoSpaceCompany"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstNoSpaceCompany },
				new { Name = Strings.GetString("LastFirstSpaceOnly"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstSpaceOnly },
				new { Name = Strings.GetString("LastFirstSpaceOnlyCompany"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastFirstSpaceOnlyCompany },
				new { Name = Strings.GetString("LastModificationTime"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastModificationTime },
				new { Name = Strings.GetString("LastName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastName },
				new { Name = Strings.GetString("LastNameAndFirstName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.LastNameAndFirstName },
				new { Name = Strings.GetString("Links"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Links },
				new { Name = Strings.GetString("MailingAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddress },
				new { Name = Strings.GetString("MailingAddressCity"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressCity },
				new { Name = Strings.GetString("MailingAddressCountry"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressCountry },
				new { Name = Strings.GetString("MailingAddressPostalCode"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressPostalCode },
				new { Name = Strings.GetString("MailingAddressPostOfficeBox"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressPostOfficeBox },
				new { Name = Strings.GetString("MailingAddressState"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressState },
				new { Name = Strings.GetString("MailingAddressStreet"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MailingAddressStreet },
				new { Name = Strings.GetString("ManagerName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ManagerName },
				new { Name = Strings.GetString("MAPIOBJECT"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MAPIOBJECT },
				new { Name = Strings.GetString("MarkForDownload"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MarkForDownload },
				new { Name = Strings.GetString("MessageClass"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MessageClass },
				new { Name = Strings.GetString("MiddleName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MiddleName },
				new { Name = Strings.GetString("Mileage"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Mileage },
				new { Name = Strings.GetString("MobileTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.MobileTelephoneNumber },
				new { Name = Strings.GetString("NetMeetingAlias"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.NetMeetingAlias },
				new { Name = Strings.GetString("NetMeetingServer"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.NetMeetingServer },
				new { Name = Strings.GetString("NickName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.NickName },
				new { Name = Strings.GetString("NoAging"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.NoAging },
				new { Name = Strings.GetString("OfficeLocation"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OfficeLocation },
				new { Name = Strings.GetString("OrganizationalIDNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OrganizationalIDNumber },
				new { Name = Strings.GetString("OtherAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddress },
				new { Name = Strings.GetString("OtherAddressCity"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressCity },
				new { Name = Strings.GetString("OtherAddressCountry"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressCountry },
				new { Name = Strings.GetString("OtherAddressPostalCode"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressPostalCode },
				new { Name = Strings.GetString("OtherAddressPostOfficeBox"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressPostOfficeBox },
				new { Name = Strings.GetString("OtherAddressState"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressState },
				new { Name = Strings.GetString("OtherAddressStreet"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherAddressStreet },
				new { Name = Strings.GetString("OtherFaxNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherFaxNumber },
				new { Name = Strings.GetString("OtherTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OtherTelephoneNumber },
				new { Name = Strings.GetString("OutlookInternalVersion"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OutlookInternalVersion },
				new { Name = Strings.GetString("OutlookVersion"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.OutlookVersion },
				new { Name = Strings.GetString("PagerNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.PagerNumber },
				new { Name = Strings.GetString("Parent"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Parent },
				new { Name = Strings.GetString("PersonalHomePage"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.PersonalHomePage },
				new { Name = Strings.GetString("PrimaryTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.PrimaryTelephoneNumber },
				new { Name = Strings.GetString("Profession"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Profession },
				new { Name = Strings.GetString("PropertyAccessor"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.PropertyAccessor },
				new { Name = Strings.GetString("RadioTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.RadioTelephoneNumber },
				new { Name = Strings.GetString("ReferredBy"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReferredBy },
				new { Name = Strings.GetString("ReminderOverrideDefault"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReminderOverrideDefault },
				new { Name = Strings.GetString("ReminderPlaySound"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReminderPlaySound },
				new { Name = Strings.GetString("ReminderSet"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReminderSet },
				new { Name = Strings.GetString("ReminderSoundFile"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReminderSoundFile },
				new { Name = Strings.GetString("ReminderTime"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ReminderTime },
				new { Name = Strings.GetString("Saved"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Saved },
				new { Name = Strings.GetString("SelectedMailingAddress"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.SelectedMailingAddress },
				new { Name = Strings.GetString("Sensitivity"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Sensitivity },
				new { Name = Strings.GetString("Session"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Session },
				new { Name = Strings.GetString("Size"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Size },
				new { Name = Strings.GetString("Spouse"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Spouse },
				new { Name = Strings.GetString("Subject"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Subject },
				new { Name = Strings.GetString("Suffix"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.Suffix },
				new { Name = Strings.GetString("TaskCompletedDate"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TaskCompletedDate },
				new { Name = Strings.GetString("TaskDueDate"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TaskDueDate },
				new { Name = Strings.GetString("TaskStartDate"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TaskStartDate },
				new { Name = Strings.GetString("TaskSubject"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TaskSubject },
				new { Name = Strings.GetString("TelexNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TelexNumber },
				new { Name = Strings.GetString("ToDoTaskOrdinal"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.ToDoTaskOrdinal },
				new { Name = Strings.GetString("TTYTDDTelephoneNumber"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.TTYTDDTelephoneNumber },
				new { Name = Strings.GetString("UnRead"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.UnRead },
				new { Name = Strings.GetString("User1"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.User1 },
				new { Name = Strings.GetString("User2"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.User2 },
				new { Name = Strings.GetString("User3"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.User3 },
				new { Name = Strings.GetString("User4"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.User4 },
				new { Name = Strings.GetString("UserCertificate"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.UserCertificate },
				new { Name = Strings.GetString("UserProperties"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.UserProperties },
				new { Name = Strings.GetString("WebPage"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.WebPage },
				new { Name = Strings.GetString("YomiCompanyName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.YomiCompanyName },
				new { Name = Strings.GetString("YomiFirstName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.YomiFirstName },
				new { Name = Strings.GetString("YomiLastName"), ID = Items.WVOutlookContactDocTypeKeyWordTypeID.YomiLastName }
			};
			// The loop walks the table front to back and awaits each item in turn. For example,
			// the entry keyed "Account" is created and appended before the entry keyed "Actions"
			// starts. A caller that reads the list while this method is suspended at an await can
			// see it partly filled.
			foreach (var k in OutlookKeywordTypes)
			{
				// Only two columns of the row are set: keytypenum takes the numeric DatabaseID of
				// the entry's identifier, and keytype takes the localized name resolved when the
				// table was built. Any other members keep their defaults. The stored number comes
				// from the identifier and not from the entry's position in the table, so
				// reordering or inserting table entries does not change the keys written into the
				// rows.
				var keywordTypeInfo = new keytypetable { keytypenum = k.ID.DatabaseID, keytype = k.Name };
				// A new container is made for each entry, so a data object added for one entry
				// never ends up in the item created for the next. Reusing one RepositoryItemData
				// across iterations would pile every earlier row into each later item.
				RepositoryItemData repData = new RepositoryItemData();
				// The row becomes the single data object in this container before it is passed to
				// the factory. The factory call below receives nothing else that describes the
				// keyword type beyond the fixed RepositoryItemType.KeywordType and this repository
				// instance.
				repData.AddDataObject(keywordTypeInfo, "");
				// Creation is awaited before the result is added, so a failed or cancelled
				// creation adds nothing for that entry and stops the loop. Passing this ties each
				// new item to the current repository instance, and the generic argument fixes the
				// returned type as Configuration.Repository.Items.KeywordType. That is the element
				// type the list receives.
				_wvOutlookIntegrationContactKeywordTypeList.Add(await RepositoryItemFactory.CreateAsync<Configuration.Repository.Items.KeywordType>(this, RepositoryItemType.KeywordType, repData, cancellation));
			}
		}
	}
}
