using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents an action to display a document on the client side.
	/// </summary>
	public sealed class UIActionDisplayDocument : UIAction
	{
		/// <summary>
		/// Asks the client to show the document with the stored ID.
		/// </summary>
		internal override UIActionType UIActionType { get { return UIActionType.DisplayDocument; } }
		internal long DocumentID { get; set; }

		/// <exclude/>
		internal UIActionDisplayDocument(long documentID)
		{
			// The ID is stored as given, with no check for zero or negative values.
			this.DocumentID = documentID;
		}
	}
}
