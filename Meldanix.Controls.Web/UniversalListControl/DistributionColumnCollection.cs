/*
 * Builds the column set for a distribution recipient list. Each column is a field initializer that
 * takes a key, a non-editable flag, a client visibility and a localized caption. The constructor
 * then adds the columns to the base collection in the order they appear. The two hidden columns
 * use a longer argument list that ends in a zero-pixel width.
 */
using System.Web.UI.WebControls;

using Meldanix.Applications.Web;
using Meldanix.Common.ExtensionMethods;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class DistributionColumnCollection : ColumnCollection
    {
        private readonly Column Name = new Column(
            "Name",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_NAME", EscapeType.None));

        private readonly Column InstitutionID = new Column(
            "InstitutionID",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_INSTITUTION", EscapeType.None));

        private readonly Column Email = new Column(
            "Email",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_EMAIL", EscapeType.None));

        private readonly Column FaxNumber = new Column(
            "FaxNumber",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_FAX", EscapeType.None));

        /// <summary>
        /// The three address columns share one localized format string, and each inserts its line
        /// number after digit substitution; Address1, for example, fills the format with the
        /// substituted "1".
        /// </summary>
        private readonly Column Address1 = new Column(
            "Address1",
            false,
            ColumnVisibility.VisibleOnClient,
            string.Format(ColumnCollection.Localize("STR_RC_ADDRESS_WITH_PARAM", EscapeType.None), "1".PerformDigitSubstitution()));

        private readonly Column Address2 = new Column(
            "Address2",
            false,
            ColumnVisibility.VisibleOnClient,
            string.Format(ColumnCollection.Localize("STR_RC_ADDRESS_WITH_PARAM", EscapeType.None), "2".PerformDigitSubstitution()));

        private readonly Column Address3 = new Column(
            "Address3",
            false,
            ColumnVisibility.VisibleOnClient,
            string.Format(ColumnCollection.Localize("STR_RC_ADDRESS_WITH_PARAM", EscapeType.None), "3".PerformDigitSubstitution()));

        private readonly Column Greeting = new Column(
            "Greeting",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_GREETING", EscapeType.None));

        /// <summary>
        /// PDFPassword is hidden on the client and passes "ID" in the same argument position as the
        /// ID column below it.
        /// </summary>
        private readonly Column PDFPassword = new Column(
            "PDFPassword",
            false,
            ColumnVisibility.HiddenOnClient,
            false,
            "ID",
            ColumnType.Default,
            null,
            HorizontalAlign.NotSet,
            0,
            Unit.Pixel(0));

        //Do not remove ID
        private readonly Column ID = new Column(
            "ID",
            false,
            ColumnVisibility.HiddenOnClient,
            false,
            "ID",
            ColumnType.Default,
            null,
            HorizontalAlign.NotSet,
            0,
            Unit.Pixel(0));

        public DistributionColumnCollection()
        {
            // ID is added first, so it comes ahead of every visible column in the collection's
            // order.
            Add(ID);
            Add(Name);
            // The backing type is set to long on the field before Add is called.
            InstitutionID.BackedType = typeof(long);
            Add(InstitutionID);
            Add(Email);
            Add(FaxNumber);
            Add(Address1);
            Add(Address2);
            Add(Address3);
            Add(Greeting);
            Add(PDFPassword);
        }
    }
}
