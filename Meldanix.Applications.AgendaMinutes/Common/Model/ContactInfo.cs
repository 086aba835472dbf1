/*
 * Maps a member's contact details onto the columns of an amcontactinfo row held in the base
 * backing element, so reading or setting a property reads or writes that column directly.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A member's contact information (amcontactinfo). The values are kept in the backing element under
    /// the table's column names.</summary>
    public class ContactInfo : AmModelBase {
        public override string TableName {
            get { return "amcontactinfo"; }
        }

        /// <summary>
        /// Naming this column makes the base Id read and write contactinfonum in the backing
        /// element, so a model built from a row carries that row's ID; a missing column gives Id 0,
        /// which counts as new.
        /// </summary>
        protected override string IdColumn {
            get { return "contactinfonum"; }
        }

        /// <summary>
        /// Falls back to 0 when the column is absent, unlike the string properties below, which
        /// return null when the column is missing or holds a non-string value.
        /// </summary>
        public long MemberId {
            get { return BackingElement.GetRequestProperty("ammembernum", 0L); }
            set { BackingElement.SetProperty("ammembernum", value); }
        }
        public string ContactType {
            get { return BackingElement.GetProperty("contacttype") as string; }
            set { BackingElement.SetProperty("contacttype", value); }
        }
        public string Address1 {
            get { return BackingElement.GetProperty("address1") as string; }
            set { BackingElement.SetProperty("address1", value); }
        }
        public string Address2 {
            get { return BackingElement.GetProperty("address2") as string; }
            set { BackingElement.SetProperty("address2", value); }
        }
        public string City {
            get { return BackingElement.GetProperty("city") as string; }
            set { BackingElement.SetProperty("city", value); }
        }
        public string State {
            get { return BackingElement.GetProperty("state") as string; }
            set { BackingElement.SetProperty("state", value); }
        }
        public string ZipCode {
            get { return BackingElement.GetProperty("zipcode") as string; }
            set { BackingElement.SetProperty("zipcode", value); }
        }
        public string PhoneNumber {
            get { return BackingElement.GetProperty("phonenumber") as string; }
            set { BackingElement.SetProperty("phonenumber", value); }
        }
        /// <summary>
        /// The property name differs from its column: it reads and writes mobilephone.
        /// </summary>
        public string CellPhoneNumber {
            get { return BackingElement.GetProperty("mobilephone") as string; }
            set { BackingElement.SetProperty("mobilephone", value); }
        }
        /// <summary>
        /// Stored under faxnum.
        /// </summary>
        public string FaxNumber {
            get { return BackingElement.GetProperty("faxnum") as string; }
            set { BackingElement.SetProperty("faxnum", value); }
        }
        public string EmailAddress {
            get { return BackingElement.GetProperty("emailaddress") as string; }
            set { BackingElement.SetProperty("emailaddress", value); }
        }
    }
}
