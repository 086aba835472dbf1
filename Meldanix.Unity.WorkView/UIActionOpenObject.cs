using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents an action to open an object on the client side.
	/// </summary>
	public sealed class UIActionOpenObject : UIAction
	{
		/// <summary>
		/// Asks the client to open the object given by class ID and object ID.
		/// </summary>
		internal override UIActionType UIActionType { get { return UIActionType.OpenObject; } }
		internal long ClassID { get; set; }
		internal long ObjectID { get; set; }

		/// <exclude/>
		internal UIActionOpenObject(long classID, long objectID)
		{
			// Both IDs are stored as given, with no range check.
			this.ClassID = classID;
			this.ObjectID = objectID;
		}
	}
}
