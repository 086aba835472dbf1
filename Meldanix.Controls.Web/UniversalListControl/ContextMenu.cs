#region Imports

using Meldanix.Applications.Web;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is a dummy class, which exists to allow us to pass a generic ContextMenu param
	/// as the 3rd (contextMenu) argument of UniversalListControl.
	/// </summary>
	public class ContextMenu : MeldanixWebControl
	{
	}
}
