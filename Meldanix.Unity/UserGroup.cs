namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a Unity user group, which enables administrators to group users for easier maintenance
	/// of the user (such as when assigning a work queue or configuring a backup shift schedule).
	/// </summary>
	/// <remarks>
	/// Users in a Unity repository are associated with one or more user groups. If a user is associated with more than
	/// one group, one group is designated as the user's primary user group.
	/// Security keywords can be associated with primary and secondary user groups. User group permissions are not
	/// supported; no functionality in Unity is permissions-specific to a user group.
	/// </remarks>
	public sealed class UserGroup : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Constructors

		/// <summary>
		/// Instances are built internally, with ID and Name filled in by the lookup code.
		/// </summary>
		internal UserGroup(Application app) : base(app)
		{
		}

		#endregion Constructors

		#region Properties
		
		/// <summary>
		/// Returns the user group ID.
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// Returns the user group name.
		/// </summary>
		public string Name { get; internal set; }

		#endregion Properties
	}
}
