using System.Collections;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using System.Linq.Expressions;
using System;
using Meldanix.Configuration.Repository.Items.Helpers;
using System.Threading.Tasks;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents an Agenda Item Type in the Repository
	/// </summary>
	[RepositoryItem( RepositoryItemType.AgendaItemType )]
	public class AgendaItemType : RepositoryItem<amagendaitemtype>
	{
		#region Constructors

		/// <summary>
		/// Initialize a <see cref="AgendaItemType" /> instance.
        /// </summary>
		/// <remarks>
		/// Clients should use <see cref="RepositoryItemFactory"/> to create instances of newly instantiated <see cref="RepositoryItem"/>s. Use of this constructor will throw an obsolete warning/error.
		/// </remarks>
		/// <param name="repository">The repository from which the item was loaded</param>
		/// <param name="itemType">The type of the item</param>
		/// <param name="itemData">The data to populate the item with</param>
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public AgendaItemType( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, amagendaitemtype.Columns.AGENDAITEMTYPENUM, amagendaitemtype.Columns.AGENDAITEMTYPNAME, fnGetID, fnSetID, fnGetName, fnSetName )
		{
		}
		#endregion Constructors

		/// <summary>
		/// Gets all the Agenda text types associated with this Agenda item type
		/// </summary>
		public IEnumerable<IRepositoryItem> AgendaTextTypes => Repository.RelationshipManager.GetChildren<IRepositoryItem>( this, RelationshipKeys.Common.AgendaItemType.AgendaTextType );

		/// <summary>
		/// Retrieve all Agenda Item Types from the repository
		/// </summary>
		/// <param name="repository">Repository to query</param>
		public static Task<RepositoryItemList<AgendaItemType>> GetAgendaItemTypesAsync( Repository repository )
		{
			// Unlike the other item lookups that take a token, this one passes no cancellation
			// token.
			return repository.GetAllItemsAsync<AgendaItemType>(RepositoryItemType.AgendaItemType );
		}

		/// <summary>
		/// These accessors must address the same fields as the ID and name columns given to the
		/// base constructor, or IDs and names will disagree with the stored row.
		/// </summary>
		private static readonly Func<amagendaitemtype, long> fnGetID = ( o ) => o.agendaitemtypenum;
		private static readonly Action<amagendaitemtype, long> fnSetID = ( o, v ) => o.agendaitemtypenum = v;
		private static readonly Func<amagendaitemtype, string> fnGetName = ( o ) => o.agendaitemtypname;
		private static readonly Action<amagendaitemtype, string> fnSetName = ( o, v ) => o.agendaitemtypname = v;
	}
}
