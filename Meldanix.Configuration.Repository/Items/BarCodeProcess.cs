using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents BarCodeProcess configuration item
	/// </summary>
	[RepositoryItem( RepositoryItemType.BarCodeProcess )]
	public class BarCodeProcess : RepositoryItem<scanfiledesc>
	{
		#region Constructors

		/// <inheritdoc />
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public BarCodeProcess( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, scanfiledesc.Columns.SCANFILENUM, scanfiledesc.Columns.SCANFILENAME ) { }

		#endregion Constructors
	}
}
