namespace Meldanix.Data.DataProvider.DatabaseManagement {
	/// <summary>
	/// Provides an interface for caching IdentityColumns in a database table
	/// </summary>
	public interface IIdentityCache {
		/// <summary>
		/// Adds a set of IdentityColumns to the database, to avoid recalculation in the future
		/// </summary>
		/// <param name="identityColumn">A single IdentityColumn to be added. All fields must be populated, but only Name can be different.</param>
		void AddIdentityToCache(IdentityColumn identityColumn);
	}
}
