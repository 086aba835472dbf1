/*
 * Wraps a meeting-type record as a repository item. Its agenda item types come from the
 * relationship manager as plain IRepositoryItem children, and its security entries are the
 * amsecurity records held in the same item data. A static helper lists every meeting type in the
 * repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using System.Collections;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;
using RepositoryRelationshipKeys = Meldanix.Common.Core.Repository.RelationshipKeys;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.MeetingType)]
	public class MeetingType : RepositoryItem<ammeetingtype>
	{
		#region Constructor
		/// <summary>
		/// The error flag on Obsolete makes direct calls a compile error, so RepositoryItemFactory
		/// must build the item.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public MeetingType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
			base(repository, itemType, itemData, ammeetingtype.Columns.AMMEETINGTYPENUM, ammeetingtype.Columns.AMMEETINGTYPENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
		#endregion

		public IEnumerable<IRepositoryItem> AgendaItemTypes
		{
			get
			{
				// Children are returned as IRepositoryItem rather than a concrete type and are
				// read again on each access.
				return Repository.RelationshipManager.GetChildren<IRepositoryItem>(this, RepositoryRelationshipKeys.Common.MeetingType.AgendaItemType);
			}
		}

		public IEnumerable<amsecurity> MeetingTypeSecurityList
		{
			get 
			{
				// Reads the amsecurity records stored with this item's data rather than going
				// through the relationship manager.
				return GetDataObjects<amsecurity>();
			}
		}

		#region Static Publics
		public static Task<RepositoryItemList<MeetingType>> GetMeetingTypesAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<MeetingType>(RepositoryItemType.MeetingType);
		}
		#endregion
		#region Function Delegates
		/// <summary>
		/// These static delegates are passed to the base constructor so it can read and write the
		/// ID and name columns of the record.
		/// </summary>
		static readonly Func<ammeetingtype, long> fnGetID = o => o.ammeetingtypenum;
		static readonly Action<ammeetingtype, long> fnSetID = (o, v) => o.ammeetingtypenum = v;
		static readonly Func<ammeetingtype, string> fnGetName = o => o.ammeetingtypename;
		static readonly Action<ammeetingtype, string> fnSetName = (o, v) => o.ammeetingtypename = v;
		#endregion
	}
}
