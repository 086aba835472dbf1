using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a Unity 3.0 script that is available to the current user in the current application.
	/// </summary>
	public sealed class ViewAction : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		/// <summary>
		/// If true, the action will not appear in the user interface. However, it can still be invoked through API.
		/// </summary>
		/// <value><see langword="True"/> if the toolbar button should be hidden; otherwise <see langword="False"/>.</value>
		public bool Hide { get; set; }

		/// <summary>
		/// The primary unique identifier for the action.
		/// </summary>
		/// <value>The primary unique identifier for the script.</value>
		public long ID { get; internal set; }

		/// <summary>
		/// The name of the script the object represents.
		/// </summary>
		/// <value>The name of the script the object represents.</value>
		public string Name { get; internal set; }

		internal ViewAction(Meldanix.Unity.Application app ) : base(app)
		{
			// Actions start visible; a hidden action can still be called through the API.
			this.Hide = false;
		}
	}

	/// <exclude/>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public sealed class ViewActionList : NameOnlySearchableIndexedList<ViewAction>
	{
		/// <summary>
		/// Gets or sets a value indicating whether action buttons of all the <see cref="ViewAction"/> objects in this <see cref="ViewActionList"/> are hidden in the user interface.
		/// </summary>
		/// <value><see langword="True"/> if all the action buttons of this <see cref="ViewActionList"/> should be hidden; otherwise <see langword="False"/>.</value>
		public bool HideAll { get; set; }

		/// <summary>
		/// HideAll starts false. This list stores the flag; each action keeps its own Hide value.
		/// </summary>
		internal ViewActionList() : base() { }
	}
}
