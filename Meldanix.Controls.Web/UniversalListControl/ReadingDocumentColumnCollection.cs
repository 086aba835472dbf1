/*
 * Defines the fixed column layout for a list of reading documents. The constructor first fills the
 * localized header strings, then creates each column with its ReadingDocumentColumnType name as
 * key and adds it. Identifier and flag columns are hidden on the client and carry literal headers.
 * Display columns are visible, use the localized text as both header and tooltip, and in four
 * cases get a fixed pixel width. ColumnTypeFromString maps a column key back to its enum value
 * without regard to case, which lets callers switch on the column type.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// Reading Document List column collection
    /// </summary>
    public class ReadingDocumentColumnCollection : Columns.ColumnCollection
    {
        #region Declaration

        // List of available columns
        private readonly Columns.Column ID;
        private readonly Columns.Column DKTID;
        private readonly Columns.Column RGID;
        private readonly Columns.Column TestID;
        private readonly Columns.Column TestStatus;
        private readonly Columns.Column FileTypeID;
        private readonly Columns.Column Priority;
        private readonly Columns.Column TestStatusIcon;
        private readonly Columns.Column DocumentName;
        private readonly Columns.Column DateDeadline;
        private readonly Columns.Column RevisionID;
        private readonly Columns.Column InternalRevision;
        private readonly Columns.Column ReadingGroupName;
        private readonly Columns.Column DateAdded;
        private readonly Columns.Column Status;
        private readonly Columns.Column DateAcknowledged;
        private readonly Columns.Column DateRejected;
        private readonly Columns.Column DateDecided;
        private readonly Columns.Column Comment;
        private readonly Columns.Column IsAcknowledged;
        private readonly Columns.Column IsImportant;
        private readonly Columns.Column IsRejected;
        private readonly Columns.Column IsRejectable;
        private readonly Columns.Column ViewAuthentication;
        private readonly Columns.Column RejectReasonRequired;
        private readonly Columns.Column AcknowledgementText;

        /// <summary>
        /// Header and tooltip text for the visible columns; each starts empty and is replaced by
        /// LocalizeStrings before any column is built.
        /// </summary>
        private string strRcComment = string.Empty;
        private string strRcDateAcknowledged = string.Empty;
        private string strRcDateAdded = string.Empty;
        private string strRcDateDecided = string.Empty;
        private string strRcDateRejected = string.Empty;
        private string strRcDeadline = string.Empty;
        private string strRcDocumentName = string.Empty;
        private string strRcPriorty = string.Empty;
        private string strRcReadingGroup = string.Empty;
        private string strRcRevision = string.Empty;
        private string strRcStatus = string.Empty;
        private string strRcTestStatus = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ReadingDocumentColumnCollection()
        {
            // Must run first: the visible columns below read these strings when they are
            // constructed, and reassigning a string field afterwards would not change a header or
            // tooltip already passed in.
            LocalizeStrings();

       
            // Keys come from ReadingDocumentColumnType.ToString(), so renaming an enum member
            // renames the column key. ReadingDocumentList and DKTDataSourceView look columns up
            // through the same enum names, so they stay consistent. Hidden columns like this one
            // get literal, unlocalized header text.
            ID = new Columns.Column(ReadingDocumentColumnType.ID.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "ID");
            Add(ID);

            DKTID = new Columns.Column(ReadingDocumentColumnType.DKTID.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "DKTID");
            Add(DKTID);

            RGID = new Columns.Column(ReadingDocumentColumnType.RGID.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "RGID");
            Add(RGID);

            TestID = new Columns.Column(ReadingDocumentColumnType.TestID.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "TestID");
            Add(TestID);

            TestStatus = new Columns.Column(ReadingDocumentColumnType.TestStatus.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "TestStatus");
            Add(TestStatus);

            // InternalRevision is added here, before FileTypeID, so the collection's order follows
            // these Add calls rather than the field declarations.
            InternalRevision = new Columns.Column(ReadingDocumentColumnType.InternalRevision.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "InternalRevision");
            Add(InternalRevision);

            FileTypeID = new Columns.Column(ReadingDocumentColumnType.FileTypeID.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "FileTypeID");
            Add(FileTypeID);

            // Only four visible columns get a fixed width: Priority 50 px, TestStatusIcon 80 px,
            // DocumentName 300 px and RevisionID 60 px. The rest keep the default width.
            Priority = new Columns.Column(ReadingDocumentColumnType.Priority.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcPriorty);
            Priority.Tooltip = strRcPriorty;
            Priority.Width = System.Web.UI.WebControls.Unit.Pixel(50);
            Add(Priority);

            // ReadingDocumentList renders this column as a 24x24 test-status image built by
            // GetTestIcon.
            TestStatusIcon = new Columns.Column(ReadingDocumentColumnType.TestStatusIcon.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcTestStatus);
            TestStatusIcon.Tooltip = strRcTestStatus;
            TestStatusIcon.Width = System.Web.UI.WebControls.Unit.Pixel(80);
            Add(TestStatusIcon);

            ReadingGroupName = new Columns.Column(ReadingDocumentColumnType.ReadingGroupName.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcReadingGroup);
            ReadingGroupName.Tooltip = strRcReadingGroup;
            Add(ReadingGroupName);

            DocumentName = new Columns.Column(ReadingDocumentColumnType.DocumentName.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDocumentName);
            DocumentName.Tooltip = strRcDocumentName;
            DocumentName.Width = System.Web.UI.WebControls.Unit.Pixel(300);
            Add(DocumentName);

            DateDeadline = new Columns.Column(ReadingDocumentColumnType.DateDeadline.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDeadline);
            DateDeadline.Tooltip = strRcDeadline;
            Add(DateDeadline);

            RevisionID = new Columns.Column(ReadingDocumentColumnType.RevisionID.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcRevision);
            RevisionID.Tooltip = strRcRevision;
            RevisionID.Width = System.Web.UI.WebControls.Unit.Pixel(60);
            Add(RevisionID);

            DateAdded = new Columns.Column(ReadingDocumentColumnType.DateAdded.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDateAdded);
            DateAdded.Tooltip = strRcDateAdded;
            Add(DateAdded);

            // Status, Priority and the three decision dates are created visible, but
            // ReadingDocumentList.Grid_DataBound hides them again on each data bind and shows them
            // only for matching filters.
            Status = new Columns.Column(ReadingDocumentColumnType.Status.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcStatus);
            Status.Tooltip = strRcStatus;
            Add(Status);

            DateAcknowledged = new Columns.Column(ReadingDocumentColumnType.DateAcknowledged.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDateAcknowledged);
            DateAcknowledged.Tooltip = strRcDateAcknowledged;
            Add(DateAcknowledged);

            DateRejected = new Columns.Column(ReadingDocumentColumnType.DateRejected.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDateRejected);
            DateRejected.Tooltip = strRcDateRejected;
            Add(DateRejected);

            DateDecided = new Columns.Column(ReadingDocumentColumnType.DateDecided.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcDateDecided);
            DateDecided.Tooltip = strRcDateDecided;
            Add(DateDecided);

            Comment = new Columns.Column(ReadingDocumentColumnType.Comment.ToString(), false, Columns.ColumnVisibility.VisibleOnClient, strRcComment);
            Comment.Tooltip = strRcComment;
            Add(Comment);

            // From here on the flag and text columns are hidden, so their per-row values are
            // present in the collection without being displayed.
            IsAcknowledged = new Columns.Column(ReadingDocumentColumnType.IsAcknowledged.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "IsAcknowleged");
            Add(IsAcknowledged);

            IsImportant = new Columns.Column(ReadingDocumentColumnType.IsImportant.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "IsImportant");
            Add(IsImportant);

            IsRejected = new Columns.Column(ReadingDocumentColumnType.IsRejected.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "IsRejected");
            Add(IsRejected);

            IsRejectable = new Columns.Column(ReadingDocumentColumnType.IsRejectable.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "IsRejectable");
            Add(IsRejectable);

            ViewAuthentication = new Columns.Column(ReadingDocumentColumnType.ViewAuthentication.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "ViewAuthentication");
            Add(ViewAuthentication);

            RejectReasonRequired = new Columns.Column(ReadingDocumentColumnType.RejectReasonRequired.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "RejectReasonRequired");
            Add(RejectReasonRequired);

            AcknowledgementText = new Columns.Column(ReadingDocumentColumnType.AcknowledgementText.ToString(), false, Columns.ColumnVisibility.HiddenOnClient, "AcknowledgementText");
            Add(AcknowledgementText);
            
        }
        #endregion

        /// <summary>
        /// Case-insensitive: "daterejected" and "DateRejected" both give
        /// ReadingDocumentColumnType.DateRejected, and a numeric string such as "3" is also
        /// accepted. A name outside the enum throws ArgumentException and null throws
        /// ArgumentNullException, so every column key passed in must match a member.
        /// </summary>
        public static ReadingDocumentColumnType ColumnTypeFromString(string strColumn)
        {
            return (ReadingDocumentColumnType) Enum.Parse(typeof(ReadingDocumentColumnType), strColumn, true);
        }

        /// <summary>
        /// Localize strings
        /// </summary>
        private void LocalizeStrings()
        {
            // Each key is looked up once per collection instance. The revision header uses
            // STR_RC_REVISION_STAMP_TEXT2 rather than a key named after the column.
            strRcComment = Localize("STR_RC_COMMENT");
            strRcDateAcknowledged = Localize("STR_RC_DATE_ACKNOWLEDGED");
            strRcDateAdded = Localize("STR_RC_DATEADDED");
            strRcDateDecided = Localize("STR_RC_DATE_DECIDED");
            strRcDateRejected = Localize("STR_RC_DATEREJECTED");
            strRcDeadline = Localize("STR_RC_DEADLINE_DATE");
            strRcDocumentName = Localize("STR_RC_DOCUMENTNAME");
            strRcPriorty = Localize("STR_RC_PRIORITY");
            strRcReadingGroup = Localize("STR_RC_READINGGROUP");
            strRcRevision = Localize("STR_RC_REVISION_STAMP_TEXT2");
            strRcStatus = Localize("STR_RC_STATUS");
            strRcTestStatus = Localize("STR_RC_TS_STATUS");
            
        }

  
    }
}
