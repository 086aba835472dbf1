/*
 * Describes the columns of the mailbox list. Sender, Subject and DateReceived are visible with
 * localized captions, while IsRead and ID are hidden and use their keys as captions. The fields
 * are initialized at declaration, so the columns exist before the constructor body runs. The
 * constructor's Add calls then fix their order. ColumnTypeFromString maps a column key back to
 * MailboxColumnType.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    using Meldanix.Applications.Web;
    using Meldanix.Controls.Web.UniversalListControl.Columns;
    using Meldanix.Controls.Web.UniversalListControl.Configuration;
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI.WebControls;

    public class MailboxColumnCollection : ColumnCollection
    {
        /// <summary>
        /// Caption texts are requested escaped for both HTML and JavaScript.
        /// </summary>
        private readonly Column Sender = new Column(MailboxColumnType.Sender.ToString(), false, ColumnVisibility.VisibleOnClient, Localize("STR_RC_FROMEMAILCREATOR", EscapeType.HtmlAndJavaScript));
        private readonly Column Subject = new Column(MailboxColumnType.Subject.ToString(), false, ColumnVisibility.VisibleOnClient, Localize("STR_RC_SUBJECT", EscapeType.HtmlAndJavaScript));
        private readonly Column DateReceived = new Column(MailboxColumnType.DateReceived.ToString(), false, ColumnVisibility.VisibleOnClient, Localize("STR_RC_RECEIVED", EscapeType.HtmlAndJavaScript));
        private readonly Column IsRead = new Column(MailboxColumnType.IsRead.ToString(), false, ColumnVisibility.HiddenOnClient, "IsRead");
        private readonly Column ID = new Column(MailboxColumnType.ID.ToString(), false, ColumnVisibility.HiddenOnClient, "ID");

        public MailboxColumnCollection()
        {
            this.Add(this.Sender);
            this.Add(this.Subject);
            this.Add(this.DateReceived);
            this.Add(this.IsRead);
            this.Add(this.ID);
        }

        /// <summary>
        /// Matching ignores case. An unknown name throws ArgumentException and null throws
        /// ArgumentNullException.
        /// </summary>
        public static MailboxColumnType ColumnTypeFromString(string str)
        {
            return (MailboxColumnType) Enum.Parse(typeof(MailboxColumnType), str, true);
        }
    }
}
