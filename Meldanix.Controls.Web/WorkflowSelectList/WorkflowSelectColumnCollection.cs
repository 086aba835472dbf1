/*
 * Defines the fixed column set of a workflow selection list as fifteen column fields that the
 * constructor adds to the base collection. The order of the Add calls, not the order of the field
 * declarations, sets the column order, so rowIndex comes before ID. Only Name and EntryDate are
 * VisibleOnClient; QueueName and OwnerStatus use DoNotSendToClient, and every other column is
 * HiddenOnClient. Only the headers of Name, QueueName and EntryDate are localized, while the rest
 * use literal text.
 */
using System;
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.WorkflowSelectList
{
    public class WorkflowSelectColumnCollection : ColumnCollection
    {
        /// <summary>
        /// ID is declared first but added second, after rowIndex.
        /// </summary>
        private readonly Column ID = new Column("ID", false, ColumnVisibility.HiddenOnClient, true, "ID");
        private readonly Column rowIndex = new Column("rowIndex", false, ColumnVisibility.HiddenOnClient, true, "Row Index");
        private readonly Column classID = new Column("ClassID", false, ColumnVisibility.HiddenOnClient, true, "ClassID");
        private readonly Column contentType = new Column("ContentType", false, ColumnVisibility.HiddenOnClient, true, "Content Type");
        private readonly CheckBoxColumn isLocked = new CheckBoxColumn("isLocked", false, ColumnVisibility.HiddenOnClient, "Locked?", null);
        private readonly CheckBoxColumn isLockedAndEmpty = new CheckBoxColumn("isLockedAndEmpty", false, ColumnVisibility.HiddenOnClient, "Is Locked and Hidden", null);
        private readonly Column fileTypeID = new Column("fileTypeID", false, ColumnVisibility.HiddenOnClient, "File Type ID");
        private readonly Column documentPrivileges = new Column("documentPrivileges", false, ColumnVisibility.HiddenOnClient, true, "Document Priveleges");
        private readonly Column name = new Column("Name", false, ColumnVisibility.VisibleOnClient, true, Localize("STR_RC_NAME"));
        private readonly Column queueExclusiveView = new Column("QueueExclusiveView", false, ColumnVisibility.HiddenOnClient, true, "Exclusive View Queue");
        /// <summary>
        /// Unlike the other Column fields that pass a fourth boolean argument, QueueName and
        /// OwnerStatus pass false there, and they are also the only DoNotSendToClient columns.
        /// </summary>
        private readonly Column queueName = new Column("QueueName", false, ColumnVisibility.DoNotSendToClient, false, Localize("STR_RC_QUEUENAME"));
        private readonly Column queueNum = new Column("QueueNum", false, ColumnVisibility.HiddenOnClient, true, "Queue Number");
        /// <summary>
        /// The only column given an explicit width, 160 pixels, through the longer constructor
        /// overload.
        /// </summary>
        private readonly Column entryDate = new Column("EntryDate", false, ColumnVisibility.VisibleOnClient, true, Localize("STR_RC_ENTRYDATE"), ColumnType.Default, string.Empty, HorizontalAlign.NotSet, -1, Unit.Pixel(160));
        private readonly Column ownerStatus = new Column("OwnerStatus", false, ColumnVisibility.DoNotSendToClient, false, "Owner Status");
        private readonly Column isOwnershipAllowed = new Column("isOwnershipAllowed", false, ColumnVisibility.HiddenOnClient, true, "Is Ownership Allowed");

        public WorkflowSelectColumnCollection()
        {
            // Adds columns in display order; moving a line here moves that column.
            this.Add(this.rowIndex);
            this.Add(this.ID);
            this.Add(this.classID);
            this.Add(this.contentType);
            this.Add(this.isLocked);
            this.Add(this.isLockedAndEmpty);
            this.Add(this.fileTypeID);
            this.Add(this.documentPrivileges);
            this.Add(this.name);
            this.Add(this.queueExclusiveView);
            this.Add(this.queueName);
            this.Add(this.queueNum);
            this.Add(this.entryDate);
            this.Add(this.ownerStatus);
            this.Add(this.isOwnershipAllowed);
        }
    }
}
