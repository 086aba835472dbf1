using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a WorkView object.
	/// </summary>
	public sealed class View : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		private ViewActionList _viewActions;

		/// <summary>
		/// Gets the array of the actions available to the View.
		/// </summary>
		/// <value>The actions available to the View.</value>
		public ViewActionList Actions
		{
			// Created empty on first read, so Actions never returns null even when none were set.
			get { return _viewActions ?? (_viewActions = new ViewActionList()); }
			internal set { _viewActions = value; }
		}

		/// <summary>
		/// The primary unique identifier for the view.
		/// </summary>
		/// <value>The primary unique identifier for the view.</value>
		public long ID { get; internal set; }

		/// <summary>
		/// The name of the view item.
		/// </summary>
		/// <value>The name of the view item.</value>
		public string Name { get; internal set; }

		/// <summary>
		/// ID and Name are set later by internal code; the constructor leaves them at 0 and null.
		/// </summary>
		internal View(Meldanix.Unity.Application app ) : base(app ) { }
	}

	/// <exclude/>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public sealed class ViewList : NameOnlySearchableIndexedList<View>
	{
		/// <summary>
		/// The internal constructor means only this library creates view lists.
		/// </summary>
		internal ViewList():base(){}
	}
}
