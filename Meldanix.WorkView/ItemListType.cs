using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView
{
	/// <summary>
	/// Specifies the type of user list.
	/// </summary>
	public enum ItemListType : long
	{
		/// <summary>
		/// Recently viewed objects and filters.
		/// </summary>
		RecentlyViewed = 0,

		/// <summary>
		/// Favorited objects and filters.
		/// </summary>
		Favorites = 1
	}
}
