using System;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents ChartMetaDataExt configuration item
	/// </summary>
	[RepositoryItem( RepositoryItemType.ChartMetadataExt )]
	public class ChartMetaDataExt : RepositoryItem<chartmetadataext>
	{
		#region Constructors

		/// <inheritdoc />
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public ChartMetaDataExt( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, chartmetadataext.Columns.FIELDNUM ) { }

		#endregion Constructors

		/// <summary>
		/// The database's field num, which corresponds to the <see cref="RepositoryItemType.LaunchSetting"/>'s <see cref="LaunchSetting.FieldNum"/>.
		/// </summary>
		/// <remarks>
		/// Since <see cref="ItemID.Num"/> is a <see langword="long"/>, we can make this a <see langword="long"/>.
		/// </remarks>
		public long Fieldnum => dataObject.fieldnum;

		/// <summary>
		/// Check to see if the flags property contains the ASSIGNING AUTHORITY flag.
		/// </summary>
		public bool UsesAssigningAuthority => Meldanix.Common.OnBaseUtility.IsFlagSet( dataObject.flags, ChartMetaDataExtensionFlagTypes.UsesAssigningAuthority );
	}
}
