/*
 * Builds two fixed column lists once and hands them out through read-only properties, so every
 * caller gets the same predefined columns. The contacts list pairs contact field paths with
 * localized headers. The supporting-documents list has one visible document-name column and three
 * hidden key columns.
 */
using Meldanix.Common.Canvas;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    /// <summary>
    /// Holds onto predefined <see cref="DisplayColumn"/> Lists so they don't have to
    /// be hardcoded into the Canvas.  Good to use when a consistent set of display columns should be used
    /// </summary>
    public static class DisplayColumns
    {
        /// <summary>
        /// Both backing fields are filled in the static constructor, which the runtime runs once,
        /// before either property is first read.
        /// </summary>
        public static DisplayColumnList Contacts { get { return _contacts; } }
        public static DisplayColumnList SupportingDocuments { get { return _supporting_documents; } }

        private static readonly DisplayColumnList _contacts;
        private static readonly DisplayColumnList _supporting_documents;

        /// <summary>
        /// Header text comes from Strings.GetString only here. The lists keep whatever text those
        /// calls returned on first use of the class.
        /// </summary>
        static DisplayColumns()
        {
            _contacts = new DisplayColumnList();
            // Only this column sets IsResource and a ResourceKey. The other ten contact columns
            // use the plain path-and-header constructor.
            _contacts.AddDisplayColumn(new DisplayColumn("ammembernum.primarycontact", Strings.GetString("STR_AM_PRIMARY_CONTACT")) { IsResource = true, ResourceKey = "PrimaryContactStatus" });
            _contacts.AddDisplayColumn(new DisplayColumn("contacttype", Strings.GetString("STR_AM_CONTACT_TYPE")));
            _contacts.AddDisplayColumn(new DisplayColumn("address1", Strings.GetString("STR_AM_ADDRESS1")));
            _contacts.AddDisplayColumn(new DisplayColumn("address2", Strings.GetString("STR_AM_ADDRESS2")));
            _contacts.AddDisplayColumn(new DisplayColumn("city", Strings.GetString("STR_AM_CITY")));
            _contacts.AddDisplayColumn(new DisplayColumn("state", Strings.GetString("STR_AM_STATE")));
            _contacts.AddDisplayColumn(new DisplayColumn("zipcode", Strings.GetString("STR_AM_ZIP_CODE")));
            _contacts.AddDisplayColumn(new DisplayColumn("phonenumber", Strings.GetString("STR_AM_PHONE_NUMBER")));
            _contacts.AddDisplayColumn(new DisplayColumn("mobilephone", Strings.GetString("STR_AM_MOBILE_PHONE_NUMBER")));
            _contacts.AddDisplayColumn(new DisplayColumn("faxnum", Strings.GetString("STR_AM_FAX")));
            _contacts.AddDisplayColumn(new DisplayColumn("emailaddress", Strings.GetString("STR_AM_EMAIL_ADDRESS")));

            // This list is built by chaining, which works because AddDisplayColumn returns the
            // list it was called on. The document-name column is the only one given a width
            // argument (560). The three key columns use their own field name as the header and
            // have IsVisible set to false, so they are in the list but not shown.
            _supporting_documents = new DisplayColumnList()
                .AddDisplayColumn(new DisplayColumn("itemnum.itemname", Strings.GetString("STR_RC_DOCUMENTNAME"), 560))
                .AddDisplayColumn(new DisplayColumn("agendaitemnum", "agendaitemnum")
                {
                    IsVisible = false
                })
                .AddDisplayColumn(new DisplayColumn("itemnum", "itemnum")
                {
                    IsVisible = false
                })
                .AddDisplayColumn(new DisplayColumn("seqnum", "seqnum")
                {
                    IsVisible = false
                });
        }
    }
}
