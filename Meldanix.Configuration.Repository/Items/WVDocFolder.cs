/*
 * Represents a WorkView document folder as a repository item built on one rmdocfolder row plus any
 * number of rmdocfolderdoctype child rows. The folder's kind is not stored as a field; it is
 * derived from a script flag bit and the key map id on the main row. The static Create_ methods
 * build the rows, construct the item through RepositoryItemFactory, register it in the repository,
 * queue a create command and notify the owning class. Stock folders are separate in-memory items
 * that have no rows and no relationships. After a repository save, the foreign ids held in the
 * rows are remapped to their updated database ids.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.WVDocFolder)]
	[RepositoryItemScopedTo(RepositoryItemType.WVApplication)]
	public class WVDocFolder : RepositoryItem<rmdocfolder>, IWVDocFolder, IRepositoryItem, IComparable<IRepositoryItem>, IWVApplicationScope, IScope
	{
		/// <summary>
		/// Property-change argument objects are created once and shared, so that OnPropertyChanged
		/// and OnModifiedAsync receive consistent property names.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs Type = PropertyHelper.CreateEventArg((WVDocFolder o) => o.Type);

			public static readonly PropertyChangedEventArgs KeywordTypeMapID = PropertyHelper.CreateEventArg((WVDocFolder o) => o.KeywordTypeMapID);

			public static readonly PropertyChangedEventArgs DocumentTypeAssociations = PropertyHelper.CreateEventArg((WVDocFolder o) => o.DocumentTypeAssociations);

			public static readonly PropertyChangedEventArgs UniversalDocumentSource = PropertyHelper.CreateEventArg((WVDocFolder o) => o.UniversalDocumentSource);
		}

		/// <summary>
		/// A fixed, read-only folder with no stored rows; every relationship query returns a new
		/// empty list.
		/// </summary>
		public class StockDocFolder : IWVDocFolder, IRepositoryItem, IComparable<IRepositoryItem>, INotifyPropertyChanged
		{
			private IRepository _repository;

			private ItemID _id;

			private string _name;

			private string _displayName;

			ItemID IRepositoryItem.ID => _id;

			string IRepositoryItem.Name => _name;

			string IRepositoryItem.DisplayName => _displayName;

			public IRepository Repository => _repository;

			public RepositoryItemType RepositoryItemType => RepositoryItemType.WVDocFolder;

			WVFolderType IWVDocFolder.Type => WVFolderType.StockFolder;

			public StockDocFolder(IRepository repository, Meldanix.WorkView.StockDocFolder stockDocFolder, string name, string displayName)
			{
				Guard.VerifyArgumentNotNull(repository, "Repository");
				Guard.VerifyArgumentNotNull(name, "Name");
				Guard.VerifyArgumentNotNull(displayName, "DisplayName");
				_repository = repository;
				// The enum's integer value becomes the DatabaseID, and
				// FromIDIncludeStockFoldersAsync matches on that number alone.
				_id = new ItemID(RepositoryItemType.WVDocFolder, (int)stockDocFolder);
				_name = name;
				_displayName = displayName;
			}

			public event PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}

			public Task<string> GetNameAsync()
			{
				return Task.FromResult(_name);
			}

			public Task<string> GetDisplayNameAsync()
			{
				return Task.FromResult(_displayName);
			}

			public Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
			{
				return Task.FromResult((IEnumerable<IRepositoryItem>)new List<IRepositoryItem>());
			}

			public IEnumerable<IRepositoryItem> GetParents(params RepositoryItemType[] itemTypes)
			{
				return new List<IRepositoryItem>();
			}

			Task<IEnumerable<T>> IRepositoryItem.GetParentsAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
			{
				return Task.FromResult((IEnumerable<T>)new List<T>());
			}

			public IEnumerable<IRepositoryItem> GetChildren()
			{
				return new List<IRepositoryItem>();
			}

			public Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
			{
				return Task.FromResult(GetChildren());
			}

			public int CompareTo(IRepositoryItem other)
			{
				return _id.CompareTo(other.ID);
			}
		}

		/// <summary>
		/// Bits stored in rmdocfolder.flags; Create_FillFolderViaScriptAsync writes the raw value 1
		/// for FillViaScript.
		/// </summary>
		[System.Flags]
		private enum Flags : int
		{
			FillViaScript = 1
		}

		/// <summary>
		/// These accessors are passed to the base constructor so that it can read and write the id
		/// and name columns of the row.
		/// </summary>
		private static readonly Func<rmdocfolder, long> fnGetID = (rmdocfolder o) => o.docfolderid;

		private static readonly Action<rmdocfolder, long> fnSetID = delegate (rmdocfolder o, long v)
		{
			o.docfolderid = v;
		};

		private static readonly Func<rmdocfolder, string> fnGetName = (rmdocfolder o) => o.foldername;

		private static readonly Action<rmdocfolder, string> fnSetName = delegate (rmdocfolder o, string v)
		{
			o.foldername = v;
		};

		/// <summary>
		/// The script flag takes precedence over the key map. For example, flags=1 with keymapid=7
		/// gives FillFolderViaScript, flags=0 with keymapid=7 gives KeywordOnlyQuery, and flags=0
		/// with keymapid=0 gives DocumentTypeQuery.
		/// </summary>
		public WVFolderType Type
		{
			get
			{
				if (FlagUtility.IsFlagSet<Flags>(base.dataObject.flags, Flags.FillViaScript))
				{
					return WVFolderType.FillFolderViaScript;
				}
				if (base.dataObject.keymapid != 0)
				{
					return WVFolderType.KeywordOnlyQuery;
				}
				return WVFolderType.DocumentTypeQuery;
			}
		}

		public ItemID ClassID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, base.dataObject.classid);
			}
		}

		public ItemID KeywordTypeMapID
		{
			get
			{
				// A key map id of 0 means no map is set, and it is reported as ItemID.None rather
				// than as an id with value 0.
				if (base.dataObject.keymapid == 0L)
				{
					return ItemID.None;
				}
				return new ItemID(RepositoryItemType.WVAttributeKeyTypeMap, base.dataObject.keymapid);
			}
		}

		public DocumentSourceType UniversalDocumentSource
		{
			get
			{
				return (DocumentSourceType)(int)base.dataObject.universaldocsource;
			}
			set
			{
				base.dataObject.universaldocsource = (int)value;
			}
		}

		/// <summary>
		/// The pairs are produced lazily, so each enumeration re-reads the child rows and resolves
		/// them again. A row is skipped without notice when its document type or its key map cannot
		/// be found.
		/// </summary>
		public IEnumerable<Tuple<DocumentType, WVAttributeKeyTypeMap>> DocumentTypeAssociations
		{
			get
			{
				foreach (rmdocfolderdoctype row in GetDataObjects<rmdocfolderdoctype>())
				{
					// This call blocks the calling thread until the asynchronous lookup of the
					// document type completes.
					DocumentType dt = AsyncUtils.RunSynchronously(() => DocumentType.FromIDAsync(base.Repository, new ItemID(RepositoryItemType.WVDocType, row.itemtypenum), CancellationToken.None));
					if (dt != null)
					{
						WVAttributeKeyTypeMap keyMap = WVAttributeKeyTypeMap.FromID(base.Repository, new ItemID(RepositoryItemType.WVAttributeKeyTypeMap, row.keymapid));
						if (keyMap != null)
						{
							yield return Tuple.Create(dt, keyMap);
						}
					}
				}
			}
		}

		/// <summary>
		/// Marking the constructor obsolete as an error makes a direct call fail to compile; the
		/// Create_ methods obtain instances through RepositoryItemFactory.CreateAsync instead.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public WVDocFolder(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmdocfolder.Columns.DOCFOLDERID, rmdocfolder.Columns.FOLDERNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// A new list holding the two stock folders, All and Static, is built on every call, with
		/// names read from localized strings.
		/// </summary>
		public static IEnumerable<StockDocFolder> GetStockDocFolders(IRepository repository)
		{
			return new List<StockDocFolder>
			{
				new StockDocFolder(repository, Meldanix.WorkView.StockDocFolder.All, Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_ALL_NAME"), Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_ALL_DISPLAYNAME")),
				new StockDocFolder(repository, Meldanix.WorkView.StockDocFolder.Static, Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_STATIC_NAME"), Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_STATIC_DISPLAYNAME"))
			};
		}

		/// <summary>
		/// The dependencies depend on the folder kind: a keyword-only folder depends on its key
		/// map, and a document-type folder on every resolved type and map. A script folder has
		/// none. The HashSet removes duplicates, so a key map shared by several associations
		/// appears once.
		/// </summary>
		protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			HashSet<ItemID> dependencies = new HashSet<ItemID>();
			switch (Type)
			{
			case WVFolderType.KeywordOnlyQuery:
				if (KeywordTypeMapID != ItemID.None)
				{
					dependencies.Add(KeywordTypeMapID);
				}
				break;
			case WVFolderType.DocumentTypeQuery:
				foreach (Tuple<DocumentType, WVAttributeKeyTypeMap> dta in DocumentTypeAssociations)
				{
					if (dta != null && dta.Item1 != null && dta.Item2 != null)
					{
						dependencies.Add(dta.Item1.ID);
						dependencies.Add(dta.Item2.ID);
					}
				}
				break;
			}
			return Task.FromResult((IEnumerable<ItemID>)dependencies);
		}

		/// <summary>
		/// Replaces every association row, and throws when the folder is not a document-type query.
		/// Existing rows are reused when their (type id, key map id) pair matches, and sequence ids
		/// follow list order. For example, with existing {(5,9)} and the list [(5,9),(6,9)], the
		/// row (5,9) is reused with sequence 0 and a new row (6,9) gets sequence 1.
		/// </summary>
		public Task SetDocumentTypeAssociationsAsync(IEnumerable<Tuple<DocumentType, WVAttributeKeyTypeMap>> dtaList, CancellationToken cancellation)
		{
			if (Type != WVFolderType.DocumentTypeQuery)
			{
				throw new InvalidOperationException();
			}
			// ToDictionary throws ArgumentException if two existing rows share the same pair.
			Dictionary<Tuple<long, long>, rmdocfolderdoctype> existing = GetDataObjects<rmdocfolderdoctype>().ToDictionary((rmdocfolderdoctype o) => Tuple.Create(o.itemtypenum, o.keymapid));
			// All rows are removed first, so any pair that is absent from dtaList disappears once
			// the loop re-adds only the listed pairs.
			RemoveDataObjectsOfType<rmdocfolderdoctype>();
			long i = 0L;
			foreach (Tuple<DocumentType, WVAttributeKeyTypeMap> dta in dtaList)
			{
				Tuple<long, long> key = Tuple.Create(dta.Item1.DatabaseID, dta.Item2.DatabaseID);
				if (!existing.TryGetValue(key, out var dfdt))
				{
					dfdt = new rmdocfolderdoctype
					{
						itemtypenum = dta.Item1.DatabaseID
					};
				}
				// A reused row already holds this key map id, while a new row receives it here.
				dfdt.keymapid = dta.Item2.DatabaseID;
				dfdt.sequenceid = i;
				AddDataObject(dfdt);
				i++;
			}
			OnPropertyChanged(BindingEventArgs.DocumentTypeAssociations);
			return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.DocumentTypeAssociations.PropertyName, cancellation);
		}

		/// <summary>
		/// The steps run in a fixed order: allocate an id, build the row, construct the item,
		/// OnCreated, add it to the repository, queue the create command, notify the class. A
		/// nonzero keymapid with flags 0 makes Type report KeywordOnlyQuery.
		/// </summary>
		public static async Task<WVDocFolder> Create_KeywordOnlyQueryAsync(Repository repository, string name, WVClass cls, WVAttributeKeyTypeMap keyTypeMap, CancellationToken cancellation)
		{
			RepositoryItemData itemData = new RepositoryItemData();
			itemData.AddDataObject(new rmdocfolder
			{
				docfolderid = repository.AllocateNewID(RepositoryItemType.WVDocFolder),
				foldername = name,
				classid = cls.DatabaseID,
				keymapid = keyTypeMap.DatabaseID,
				flags = 0L
			}, "");
			WVDocFolder folder = await RepositoryItemFactory.CreateAsync<WVDocFolder>(repository, RepositoryItemType.WVDocFolder, itemData, cancellation);
			folder.OnCreated();
			await repository.AddRepositoryItemAsync(folder);
			// Null is passed here, whereas Create_FillFolderViaScriptAsync passes the class.
			await folder.AddCreateItemRepositoryCommandAsync(null);
			await cls.OnDocFolderAddedAsync(folder);
			return folder;
		}

		public static async Task<WVDocFolder> Create_DocumentTypeQueryAsync(Repository repository, string name, WVClass cls, List<Tuple<DocumentType, WVAttributeKeyTypeMap>> dtaList, CancellationToken cancellation)
		{
			RepositoryItemData itemData = new RepositoryItemData();
			itemData.AddDataObject(new rmdocfolder
			{
				docfolderid = repository.AllocateNewID(RepositoryItemType.WVDocFolder),
				foldername = name,
				classid = cls.DatabaseID,
				keymapid = 0L,
				flags = 0L
			}, "");
			// The index i counts from 0 in list order, so the first association gets sequenceid 0.
			long i = 0L;
			foreach (Tuple<DocumentType, WVAttributeKeyTypeMap> dta in dtaList)
			{
				itemData.AddDataObject(new rmdocfolderdoctype
				{
					itemtypenum = dta.Item1.DatabaseID,
					keymapid = dta.Item2.DatabaseID,
					sequenceid = i
				}, "");
				i++;
			}
			WVDocFolder folder = await RepositoryItemFactory.CreateAsync<WVDocFolder>(repository, RepositoryItemType.WVDocFolder, itemData, cancellation);
			folder.OnCreated();
			await repository.AddRepositoryItemAsync(folder);
			await folder.AddCreateItemRepositoryCommandAsync(null);
			await cls.OnDocFolderAddedAsync(folder);
			return folder;
		}

		public static async Task<WVDocFolder> Create_FillFolderViaScriptAsync(Repository repository, string name, WVClass cls, CancellationToken cancellation)
		{
			RepositoryItemData itemData = new RepositoryItemData();
			itemData.AddDataObject(new rmdocfolder
			{
				docfolderid = repository.AllocateNewID(RepositoryItemType.WVDocFolder),
				foldername = name,
				classid = cls.DatabaseID,
				keymapid = 0L,
				flags = 1L
			}, "");
			WVDocFolder folder = await RepositoryItemFactory.CreateAsync<WVDocFolder>(repository, RepositoryItemType.WVDocFolder, itemData, cancellation);
			folder.OnCreated();
			await repository.AddRepositoryItemAsync(folder);
			await folder.AddCreateItemRepositoryCommandAsync(cls);
			await cls.OnDocFolderAddedAsync(folder);
			return folder;
		}

		/// <summary>
		/// The folder is removed from the repository before its class is looked up. The class may
		/// be null, in which case the class notification is skipped, but the delete command is
		/// still queued with that null class.
		/// </summary>
		public static async Task DeleteAsync(WVDocFolder folder)
		{
			await folder.Repository.RemoveRepositoryItemAsync(folder);
			WVClass folderClass = await folder.GetClassAsync();
			if (folderClass != null)
			{
				await folderClass.OnDocFolderDeletedAsync(folder);
			}
			await folder.AddDeleteItemRepositoryCommandAsync(folderClass);
		}

		public async Task ChangeTypeToKeywordOnlyQueryAsync(ItemID keywordTypeMapID, CancellationToken cancellation)
		{
			// A null or None id is ignored when the folder is already keyword-only, which keeps
			// its current map.
			if (keywordTypeMapID != null && keywordTypeMapID != ItemID.None)
			{
				base.dataObject.keymapid = keywordTypeMapID.DatabaseID;
			}
			else if (Type != WVFolderType.KeywordOnlyQuery)
			{
				base.dataObject.keymapid = 0L;
			}
			base.dataObject.flags = FlagUtility.SetFlag<Flags>(base.dataObject.flags, Flags.FillViaScript, false);
			// Two modifications are reported, one for the Type property and one for the
			// KeywordTypeMapID property.
			await OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Type.PropertyName, cancellation);
			await OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.KeywordTypeMapID.PropertyName, cancellation);
		}

		public Task ChangeTypeToDocumentTypeQueryAsync(CancellationToken cancellation)
		{
			// Clearing both the key map and the flag makes Type report DocumentTypeQuery;
			// association rows are left as they are.
			base.dataObject.keymapid = 0L;
			base.dataObject.flags = FlagUtility.SetFlag<Flags>(base.dataObject.flags, Flags.FillViaScript, false);
			return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Type.PropertyName, cancellation);
		}

		public Task ChangeTypeToFillFolderViaScriptAsync(CancellationToken cancellation)
		{
			// Because the script flag takes precedence in Type, clearing keymapid here is not what
			// fixes the kind; it makes KeywordTypeMapID report None.
			base.dataObject.keymapid = 0L;
			base.dataObject.flags = FlagUtility.SetFlag<Flags>(base.dataObject.flags, Flags.FillViaScript, true);
			return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Type.PropertyName, cancellation);
		}

		/// <summary>
		/// This synchronous lookup returns null when the class id cannot be found.
		/// </summary>
		public WVClass Class
		{
			get
			{
				if (WVClass.TryFindByID(base.Repository, ClassID, out var wvClass))
				{
					return wvClass;
				}
				return null;
			}
		}

		public Task<WVClass> GetClassAsync()
		{
			return WVClass.TryFindByIDAsync(base.Repository, ClassID, CancellationToken.None);
		}

		public static Task<RepositoryItemList<WVDocFolder>> GetDocFoldersAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<WVDocFolder>(RepositoryItemType.WVDocFolder);
		}

		public static async Task<WVDocFolder> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			return await repository.TryGetRepositoryItemAsync<WVDocFolder>(id, cancellation);
		}

		public static async Task<IWVDocFolder> FromIDIncludeStockFoldersAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			// Stock folders are checked first by DatabaseID only, so any id whose number equals a
			// stock folder's enum value resolves to that stock folder.
			IWVDocFolder stockDocFolder = GetStockDocFolders(repository).FirstOrDefault((IWVDocFolder x) => x.ID.DatabaseID == id.DatabaseID);
			if (stockDocFolder != null)
			{
				return stockDocFolder;
			}
			return await repository.TryGetRepositoryItemAsync<WVDocFolder>(id, cancellation);
		}

		public static WVDocFolder FromID(Repository repository, ItemID id)
		{
			if (repository.TryGetRepositoryItem<WVDocFolder>(id, out var item))
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// Every change to an existing folder queues an update command that carries its class,
		/// looked up synchronously.
		/// </summary>
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			return AddUpdateItemRepositoryCommandAsync(Class);
		}

		/// <summary>
		/// After a save, ids that were changed in the repository are mapped to their updated
		/// database ids: the class id, the main key map id and each association row's key map id.
		/// </summary>
		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			base.dataObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, base.dataObject.classid);
			base.dataObject.keymapid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVAttributeKeyTypeMap, base.dataObject.keymapid);
			foreach (rmdocfolderdoctype dataObject in GetDataObjects<rmdocfolderdoctype>())
			{
				dataObject.keymapid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVAttributeKeyTypeMap, dataObject.keymapid);
			}
		}

		/// <summary>
		/// A folder counts as orphaned when it has no WVApplication parent.
		/// </summary>
		public bool IsOrphaned()
		{
			return !GetParents(RepositoryItemType.WVApplication).Any();
		}

		/// <summary>
		/// This property blocks the calling thread on GetApplicationIDsAsync.
		/// </summary>
		public IEnumerable<ItemID> ApplicationIDs => AsyncUtils.RunSynchronously(() => GetApplicationIDsAsync(CancellationToken.None));

		public async Task<IEnumerable<ItemID>> GetApplicationIDsAsync(CancellationToken cancellation)
		{
			IEnumerable<WVApplication> apps = await GetApplicationsAsync(cancellation);
			if (apps != null && apps.Any())
			{
				return apps.Select((WVApplication a) => a.ID);
			}
			return new List<ItemID>();
		}

		public IEnumerable<WVApplication> Applications => AsyncUtils.RunSynchronously(() => GetApplicationsAsync(CancellationToken.None));

		/// <summary>
		/// Applications are reached through the parent classes and de-duplicated by DatabaseID,
		/// keeping the order in which each first appears; a folder with no parent classes yields an
		/// empty list.
		/// </summary>
		public async Task<IEnumerable<WVApplication>> GetApplicationsAsync(CancellationToken cancellation)
		{
			List<WVApplication> apps = new List<WVApplication>();
			IEnumerable<WVClass> parents = await this.GetParentsAsync<WVClass>(cancellation, RepositoryItemType.WVClass);
			if (parents != null)
			{
				foreach (WVClass item in parents)
				{
					foreach (WVApplication app in await item.GetApplicationsAsync(cancellation))
					{
						if (!apps.Any((WVApplication a) => a.ID.DatabaseID == app.ID.DatabaseID))
						{
							apps.Add(app);
						}
					}
				}
			}
			return apps;
		}

		public bool IsScopedTo(ItemID applicationId)
		{
			// Each call resolves the applications again through the blocking ApplicationIDs
			// property, and the match uses ItemID equality.
			return ApplicationIDs.Contains(applicationId);
		}

		public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
		{
			return new ScopedToIdList(await GetApplicationIDsAsync(cancellation));
		}
	}
}
