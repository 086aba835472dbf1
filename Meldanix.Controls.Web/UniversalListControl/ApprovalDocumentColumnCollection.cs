/*
 * Describes the fixed set of columns for the approval document list. The constructor first loads
 * the localized header texts and then creates each column and adds it in display order: five
 * hidden columns, six visible columns with localized captions, and a final hidden ToBeApproved
 * column. Each column key is the name of an ApprovalDocumentColumnType member.
 * ColumnTypeFromString turns such a key back into the enum, and
 * ApprovalDocumentList.OnInitializeRow uses it to choose how a cell is formatted.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    using Meldanix.Controls.Web.UniversalListControl.Columns;
    using Meldanix.Controls.Web.UniversalListControl.Configuration;
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI.WebControls;

    public class ApprovalDocumentColumnCollection : ColumnCollection
    {
        /// <summary>
        /// Column references are kept in fields so that tooltip and width can be set after
        /// construction and before the column is added.
        /// </summary>
        private readonly Column ID;
        private readonly Column DKTID;
        private readonly Column RGID;
        private readonly Column FileTypeID;
        private readonly Column DocumentName;
        private readonly Column RevisionID;
        private readonly Column InternalRevision;
        private readonly Column ReadingGroupName;
        private readonly Column DateAdded;
        private readonly Column Status;
        private readonly Column Comment;
        private readonly Column ToBeApproved;
        /// <summary>
        /// These hold the localized captions and tooltips. They stay empty until LocalizeStrings
        /// fills them.
        /// </summary>
        private string strRcComment = string.Empty;
        private string strRcDateAdded = string.Empty;
        private string strRcDocumentName = string.Empty;
        private string strRcReadingGroup = string.Empty;
        private string strRcRevision = string.Empty;
        private string strRcStatus = string.Empty;

        public ApprovalDocumentColumnCollection()
        {
            // This must run before any visible column is built. Otherwise the captions and
            // tooltips below would be read while still string.Empty.
            this.LocalizeStrings();
            // Each hidden column uses its own key as its caption.
            this.ID = new Column(ApprovalDocumentColumnType.ID.ToString(), false, ColumnVisibility.HiddenOnClient, "ID");
            this.Add(this.ID);
            this.DKTID = new Column(ApprovalDocumentColumnType.DKTID.ToString(), false, ColumnVisibility.HiddenOnClient, "DKTID");
            this.Add(this.DKTID);
            this.RGID = new Column(ApprovalDocumentColumnType.RGID.ToString(), false, ColumnVisibility.HiddenOnClient, "RGID");
            this.Add(this.RGID);
            this.InternalRevision = new Column(ApprovalDocumentColumnType.InternalRevision.ToString(), false, ColumnVisibility.HiddenOnClient, "InternalRevision");
            this.Add(this.InternalRevision);
            this.FileTypeID = new Column(ApprovalDocumentColumnType.FileTypeID.ToString(), false, ColumnVisibility.HiddenOnClient, "FileTypeID");
            this.Add(this.FileTypeID);
            // DocumentName is the first visible column. Its caption and tooltip share the same
            // localized text, and it is the widest column at 350 pixels.
            this.DocumentName = new Column(ApprovalDocumentColumnType.DocumentName.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcDocumentName);
            this.DocumentName.Tooltip = this.strRcDocumentName;
            this.DocumentName.Width = Unit.Pixel(350);
            this.Add(this.DocumentName);
            this.RevisionID = new Column(ApprovalDocumentColumnType.RevisionID.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcRevision);
            this.RevisionID.Tooltip = this.strRcRevision;
            // RevisionID gets a fixed 80 pixel width. The later visible columns get no explicit
            // width.
            this.RevisionID.Width = Unit.Pixel(80);
            this.Add(this.RevisionID);
            this.ReadingGroupName = new Column(ApprovalDocumentColumnType.ReadingGroupName.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcReadingGroup);
            this.ReadingGroupName.Tooltip = this.strRcReadingGroup;
            this.Add(this.ReadingGroupName);
            this.DateAdded = new Column(ApprovalDocumentColumnType.DateAdded.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcDateAdded);
            this.DateAdded.Tooltip = this.strRcDateAdded;
            this.Add(this.DateAdded);
            this.Status = new Column(ApprovalDocumentColumnType.Status.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcStatus);
            this.Status.Tooltip = this.strRcStatus;
            this.Add(this.Status);
            this.Comment = new Column(ApprovalDocumentColumnType.Comment.ToString(), false, ColumnVisibility.VisibleOnClient, this.strRcComment);
            this.Comment.Tooltip = this.strRcComment;
            this.Add(this.Comment);
            // ToBeApproved is added last, after all the visible columns, and is hidden on the
            // client.
            this.ToBeApproved = new Column(ApprovalDocumentColumnType.ToBeApproved.ToString(), false, ColumnVisibility.HiddenOnClient, "ToBeApproved");
            this.Add(this.ToBeApproved);
        }

        /// <summary>
        /// Matching ignores case, so "dateadded" yields DateAdded. A name that is not a member
        /// throws ArgumentException, and null throws ArgumentNullException.
        /// </summary>
        public static ApprovalDocumentColumnType ColumnTypeFromString(string strColumn)
        {
            return (ApprovalDocumentColumnType) Enum.Parse(typeof(ApprovalDocumentColumnType), strColumn, true);
        }

        /// <summary>
        /// Every caption is requested escaped for both HTML and JavaScript. The same text serves as
        /// the column caption and as its tooltip.
        /// </summary>
        private void LocalizeStrings()
        {
            this.strRcComment = Localize("STR_RC_COMMENT", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
            this.strRcDateAdded = Localize("STR_RC_DATEADDED", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
            this.strRcDocumentName = Localize("STR_RC_DOCUMENTNAME", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
            this.strRcReadingGroup = Localize("STR_RC_READINGGROUP", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
            this.strRcRevision = Localize("STR_RC_REVISION_STAMP_TEXT2", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
            this.strRcStatus = Localize("STR_RC_STATUS", Meldanix.Applications.Web.EscapeType.HtmlAndJavaScript);
        }
    }
}
