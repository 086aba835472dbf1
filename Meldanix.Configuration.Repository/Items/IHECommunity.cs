using System;

using FenteLor;

using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.MedicalRecords.IHE;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Exposes an IHE community record through the community data interface, with XDR and XDS
	/// support read from its flags.
	/// </summary>
	[RepositoryItem(RepositoryItemType.IHECommunity)]
	public class IHECommunity : RepositoryItem<ihecommunity>, ICommunityData
	{
		private static readonly Func<ihecommunity, long> fnGetID = o => o.ihecommunitynum;
		private static readonly Action<ihecommunity, long> fnSetID = (o, v) => o.ihecommunitynum = v;
		private static readonly Func<ihecommunity, string> fnGetName = o => o.ihecommunityname;
		private static readonly Action<ihecommunity, string> fnSetName = (o, v) => o.ihecommunityname = v;

		/// <summary>
		/// The ID for this <see cref="IHECommunity"/>.
		/// </summary>
		public long ID { get { return this.dataObject.ihecommunitynum; } }

		/// <summary>
		/// The community name for this <see cref="IHECommunity"/>.
		/// </summary>
		public string CommunityName { get { return this.dataObject.ihecommunityname; } }

		/// <summary>
		/// Determines if this <see cref="IHECommunity"/> is an XDR community.
		/// </summary>
		/// <returns>
		/// True if this <see cref="IHECommunity"/> supports XDR; otherwise false.
		/// </returns>
		public bool IsXDRCommunity { get { return OnBaseUtility.IsFlagSet(this.Flags, IHECommunityFlag.XDR); } }

		/// <summary>
		/// Determines if this <see cref="IHECommunity"/> is an XDS community.
		/// </summary>
		/// <returns>
		/// True if this <see cref="IHECommunity"/> supports XDS; otherwise false.
		/// </returns>
		public bool IsXDSCommunity { get { return OnBaseUtility.IsFlagSet(this.Flags, IHECommunityFlag.XDS); } }

		/// <summary>
		/// Both support checks test bits of this one column, so a community can report XDR and XDS
		/// at once.
		/// </summary>
		private long Flags { get { return this.dataObject.flags; } }

		public IHECommunity(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, ihecommunity.Columns.IHECOMMUNITYNUM, ihecommunity.Columns.IHECOMMUNITYNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}
