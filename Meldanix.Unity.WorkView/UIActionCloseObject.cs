using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents an action to close an object on the client side.
	/// </summary>
	public sealed class UIActionCloseObject : UIAction
	{
		/// <summary>
		/// Asks the client to close the object given by class ID and object ID.
		/// </summary>
		internal override UIActionType UIActionType { get { return UIActionType.CloseObject; } }
		internal long ClassID { get; set; }
		internal long ObjectID { get; set; }

		/// <summary>
		/// Both IDs are stored as given, with no range check.
		/// </summary>
		internal UIActionCloseObject(long classID, long objectID)
		{
			this.ClassID = classID;
			this.ObjectID = objectID;
		}
	}
}
