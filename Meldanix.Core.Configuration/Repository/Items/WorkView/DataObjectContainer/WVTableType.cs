namespace Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer
{
	/// <summary>
	/// The enumeration for the different Workview tables.
	/// </summary>
	public enum WVTableType
	{
		/// <summary>
		/// There is no table.
		/// </summary>
		None = 0,
		/// <summary>
		/// Creates a view for an extension.
		/// </summary>
		ExtensionView = 1,
		/// <summary>
		/// Creates an external table for an extension.
		/// </summary>
		ExtensionTable = 2,
		/// <summary>
		/// Creates a view to link to an external system.
		/// </summary>
		LinkedServerView = 3,
		/// <summary>
		/// Creates the standard WorkView system table.
		/// </summary>
		StandardTable = 4,
		/// <summary>
		/// Creates a many to many table.
		/// </summary>
		AssociationTable = 5
	}
}
