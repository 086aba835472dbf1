/*
 * Declares the fourteen columns of the workflow queue administration list and adds them to the
 * collection in the constructor. Most are hidden on the client or not sent, and only ID, Name and
 * EntryDate start out visible. The owner columns stay DoNotSendToClient here.
 * WorkflowQueueAdministrationList switches Owner and OwnedSince to VisibleOnClient on load when it
 * shows an ownership queue.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.WorkflowQueueAdministration
{
	/// <summary>
	/// Represents the columns for a WorkflowQueueAdministrationList control.
	/// </summary>
	public class WorkflowQueueAdministrationColumnCollection : ColumnCollection
	{
		#region Column Instances

		private readonly Column classID = new Column("ClassID", visibility: ColumnVisibility.HiddenOnClient, caption: "ClassID");

		private readonly Column contentType = new Column("ContentType", visibility: ColumnVisibility.HiddenOnClient, caption: "Content Type");

		/// <summary>
		/// Takes positional arguments: key, a false flag, visibility, caption and null. The two
		/// checkbox columns use plain-text captions rather than Localize.
		/// </summary>
		private readonly CheckBoxColumn isLocked = new CheckBoxColumn("isLocked", false, ColumnVisibility.HiddenOnClient, "Locked?", null);

		private readonly CheckBoxColumn isLockedAndEmpty = new CheckBoxColumn("isLockedAndEmpty", false, ColumnVisibility.HiddenOnClient, "Is Locked and Hidden", null);

		private readonly Column documentPrivileges = new Column("documentPrivileges", visibility: ColumnVisibility.HiddenOnClient, caption: "Document Priveleges");

		private readonly Column name = new Column("Name", visibility: ColumnVisibility.VisibleOnClient, localize: true, caption: Localize("STR_RC_NAME"));

		private readonly Column queueExclusiveView = new Column("QueueExclusiveView", visibility: ColumnVisibility.HiddenOnClient, caption: "Exclusive View Queue");

		/// <summary>
		/// The caption comes from Localize but the localize flag is false, unlike Name and
		/// EntryDate, which pass true.
		/// </summary>
		private readonly Column queueName = new Column(key: "QueueName", visibility: ColumnVisibility.DoNotSendToClient, localize: false, caption: Localize("STR_RC_QUEUENAME"));

		private readonly Column queueNum = new Column("QueueNum", visibility: ColumnVisibility.HiddenOnClient, caption: "Queue Number");

		/// <summary>
		/// The pixel widths here, on ID and on OwnedSince are the only explicit widths in the
		/// collection.
		/// </summary>
		private readonly Column entryDate = new Column(key: "EntryDate", width: Unit.Pixel(160), visibility: ColumnVisibility.VisibleOnClient, localize: true, caption: Localize("STR_RC_ENTRYDATE"));

		private readonly Column ID = new Column(key: "ID", width: Unit.Pixel(100), visibility: ColumnVisibility.VisibleOnClient, caption: "ID");

		private readonly Column owner = new Column(key: "Owner", localize: false, visibility: ColumnVisibility.DoNotSendToClient, caption: Localize("STR_RC_OWNER"));

		/// <summary>
		/// OwnerId reuses the Owner caption and, unlike Owner, is not made visible by the list's
		/// ownership-queue handling.
		/// </summary>
		private readonly Column ownerId = new Column(key: "OwnerId", localize: false, visibility: ColumnVisibility.DoNotSendToClient, caption: Localize("STR_RC_OWNER"));

		private readonly Column ownedSince = new Column(key: "OwnedSince", width: Unit.Pixel(160), visibility: ColumnVisibility.DoNotSendToClient, caption: Localize("STR_RC_SINCE"));

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowQueueAdministrationColumnCollection"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Cannot reduce all calls to Add")]
		public WorkflowQueueAdministrationColumnCollection()
		{
			Add(classID);
			Add(contentType);
			Add(isLocked);
			Add(isLockedAndEmpty);
			Add(documentPrivileges);
			// ID is added before Name and OwnerId before Owner, so the collection order differs
			// from the declaration order.
			Add(ID);
			Add(name);
			Add(queueExclusiveView);
			Add(queueName);
			Add(queueNum);
			Add(entryDate);
			Add(ownerId);
			Add(owner);
			Add(ownedSince);
		}
	}
}
