/*
 * Wraps a generator-set data record as a repository item and manages its links to item generators
 * through the repository's relationship manager. CreateAsync allocates an ID, builds the record,
 * has RepositoryItemFactory create the item, runs OnCreated and then registers it with the
 * repository. Attach and detach go through the relationship manager and throw ArgumentException
 * when it reports no change. Any edit to an existing set issues an update command, and
 * VerifyLicensing checks every linked generator and builds a localized message naming those that
 * fail.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using static Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;
using RepositoryRelationshipKeys = Meldanix.Common.Core.Repository.RelationshipKeys;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.ItemGeneratorSet)]

	public class ItemGeneratorSet : RepositoryItem<wfgeneratorset>
	{
		#region Binding Args

		public class BindingEventArgs : RepositoryItemBindingEventArgs
		#pragma warning restore 1591
		{
			public static readonly System.ComponentModel.PropertyChangedEventArgs Description = CreateEventArg<ItemGeneratorSet, string>(o => o.Description);
		}
		#endregion


		#region Constructor
		/// <summary>
		/// The error flag on Obsolete makes direct calls a compile error, so creation goes through
		/// RepositoryItemFactory; the itemType argument is ignored and ItemGeneratorSet is always
		/// passed to the base.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public ItemGeneratorSet(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
			base(repository, RepositoryItemType.ItemGeneratorSet, itemData, wfgeneratorset.Columns.WFGENERATORSETNUM, wfgeneratorset.Columns.GENERATORSETNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
		#endregion

		#region Publics


		public string Description
		{
			get
			{
				return this.dataObject.generatorsetdesc;
			}
			// Passes the current value, the new value, a culture-sensitive comparison, a setter
			// delegate and the Description change argument to SetDataObjectProperty.
			set
			{
				this.SetDataObjectProperty(this.dataObject.generatorsetdesc,
					value, StringComparison.CurrentCulture,
					v => this.dataObject.generatorsetdesc = v, BindingEventArgs.Description);
			}
		}

		/// <summary>
		/// Linked generators are read on each access from the relationship manager under the
		/// ItemGeneratorSet-to-ItemGenerator key.
		/// </summary>
		public IEnumerable<ItemGenerator> ItemGenerators
		{
			get
			{
				return this.Repository.RelationshipManager.GetChildren<ItemGenerator>(this, RepositoryRelationshipKeys.Common.ItemGeneratorSet.ItemGenerator);
			}
		}
		#endregion

		#region Internal
		internal async Task AttachItemGeneratorAsync(global::Meldanix.Configuration.Repository.Items.ItemGenerator itemGenerator)
		{
			// A generator from another repository is rejected before any relationship change is
			// tried.
			if (Repository != itemGenerator.Repository)
				throw new ArgumentException($"Item Generator {itemGenerator.Name} does not belong in the " +
					$"same repository as Item Generator Set {this.Name}");

			// A false result from TryAddChildAsync is reported as the generator already being in
			// this set.
			if (!await Repository.RelationshipManager.TryAddChildAsync(this, itemGenerator, RepositoryRelationshipKeys.Common.ItemGeneratorSet.ItemGenerator))
				throw new ArgumentException($"Item Generator Set {this.Name} already contains Item Generator {itemGenerator.Name}");
		}

		#pragma warning disable TT0232
		internal async Task DetachItemGeneratorAsync(global::Meldanix.Configuration.Repository.Items.ItemGenerator itemGenerator)
		#pragma warning restore TT0232
		{

			// A false result from RemoveChildAsync is reported as the generator not being in this
			// set.
			if (!await Repository.RelationshipManager.RemoveChildAsync(this, itemGenerator, RepositoryRelationshipKeys.Common.ItemGeneratorSet.ItemGenerator))
				throw new ArgumentException($"Item Generator Set {this.Name} does no contain Item Generator {itemGenerator.Name}");


		}
		#endregion

		#region Static Public

		internal static async Task<ItemGeneratorSet> CreateAsync(Repository repository, string name, string description, CancellationToken cancellation)
		{
			var itemID = repository.AllocateNewID(RepositoryItemType.ItemGeneratorSet);
			var repositoryItemData = new RepositoryItemData();
			var dataObject = new wfgeneratorset()
			{
				wfgeneratorsetnum = itemID,
				generatorsetdesc = description,
				generatorsetname = name,
			};

			repositoryItemData.AddDataObject(dataObject);


			// The record is wrapped in RepositoryItemData first because the factory builds the
			// item from that data.
			var itemGeneratorSet = await RepositoryItemFactory.CreateAsync<ItemGeneratorSet>(repository, RepositoryItemType.ItemGeneratorSet, repositoryItemData, cancellation);

			itemGeneratorSet.OnCreated();

			// The item is added to the repository only after OnCreated has run on it.
			await repository.AddRepositoryItemAsync(itemGeneratorSet);

			return itemGeneratorSet;
		}

		public static Task<RepositoryItemList<ItemGeneratorSet>> GetItemGeneratorSetsAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<ItemGeneratorSet>(RepositoryItemType.ItemGeneratorSet);
		}

		#endregion
		public bool VerifyLicensing(out string messageContent)
		{
			// Set up front so the out value is assigned even when every generator passes.
			messageContent = "";
			List<string> itemsWithNoLicense = new List<string>();
			foreach (ItemGenerator itemGenerator in ItemGenerators)
			{
				if (!itemGenerator.VerifyLicensing())
				{
					itemsWithNoLicense.Add(itemGenerator.DisplayName);
				}
			}
			if (itemsWithNoLicense.HasItems())
			{
				// With failing generators A and B, the list becomes 'A' and 'B' joined by the
				// localized separator plus a space, then placed into the localized no-license
				// message.
				messageContent = string.Format(Localization.Strings.GetString("STR_OS_ITEM_GEN_SET_HAS_NO_LIC"),
					string.Join(Localization.Strings.GetString("STR_ENUMERATION_SEPARATOR") + " ",
					itemsWithNoLicense.Select(i => "'" + i + "'")));
				return false;
			}
			return true;
		}

		#region Overrides

		#pragma warning disable TT1139
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		#pragma warning restore TT1139
		{
			// Every change runs one UpdateGeneratorSetCommand for the whole set, whatever
			// changeType or propertyName is.
			return this.Repository.ExecuteCommandAsync(new UpdateGeneratorSetCommand(this), cancellation);
		}
		#endregion

		#region Function Delegates

		/// <summary>
		/// These static delegates are handed to the base constructor so it can read and write the
		/// ID and name columns of the record.
		/// </summary>
		static readonly Func<wfgeneratorset, long> fnGetID = o => o.wfgeneratorsetnum;
		static readonly Action<wfgeneratorset, long> fnSetID = (o, v) => o.wfgeneratorsetnum = v;
		static readonly Func<wfgeneratorset, string> fnGetName = o => o.generatorsetname;
		static readonly Action<wfgeneratorset, string> fnSetName = (o, v) => o.generatorsetname = v;
		#endregion
	}
}
