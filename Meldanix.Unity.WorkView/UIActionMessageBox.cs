using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents an action to display a message box on the client side.
	/// </summary>
	public sealed class UIActionMessageBox : UIAction
	{
		/// <summary>
		/// Asks the client to show a message box with the stored text.
		/// </summary>
		internal override UIActionType UIActionType { get { return UIActionType.MessageBox; } }
		internal string Message { get; set; }

		/// <exclude/>
		internal UIActionMessageBox(string message)
		{
			// The text is stored as given; null and empty are accepted.
			this.Message = message;
		}
	}
}
