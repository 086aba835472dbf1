#region Imports

using System.Web.UI.WebControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using ColumnCollection = Meldanix.Controls.Web.UniversalListControl.Columns.ColumnCollection;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// Column set for the lock list. Each column's key is the matching LockListColumnType name, so
	/// the enum and the keys below must stay in step.
	/// </summary>
	public class LockColumnCollection : ColumnCollection
	{
		/// <summary>
		/// Only the checkbox column is editable and has an explicit width and alignment. The others
		/// are read-only and take defaults. Hidden columns carry raw values with an empty caption.
		/// </summary>
		private readonly Column
			Checkbox = new Column(
				LockListColumnType.Checkbox.ToString(),
				true,
				ColumnVisibility.VisibleOnClient,
				true,
				Localize("STR_RC_SELECT"),
				ColumnType.CheckBox,
				null,
				HorizontalAlign.Center,
				0,
				100),
			DisplayType = new Column(// Screen column which displays actual LockTypeString
				LockListColumnType.DisplayType.ToString(),
				false,// Not editable
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_LOCK_TYPE")),
			DisplayDate = new Column(// Screen column which displays formatted DateTimeISO8601 string
				LockListColumnType.DisplayDate.ToString(),
				false,// Not editable
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_LOCK_DATETIME")),
			DisplayName = new Column(// Screen column which displays Object Name+Object ID, Queue Name, Session Info (based on lock type)
				LockListColumnType.DisplayName.ToString(),
				false,// Not editable
				ColumnVisibility.VisibleOnClient,
				Localize("STR_RC_LOCK_DETAILS")),
			EpochDate = new Column(// Hidden column containing the raw DateTimeEpoch long
				LockListColumnType.EpochDate.ToString(),
				false, // Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ObjectType = new Column(// Hidden column containing the raw ObjectType string
				LockListColumnType.ObjectType.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ObjectName = new Column(// Hidden column containing the Name of the Lock type
				LockListColumnType.ObjectName.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ObjectID = new Column(// Hidden column containing the raw ID of the locked object
				LockListColumnType.ObjectID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ObjectTypeID = new Column(// Hidden column containing the raw ObjectTypeID of the locked object
				LockListColumnType.ObjectTypeID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ContentType = new Column(// Hidden column containing the the document content type
				LockListColumnType.ContentType.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			QueueID = new Column(// Hidden column containing the queue id if it is a queue lock
				LockListColumnType.QueueID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			RevisionID = new Column(// Hidden column containing the revision id if it is a queue lock
				LockListColumnType.RevisionID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			SessionID = new Column(// Hidden column containing the session id if it is a session lock
				LockListColumnType.SessionID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			WorkstationID = new Column(// Hidden column containing the workstation id if it is a session lock
				LockListColumnType.WorkstationID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			ProductType = new Column(// Hidden column containing the ProductType of the session lock producer
				LockListColumnType.ProductType.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			EnumType = new Column(// Hidden column containing the EnumType string
				LockListColumnType.EnumType.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			IsDocCheckout = new Column(// Hidden column indicating that the object is a checked out document
				LockListColumnType.IsDocCheckout.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			IsWorkflowLock = new Column(// Hidden column indicating that the object is workflow lock
				LockListColumnType.IsWorkflowLock.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty),
			UserID = new Column(// Hidden column containing the user id if it is one of the locks related to a user
				LockListColumnType.UserID.ToString(),
				false,// Not editable
				ColumnVisibility.HiddenOnClient,
				string.Empty);

		/// <summary>
		/// Add order sets the column order in the grid. Hidden columns sit between the screen
		/// columns and the checkbox.
		/// </summary>
		public LockColumnCollection()
			: base()
		{
			//
			// All of the below columns map to XML columns. The column displayed on the screen is named DisplayType.  The column displayed on the screen is what determines the header width.
			// The column in the actual data structure that holds the value for the field is named LockTypeString.
			//
			Add(DisplayType);// Screen column which displays actual LockTypeString
			Add(DisplayDate);// Screen column which displays formatted DateTimeISO8601 string
			Add(DisplayName);// Screen column which displays Object Name+Object ID, Queue Name, Session Info (based on lock type)
			Add(ObjectID);// Hidden column containing the raw ID of the locked object
			Add(ObjectTypeID);// Hidden column containing the raw ObjectTypeID of the locked object
			Add(ContentType);// Hidden column containing the the document content type
			Add(QueueID);// Hidden column containing the queue id if it is a queue lock
			Add(RevisionID);// Hidden column containing the revision id if it is a queue lock
			Add(SessionID);// Hidden column containing the session id if it is a session lock
			Add(WorkstationID);// Hidden column containing the workstation id if it is a session lock
			Add(ProductType);// Hidden column containing the ProductType of the session lock producer
			Add(EnumType);// Hidden column containing the EnumType string
			Add(IsDocCheckout);// Hidden column indicating that the object is a checked out document
			Add(IsWorkflowLock);// Hidden column indicating that the object is workflow lock
			Add(UserID);// Hidden column containing the user id if it is one of the locks related to a user
			Add(ObjectType);// Hidden column containing the raw ObjectType string
			Add(ObjectName);// Hidden column containing the Name of the Lock type
			Add(EpochDate);// Hidden column containing the raw DateTimeEpoch long
			// The checkbox column is added last on purpose, and adding a column after it breaks
			// that rule.
			Add(Checkbox);// This Column is for the Checkbox and Must be the last in the list
		}

		/// <summary>
		/// Enum order does not decide column order; only the Add calls in the constructor do. The
		/// names are used as column keys through ToString, so renaming a member changes the key.
		/// </summary>
		public enum LockListColumnType
		{
			Checkbox,
			ObjectType,
			DisplayType,
			DisplayDate,
			EpochDate,
			ObjectName,
			DisplayName,
			ObjectID,
			ObjectTypeID,
			ContentType,
			QueueID,
			RevisionID,
			SessionID,
			WorkstationID,
			ProductType,
			EnumType,
			IsDocCheckout,
			IsWorkflowLock,
			UserID
		}

	}
}
