/*
 * Wraps a businesscalendar data row as a repository item registered under the Calendar type. The
 * base constructor receives the calendar's ID and name columns plus static accessor delegates, so
 * it can read and write those two values on the row. The item exposes the linked institution as an
 * ItemID and offers a static lookup for all calendars.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents calendar configuration item
	/// </summary>
	[RepositoryItem( RepositoryItemType.Calendar )]
	public class Calendar : RepositoryItem<businesscalendar>
	{
		#region Constructors

		/// <inheritdoc />
		[System.Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public Calendar( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, businesscalendar.Columns.WCALNUM, businesscalendar.Columns.WCALNAME, fnGetID, fnSetID, fnGetName, fnSetName ) { }

		#endregion Constructors

		/// <summary>
		/// The <see cref="ItemID" /> of the associated <see cref="RepositoryItemType.Institution" />.
		/// </summary>
		public ItemID InstitutionID => GetDataObjectPropertyAsItemID(RepositoryItemType.Institution, dataObject.institution );

		/// <summary>
		/// Retrieves all Calendars from the repository.
		/// </summary>
		/// <param name="repository">Repository to query</param>
		public static Task<RepositoryItemList<Calendar>> GetCalendarsAsync( Repository repository )
		{
			// Returns the repository's task directly, so the caller awaits the list of items
			// stored under the Calendar type.
			return repository.GetAllItemsAsync<Calendar>( RepositoryItemType.Calendar );
		}

		/// <summary>
		/// Static, so every Calendar instance shares one delegate; the base constructor uses it to
		/// read the item's ID from wcalnum.
		/// </summary>
		private static readonly System.Func<businesscalendar, long> fnGetID = ( o ) => o.wcalnum;
		private static readonly System.Action<businesscalendar, long> fnSetID = ( o, v ) => o.wcalnum = v;
		/// <summary>
		/// The name pair maps to wcalname, the same column passed to the base constructor as the
		/// name column.
		/// </summary>
		private static readonly System.Func<businesscalendar, string> fnGetName = ( o ) => o.wcalname;
		private static readonly System.Action<businesscalendar, string> fnSetName = ( o, v ) => o.wcalname = v;
	}
}
