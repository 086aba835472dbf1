/*
 * Wraps one rmdoctypeassociation row as a repository item that links a WorkView class, or for
 * keyword-set links a WorkView filter, to a document type, electronic form or unity form.
 * Properties read the row's fields directly. Setters write through SetDataObjectProperty or
 * SetDataObjectFlagsProperty, each with its matching BindingEventArgs entry. Lookups of related
 * items are async, and each has a synchronous property that blocks on it. CreateAsync picks the
 * association type, numbers the new link after the class's existing ones and registers it; later
 * edits run an update command, and saves remap stored database IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
	using Meldanix.Common;
	using Meldanix.Common.Core.Configuration;
	using Meldanix.Common.Core.OnBaseStudio;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Utility;
	using Meldanix.Configuration.Repository;
	using Meldanix.Configuration.Repository.Items.Helpers;
	using Meldanix.Data;
	using FenteLor;
	using Meldanix.Workflow;
	using Meldanix.WorkView;

	[RepositoryItem(RepositoryItemType.DocumentTypeAssociation)]
	public class WVDocTypeAssociation : RepositoryItem<rmdoctypeassociation>
	{
		/// <summary>
		/// Hands the base class the ID and name columns plus the four static accessors, so it can
		/// read and set this row's key and name.
		/// </summary>
		public WVDocTypeAssociation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, (string)(DatabaseColumn)rmdoctypeassociation.Columns.DOCTYPEASSOCID, (string)(DatabaseColumn)rmdoctypeassociation.Columns.RMNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		#region Public Properties

		public WVAttributeKeyTypeMap KeywordTypeMap
		{
			get
			{
				// Blocks the calling thread until the async lookup completes;
				// CancellationToken.None means this path cannot be cancelled.
				return AsyncUtils.RunSynchronously(() => this.GetKeywordTypeMapAsync(CancellationToken.None));
			}
		}
		public Task<WVAttributeKeyTypeMap> GetKeywordTypeMapAsync(CancellationToken cancellation)
			=> WVAttributeKeyTypeMap.FromIDAsync(this.Repository, new ItemID(RepositoryItemType.DocumentKeywordTypeMap, this.dataObject.keymapid), cancellation);

		public ItemID KeywordTypeMapID
		{
			get { return this.GetDataObjectPropertyAsItemID(RepositoryItemType.DocumentKeywordTypeMap, this.dataObject.keymapid); }
			// Only the map's database ID is stored; the change is announced with the
			// KeywordTypeMapID event args.
			set { this.SetDataObjectProperty(this.dataObject.keymapid, value, v => this.dataObject.keymapid = v, BindingEventArgs.KeywordTypeMapID); }
		}
		public AssociationType Type
		{
			get
			{
				// A plain cast of the stored long with no range check, so an unknown stored number
				// still yields an AssociationType value and matches no case in the switches below.
				return (AssociationType)this.dataObject.associationtype;
			}
			set
			{
				this.SetDataObjectProperty(this.dataObject.associationtype, (long)value, v => this.dataObject.associationtype = v, WVDocTypeAssociation.BindingEventArgs.Type);
			}
		}

		public bool AutoAttach
		{
			// Each of these flag properties tests or sets a single bit in the shared flags field,
			// so setting one leaves the other bits unchanged.
			get { return FlagUtility.IsFlagSet(this.dataObject.flags, DocTypeAssociationFlags.AutoAttachFormForIndexing); }
			set { this.SetDataObjectFlagsProperty(this.dataObject.flags, DocTypeAssociationFlags.AutoAttachFormForIndexing, value, v => this.dataObject.flags = v, WVDocTypeAssociation.BindingEventArgs.AutoAttach); }
		}

		public bool MultipleInstanceToSingleAttribute
		{
			// This option has no bit of its own (the setter passes None): it reads true when none
			// of the other multiple-instance options is set, so a link with flags of 0 reports
			// true here.
			get { return !this.MultipleKeyWordToSeperateAttribute && !this.NewObjectForEachKeyWord && !this.NewObjectForEachKeyWordGroups; }
			set { this.SetDataObjectFlagsProperty(this.dataObject.flags, DocTypeAssociationFlags.None, value, v => this.dataObject.flags = v, WVDocTypeAssociation.BindingEventArgs.MultipleInstanceToSingleAttribute); }
		}

		public bool MultipleKeyWordToSeperateAttribute
		{
			get { return FlagUtility.IsFlagSet(this.dataObject.flags, DocTypeAssociationFlags.MultipleKeywordToSeparateAttribute); }
			set { this.SetDataObjectFlagsProperty(this.dataObject.flags, DocTypeAssociationFlags.MultipleKeywordToSeparateAttribute, value, v => this.dataObject.flags = v, WVDocTypeAssociation.BindingEventArgs.MultipleKeyWordToSeperateAttribute); }
		}

		public bool NewObjectForEachKeyWord
		{
			get { return FlagUtility.IsFlagSet(this.dataObject.flags, DocTypeAssociationFlags.AlwaysNewObject); }
			set { this.SetDataObjectFlagsProperty(this.dataObject.flags, DocTypeAssociationFlags.AlwaysNewObject, value, v => this.dataObject.flags = v, WVDocTypeAssociation.BindingEventArgs.NewObjectForEachKeyWord); }
		}

		public bool NewObjectForEachKeyWordGroups
		{
			get { return FlagUtility.IsFlagSet(this.dataObject.flags, DocTypeAssociationFlags.AlwaysNewObjectForKeywordGroup); }
			set { this.SetDataObjectFlagsProperty(this.dataObject.flags, DocTypeAssociationFlags.AlwaysNewObjectForKeywordGroup, value, v => this.dataObject.flags = v, WVDocTypeAssociation.BindingEventArgs.NewObjectForEachKeyWordGroups); }
		}

		/// <summary>
		/// Raw database number, not wrapped in an ItemID, unlike the other ID properties.
		/// </summary>
		public long KeySetTableNum
		{
			get { return this.dataObject.keysettablenum; }
			set { this.SetDataObjectProperty(this.dataObject.keysettablenum, value, v => this.dataObject.keysettablenum = v, BindingEventArgs.KeySetTableNum); }
		}

		public long KeyTypeNum
		{
			get { return this.dataObject.keytypenum; }
			set { this.SetDataObjectProperty(this.dataObject.keytypenum, value, v => this.dataObject.keytypenum = v, BindingEventArgs.KeyTypeNum); }
		}

		public ItemID DocumentTypeID
		{
			get
			{
				// The value depends on Type; see GetDocumentTypeIDAsync.
				return AsyncUtils.RunSynchronously(() => this.GetDocumentTypeIDAsync(CancellationToken.None));
			}
			set
			{

				// Always writes itemtypenum. For a unity-form association the getter ignores that
				// field and asks the unity form instead, so this setter does not change what the
				// getter returns there.
				this.SetDataObjectProperty(this.dataObject.itemtypenum, value, v => this.dataObject.itemtypenum = v, WVDocTypeAssociation.BindingEventArgs.DocumentTypeID);
			}
		}

		public async Task<ItemID> GetDocumentTypeIDAsync(CancellationToken cancellation)
		{
			// Unity-form links hold no document type of their own, so the document type is taken
			// from the linked unity form. For other links, itemtypenum values of -101 and -102
			// resolve as electronic-form document types, and any other value resolves as an
			// ordinary document type.
			if (this.Type == AssociationType.UnityFormAssociation)
			{
				var unityForm = await this.GetUnityFormAsync(cancellation).ConfigureAwait(false);
				// When the unity form cannot be found, the result is null rather than an
				// exception.
				return unityForm != null ? unityForm.DocumentTypeID : null;
			}
			else if (this.dataObject.itemtypenum == -101L || this.dataObject.itemtypenum == -102L)
				return this.GetDataObjectPropertyAsItemID(RepositoryItemType.ElectronicFormDocumentType, this.dataObject.itemtypenum);
			else
				return this.GetDataObjectPropertyAsItemID(RepositoryItemType.DocumentType, this.dataObject.itemtypenum);
		}

		public DocumentType DocumentType
		{
			get { return AsyncUtils.RunSynchronously(() => this.GetDocumentTypeAsync(CancellationToken.None)); }
		}

		public async Task<DocumentType> GetDocumentTypeAsync(CancellationToken cancellation)
		{
			// Resolves the ID first, so the Type-dependent rules above also decide which document
			// type is loaded.
			var dtId = await this.GetDocumentTypeIDAsync(cancellation).ConfigureAwait(false);
			return await DocumentType.FromIDAsync(this.Repository, dtId, cancellation);
		}

		public ItemID UnityFormID
		{
			// Read from ufformnum, the field CreateAsync fills only for unity-form associations.
			get { return this.GetDataObjectPropertyAsItemID(RepositoryItemType.UnityForm, this.dataObject.ufformnum); }
			set { this.SetDataObjectProperty(this.dataObject.ufformnum, value, v => this.dataObject.ufformnum = v, BindingEventArgs.UnityFormID); }
		}

		public UnityForm UnityForm
		{
			get { return AsyncUtils.RunSynchronously(() => this.GetUnityFormAsync(CancellationToken.None)); }
		}

		public Task<UnityForm> GetUnityFormAsync(CancellationToken cancellation)
			=> UnityForm.FromIDAsync(this.Repository, this.UnityFormID, cancellation);

		public ItemID KeyID
		{
			get
			{
				ItemID result = null;

				// The type decides how rmobjectkey is read. Document, eform and unity-form links
				// point at a WorkView class, and keyword-set links point at a WorkView filter. Any
				// other type leaves the result null.
				switch (this.Type)
				{
					case AssociationType.DocumentTypeAssociation:
					case AssociationType.EFormDocTypeAssociation:
					case AssociationType.UnityFormAssociation:
						result = this.GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewClass, this.dataObject.rmobjectkey);
						break;
					case AssociationType.KeywordSetAssociation:
						result = this.GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewFilter, this.dataObject.rmobjectkey);
						break;
				}

				return result;
			}
		}

		public RepositoryItem KeyItem
		{
			get { return AsyncUtils.RunSynchronously(() => this.GetKeyItemAsync(CancellationToken.None)); }
		}
		public async Task<RepositoryItem> GetKeyItemAsync(CancellationToken cancellation)
		{
			var keyId = this.KeyID;
			RepositoryItem result = null;
			// The repository is queried only when KeyID produced an ID. TryGet is used, so a
			// missing item gives null.
			if (keyId != null)
				result = await this.Repository.TryGetRepositoryItemAsync<RepositoryItem>(keyId, cancellation);
			return result;
		}

		public WVClass Class
		{
			get { return AsyncUtils.RunSynchronously(() => this.GetClassAsync(CancellationToken.None)); }
		}

		public async Task<WVClass> GetClassAsync(CancellationToken cancellation)
		{
			// For class-based links, the key item itself is returned when it is a WVClass. For
			// keyword-set links, the class is found through the filter. A key item of an
			// unexpected type, or a missing filter, yields null through the "as" casts.
			switch (this.Type)
			{
				case AssociationType.DocumentTypeAssociation:
				case AssociationType.EFormDocTypeAssociation:
				case AssociationType.UnityFormAssociation:
					return await GetKeyItemAsync(cancellation) as WVClass;
				case AssociationType.KeywordSetAssociation:
					var filter = await GetKeyItemAsync(cancellation) as WVFilter;
					if (filter != null)
						return await filter.GetClassAsync(cancellation);
					break;
			}
			return null;
		}
		#endregion

		#region CRUD

		public static Task<RepositoryItemList<WVDocTypeAssociation>> GetDTAsAsync(Repository repository, CancellationToken cancellation)
		{
			// Returns every association in the repository, not only those of one class.
			return repository.GetAllItemsAsync<WVDocTypeAssociation>(RepositoryItemType.DocumentTypeAssociation, cancellation);
		}

		public static WVDocTypeAssociation FromID(Repository repository, ItemID id)
		{
			// Synchronous lookup that returns null instead of throwing when no association has
			// this ID.
			return repository.TryGetRepositoryItem<WVDocTypeAssociation>(id, out WVDocTypeAssociation dta)
				? dta : null;
		}

		internal static async Task<WVDocTypeAssociation> CreateAsync(Repository repository, string name, ItemID classID, ItemID documentOrFormTypeID, ItemID keyTypeMapID, ItemID keyWord, ItemID keyWordRecord, long flags, bool isDocumentTypeAssociation, CancellationToken cancellation)
		{
			// The target is loaded first because its electronic-form flags decide the association
			// type.
			var documentType = await DocumentType.FromIDAsync(repository, documentOrFormTypeID, cancellation);

			AssociationType assocType = AssociationType.DocumentTypeAssociation;

			// When isDocumentTypeAssociation is true, the type stays DocumentTypeAssociation
			// whatever the target is.
			if (!isDocumentTypeAssociation)
			{
				if (documentType != null)
				{
					// A non-electronic document type also keeps DocumentTypeAssociation.
					if (documentType.IsElectronicForm || documentType.IsVirtualElectronicForm)
						assocType = AssociationType.EFormDocTypeAssociation;
				}
				else
				{
					// If no document type has this ID, the ID is tried as a unity form. If that
					// also fails, the type stays DocumentTypeAssociation.
					var unityForm = await UnityForm.FromIDAsync(repository, documentOrFormTypeID, cancellation);
					if (unityForm != null)
					{
						assocType = AssociationType.UnityFormAssociation;
                        documentType = await DocumentType.FromIDAsync(repository, unityForm.DocumentTypeID, cancellation);
                    }
				}
			}

			long sequence = 0;

			// get the class
			var repositoryClass = await WVClass.FromIDAsync(repository, classID, cancellation);
			// Plain links are numbered among the class's DocTypeAssociations, and eform and
			// unity-form links among its FormDocTypeAssociations. For example, existing sequences
			// 1 and 3 give the new link 4, and an empty list gives 1. Gaps are never reused.
			// classID must resolve to a class, because repositoryClass is dereferenced here.
			if (assocType == AssociationType.DocumentTypeAssociation)
			{
				if (repositoryClass.DocTypeAssociations.Any())
					sequence = repositoryClass.DocTypeAssociations.Max(o => o.Sequence);
			}
			else
			{
				if (repositoryClass.FormDocTypeAssociations.Any())
					sequence = repositoryClass.FormDocTypeAssociations.Max(o => o.Sequence);
			}

			// set the rmdoctypeassociation properties
			var doctypeAssociation = new rmdoctypeassociation
			{
				doctypeassocid = repository.AllocateNewID(RepositoryItemType.DocumentTypeAssociation),
				rmobjectkey = classID.DatabaseID,
				sequenceid = sequence + 1,
				keymapid = keyTypeMapID.DatabaseID,
				associationtype = (long)assocType,
				rmname = name,
				flags = flags
			};

			// keyWord wins over keyWordRecord. If both are given, only keytypenum is set, and if
			// neither is given, both fields keep their defaults.
			if (keyWord != null)
			{
				doctypeAssociation.keytypenum = keyWord.DatabaseID;
			}
			else if (keyWordRecord != null)
			{
				doctypeAssociation.keysettablenum = keyWordRecord.DatabaseID;
			}

			// The target ID lands in itemtypenum for document and eform links, and in ufformnum
			// for unity-form links, matching where the getters above look.
			switch (assocType)
			{
				case AssociationType.DocumentTypeAssociation:
				case AssociationType.EFormDocTypeAssociation:
					doctypeAssociation.itemtypenum = documentOrFormTypeID.DatabaseID;
					break;
				case AssociationType.UnityFormAssociation:
					doctypeAssociation.ufformnum = documentOrFormTypeID.DatabaseID;
					break;
			}

			RepositoryItemData data = new RepositoryItemData();
			// The factory builds the item from this bag of data objects, which holds only the new
			// row.
			data.AddDataObject(doctypeAssociation);

			var dta = await RepositoryItemFactory.CreateAsync<WVDocTypeAssociation>(
				repository,
				RepositoryItemType.DocumentTypeAssociation,
				data,
				cancellation);
			// OnCreated runs on the new item before it is added to the repository.
			dta.OnCreated();
			await repository.AddRepositoryItemAsync(dta);
			return dta;
		}

		internal static Task DeleteAsync(WVDocTypeAssociation dta)
		{
			// Delete item
			return dta.Repository.RemoveRepositoryItemAsync(dta);
		}

		#endregion CRUD

		#region Internal methods

		internal void SetSequence(long sequence)
		{
			// Writes the field directly rather than through SetDataObjectProperty like the public
			// setters, and BindingEventArgs has no Sequence entry.
			dataObject.sequenceid = sequence;
		}
		#endregion

		#region Internal Update Methods

		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			// Every kind of change to any property runs the same update command, passing this link
			// and its class. The class is resolved synchronously through the Class property.
			return this.Repository.ExecuteCommandAsync(new Commands.WorkView.UpdateDocTypeAssociationCommand(this, this.Class), cancellation);
		}

		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// After a save, stored database IDs can be replaced. keymapid is always remapped, and
			// rmobjectkey is remapped as a class or a filter according to Type, matching KeyID.
			dataObject.keymapid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.DocumentKeywordTypeMap, dataObject.keymapid);
			switch (this.Type)
			{
				case AssociationType.DocumentTypeAssociation:
				case AssociationType.EFormDocTypeAssociation:
				case AssociationType.UnityFormAssociation:
					dataObject.rmobjectkey = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.rmobjectkey);
					break;
				case AssociationType.KeywordSetAssociation:
					dataObject.rmobjectkey = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewFilter, dataObject.rmobjectkey);
					break;
			}
		}
		#endregion
		#region GetItemNameAsync

		/// <summary>
		/// Static, so one set of accessors is shared by every instance; the constructor passes them
		/// to the base class.
		/// </summary>
		private static readonly Func<rmdoctypeassociation, long> fnGetID = (rmdoctypeassociation o) => o.doctypeassocid;
		private static readonly Action<rmdoctypeassociation, long> fnSetID = (rmdoctypeassociation o, long v) => { o.doctypeassocid = v; };
		private static readonly Func<rmdoctypeassociation, string> fnGetName = (rmdoctypeassociation o) => o.rmname;
		private static readonly Action<rmdoctypeassociation, string> fnSetName = (rmdoctypeassociation o, string v) => { o.rmname = v; };

		#endregion

		/// <summary>
		/// Helper class for getting Binding Event Args for properties on WVDocTypeAssociation.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			/// <summary>
			/// Built once from property expressions; the setters above pass these instances so that
			/// listeners receive a fixed property name.
			/// </summary>
			public static readonly System.ComponentModel.PropertyChangedEventArgs DocumentTypeID
				= PropertyHelper.CreateEventArg<WVDocTypeAssociation, ItemID>(o => o.DocumentTypeID);
			public static readonly System.ComponentModel.PropertyChangedEventArgs KeywordTypeMapID
				= PropertyHelper.CreateEventArg<WVDocTypeAssociation, ItemID>(o => o.KeywordTypeMapID);
			public static readonly System.ComponentModel.PropertyChangedEventArgs UnityFormID
				= PropertyHelper.CreateEventArg<WVDocTypeAssociation, ItemID>(o => o.UnityFormID);

			public static readonly System.ComponentModel.PropertyChangedEventArgs Type = PropertyHelper.CreateEventArg<WVDocTypeAssociation, AssociationType>(o => o.Type);
			public static readonly System.ComponentModel.PropertyChangedEventArgs KeywordTypeMap = PropertyHelper.CreateEventArg<WVDocTypeAssociation, WVAttributeKeyTypeMap>(o => o.KeywordTypeMap);
			public static readonly System.ComponentModel.PropertyChangedEventArgs AutoAttach = PropertyHelper.CreateEventArg<WVDocTypeAssociation, bool>(o => o.AutoAttach);
			public static readonly System.ComponentModel.PropertyChangedEventArgs MultipleKeyWordToSeperateAttribute = PropertyHelper.CreateEventArg<WVDocTypeAssociation, bool>(o => o.MultipleKeyWordToSeperateAttribute);
			public static readonly System.ComponentModel.PropertyChangedEventArgs NewObjectForEachKeyWord = PropertyHelper.CreateEventArg<WVDocTypeAssociation, bool>(o => o.NewObjectForEachKeyWord);
			public static readonly System.ComponentModel.PropertyChangedEventArgs NewObjectForEachKeyWordGroups = PropertyHelper.CreateEventArg<WVDocTypeAssociation, bool>(o => o.NewObjectForEachKeyWordGroups);
			public static readonly System.ComponentModel.PropertyChangedEventArgs MultipleInstanceToSingleAttribute = PropertyHelper.CreateEventArg<WVDocTypeAssociation, bool>(o => o.MultipleInstanceToSingleAttribute);
			public static readonly System.ComponentModel.PropertyChangedEventArgs KeySetTableNum = PropertyHelper.CreateEventArg<WVDocTypeAssociation, long>(o => o.KeySetTableNum);
			public static readonly System.ComponentModel.PropertyChangedEventArgs KeyTypeNum = PropertyHelper.CreateEventArg<WVDocTypeAssociation, long>(o => o.KeyTypeNum);
		}

		/// <summary>
		/// Read-only here; CreateAsync sets the initial value and SetSequence changes it.
		/// </summary>
		public long Sequence { get { return dataObject.sequenceid; } }

		#region Dependencies
		protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			// A HashSet, so a duplicate ID would be added only once.
			var deps = new HashSet<ItemID>();

			// Uses the blocking properties, so the work is done synchronously and a completed task
			// is returned. Either dependency is skipped when its lookup returns null.
			var keywordTypeMap = this.KeywordTypeMap;
			if (keywordTypeMap != null)
				deps.Add(keywordTypeMap.ID);

			var docType = this.DocumentType;
			if (docType != null)
				deps.Add(docType.ID);

			return Task.FromResult<IEnumerable<ItemID>>(deps);
		}
		#endregion  // Dependencies

	}
}
