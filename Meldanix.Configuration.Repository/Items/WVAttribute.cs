/*
 * Models one WorkView attribute stored in the repository, with its state held in an rmattribute
 * data object. Properties read columns and flag bits from that object and write through the base
 * class's SetDataObjectProperty and SetDataObjectFlagsProperty helpers, passing the cached
 * BindingEventArgs for change notification. The dataset and mask setters also keep the
 * relationship manager in step. Changes that involve a composite index queue a command to rebuild
 * the owning class's composite key. The owning class is found by scanning parent classes. Static
 * helpers create, delete and look up attributes, resolve dotted data addresses and size columns,
 * and a nested table describes the built-in stock attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
	using AttributeType = Meldanix.WorkView.AttributeType;
	using TransientType = Meldanix.WorkView.TransientType;
	/// <summary>
	/// Registered as the WVAttribute repository item type and scoped to WVClass;
	/// IScope.GetScopedToAsync below supplies the owning class's ID as that scope.
	/// </summary>
	[RepositoryItem(RepositoryItemType.WVAttribute)]
	[RepositoryItemScopedTo(RepositoryItemType.WVClass)]
	public class WVAttribute
		: RepositoryItem<rmattribute>, 
		    IWVClassScope, 
		    IScope,
		    IWVAttribute, 
		    IValidationAttribute
	{
		/// <summary>
		/// Holds one PropertyChangedEventArgs per bindable property, built once from a lambda that
		/// selects the property; setters hand these to the change helpers instead of passing
		/// property-name strings.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs DisplayName = PropertyHelper.CreateEventArg<WVAttribute, string>(o => o.DisplayName);
			public static readonly PropertyChangedEventArgs RelatedClassID = PropertyHelper.CreateEventArg<WVAttribute, ItemID>(o => o.RelatedClassID);
			public static readonly PropertyChangedEventArgs RelatedClass = PropertyHelper.CreateEventArg<WVAttribute, WVClass>(o => o.RelatedClass);
			public static readonly PropertyChangedEventArgs DependentOnRelatedClass = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.DependentOnRelatedClass);
			public static readonly PropertyChangedEventArgs DatasetID = PropertyHelper.CreateEventArg<WVAttribute, ItemID>(o => o.DatasetID);
			public static readonly PropertyChangedEventArgs DataType = PropertyHelper.CreateEventArg<WVAttribute, AttributeType>(o => o.DataType);
			public static readonly PropertyChangedEventArgs DataLength = PropertyHelper.CreateEventArg<WVAttribute, long>(o => o.DataLength);
			public static readonly PropertyChangedEventArgs ExternalColumnName = PropertyHelper.CreateEventArg<WVAttribute, string>(o => o.ExternalColumnName);
			public static readonly PropertyChangedEventArgs DefaultValue = PropertyHelper.CreateEventArg<WVAttribute, string>(o => o.DefaultValue);
			public static readonly PropertyChangedEventArgs TrackChanges = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.TrackChanges);
			public static readonly PropertyChangedEventArgs IndexType = PropertyHelper.CreateEventArg<WVAttribute, AttributeIndexType>(o => o.IndexType);
			public static readonly PropertyChangedEventArgs MaskID = PropertyHelper.CreateEventArg<WVAttribute, ItemID>(o => o.MaskID);
			public static readonly PropertyChangedEventArgs SourceSpec = PropertyHelper.CreateEventArg<WVAttribute, string>(o => o.SourceSpec);
			public static readonly PropertyChangedEventArgs IsCalculated = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.IsCalculated);
			public static readonly PropertyChangedEventArgs MaskFlags = PropertyHelper.CreateEventArg<WVAttribute, AttributeMaskFlags>(o => o.MaskFlags);
			public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVAttribute, string>(o => o.Description);
			public static readonly PropertyChangedEventArgs EnableLiveUpdates = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.EnableLiveUpdates);
			public static readonly PropertyChangedEventArgs SpecifyPrecision = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.SpecifyPrecision);
			public static readonly PropertyChangedEventArgs IsSystemRequired = PropertyHelper.CreateEventArg<WVAttribute, bool>(o => o.IsSystemRequired);
		}

		/// <summary>
		/// Marked obsolete as an error, so direct calls fail to compile. The ID and name column
		/// constants and the four static accessor delegates let the base class read and write this
		/// item's ID and name on the rmattribute row.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public WVAttribute(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmattribute.Columns.ATTRIBUTEID, rmattribute.Columns.ATTRIBUTENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// Stored as the LIVE_UPDATE bit of the shared flags column, which also carries
		/// SPECIFY_PRECISION and SYSTEM_REQUIRED as separate bits.
		/// </summary>
		public bool EnableLiveUpdates
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, AttributeFlags.LIVE_UPDATE); }
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, AttributeFlags.LIVE_UPDATE, value, (long v) => dataObject.flags = v, BindingEventArgs.EnableLiveUpdates);
			}
		}

		public bool SpecifyPrecision
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, AttributeFlags.SPECIFY_PRECISION); }
			set { SetDataObjectFlagsProperty(dataObject.flags, AttributeFlags.SPECIFY_PRECISION, value, (long v) => dataObject.flags = v, BindingEventArgs.SpecifyPrecision); }            
		}

		public bool IsSystemRequired
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, AttributeFlags.SYSTEM_REQUIRED); }
			set { SetDataObjectFlagsProperty(dataObject.flags, AttributeFlags.SYSTEM_REQUIRED, value, (long v) => dataObject.flags = v, BindingEventArgs.IsSystemRequired); }
		}

		/// <summary>
		/// Derived from DataType on every read and never stored, so changing DataType changes the
		/// allowed precision range at once.
		/// </summary>
		public long MaximumFloatPrecision
		{
			get
			{
				return WorkViewUtilities.GetMaxPrecisionForType(DataType);
			}
		}

		public long MinimumFloatPrecision
		{
			get
			{
				return WorkViewUtilities.GetMinPrecisionForType(DataType);
			}
		}

		public string Description
		{
			get { return dataObject.rmdescription; }
			// The helper compares old and new values ignoring case, unlike DisplayName and
			// ExternalColumnName, which use case-sensitive current-culture comparison.
			set { SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCultureIgnoreCase, (string v) => dataObject.rmdescription = v, BindingEventArgs.Description); }
		}

		public string SourceSpec
		{
			get { return dataObject.sourcespec; }
			set { SetDataObjectProperty(dataObject.sourcespec, value, StringComparison.CurrentCultureIgnoreCase, (string v) => dataObject.sourcespec = v, BindingEventArgs.SourceSpec); }
		}

		/// <summary>
		/// Kept as the CALCULATED bit of transienttype rather than of flags; IsReadOnly and
		/// GetColumnWidthInBytes both depend on it.
		/// </summary>
		public bool IsCalculated
		{
			get { return FlagUtility.IsFlagSet(dataObject.transienttype, TransientType.CALCULATED); }
			set { SetDataObjectFlagsProperty(dataObject.transienttype, TransientType.CALCULATED, value, (long v) => dataObject.transienttype = v, BindingEventArgs.IsCalculated); }
		}

		public bool IsReadOnly
		{
			get
			{
				return IsCalculated;
			}
		}

		public string DisplayName
		{
			get { return dataObject.displayname; }
			set { SetDataObjectProperty(dataObject.displayname, value, StringComparison.CurrentCulture, (string v) => dataObject.displayname = v, BindingEventArgs.DisplayName); }
		}

		/// <summary>
		/// Blocks the caller on GetClassIDAsync, so it pays for the full parent scan on every read
		/// and yields ItemID.None when no owning class is found.
		/// </summary>
		public ItemID ClassID
		{
			get
			{
				return AsyncUtils.RunSynchronously(() => GetClassIDAsync(CancellationToken.None));
			}
		}

		/// <summary>
		/// Returns the ID of the class found by GetClassAsync, or ItemID.None when no parent lists
		/// this attribute natively.
		/// </summary>
		public async Task<ItemID> GetClassIDAsync(CancellationToken cancellation)
		{
			var cls = await GetClassAsync(cancellation);
			if (cls != null)
			{
				return cls.ID;
			}

			return ItemID.None;
		}

		/// <summary>
		/// Read from an attached WVAttributeData object rather than from the rmattribute row; 0
		/// when no such object is attached.
		/// </summary>
		public long ClassAttributeID
		{
			get
			{
				WVAttributeData attributeData = GetObject<WVAttributeData>();
				if (attributeData != null)
				{
					return attributeData.ClassAttributeID;
				}

				return 0;
			}
		}

		public ItemID RelatedClassID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, dataObject.relatedclassid);
			}
			set
			{
				// The returned flag tells whether the stored ID actually changed, so the extra
				// notifications below fire only on a real change.
				bool valueChanged = SetDataObjectProperty(
					currentValue: dataObject.relatedclassid,
					newValue: value,
					fnSetValue: v => dataObject.relatedclassid = v,
					eventArgs: BindingEventArgs.RelatedClassID);

				if (valueChanged)
				{
					// RelatedClass is computed from RelatedClassID, so bindings to it are told to
					// re-read as well, and the owning class is informed because it reacts to this
					// attribute's type data.
					OnPropertyChanged(BindingEventArgs.RelatedClass);
					if (Class != null)
					{
						this.Class.OnAttributeDataTypeChanged(this);
					}
				}
			}
		}

		/// <summary>
		/// Resolves the stored ID synchronously. On a miss, it asks the repository whether that
		/// database ID was replaced and, if so, writes the new ID straight into the row and
		/// retries. For example, a stored 12 remapped to 40 becomes 40. This write bypasses the
		/// setter, so no change notification is raised.
		/// </summary>
		public WVClass RelatedClass
		{
			get
			{
				var relatedCls = WVClass.FromID(Repository, this.RelatedClassID);
				if (relatedCls == null)
				{
					// Attribute may be pointing to a class whose ID has changed in the DB. Check for this!
					long? updatedID = AsyncUtils.RunSynchronously(() => Repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, this.RelatedClassID.DatabaseID));

					if (updatedID.HasValue)
					{
						dataObject.relatedclassid = updatedID.Value;
						relatedCls = WVClass.FromID(Repository, this.RelatedClassID);
					}
				}
				return relatedCls;
			}
		}

		/// <summary>
		/// Async form of RelatedClass with the same remap-and-retry fallback; the remapped ID is
		/// likewise written without notification.
		/// </summary>
		public async Task<WVClass> GetRelatedClassAsync(CancellationToken cancellation)
		{
			var relatedCls = await WVClass.FromIDAsync(this.Repository, this.RelatedClassID, cancellation);
			if (relatedCls == null)
			{
				// Attribute may be pointing to a class whose ID has changed in the DB. Check for this!
				long? updatedID = await Repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, this.RelatedClassID.DatabaseID, cancellation);

				if (updatedID.HasValue)
				{
					dataObject.relatedclassid = updatedID.Value;
					relatedCls = await WVClass.FromIDAsync(this.Repository, this.RelatedClassID, cancellation);
				}
			}
			return relatedCls;
		}

		public bool DependentOnRelatedClass
		{
			// Stored as an integer where any nonzero value means true; the setter writes only 1 or
			// 0.
			get { return dataObject.bparentmustexist != 0; }
			set { SetDataObjectProperty(dataObject.bparentmustexist, value ? 1 : 0, v => dataObject.bparentmustexist = v, BindingEventArgs.DependentOnRelatedClass); }
		}

		/// <summary>
		/// Database ID of the linked dataset, or 0 when DatasetID is null.
		/// </summary>
		public long DataID
		{
			get
			{
				if (this.DatasetID != null)
					return this.DatasetID.DatabaseID;

				return 0;
			}
		}

		public ItemID DatasetID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.WVDataSet, dataObject.datasetid);
			}
			set
			{
				// The callback reads the old dataset from datasetid before overwriting it.
				// Reversing that order would unlink the new dataset instead of the old one. If the
				// new link cannot be added, the exception comes after datasetid has already been
				// changed.
				SetDataObjectProperty(
					currentValue: dataObject.datasetid, 
					newValue: value,
					fnSetValue: v =>
					{
						WVDataSet oldDataset = WVDataSet.FromID(Repository, new ItemID(RepositoryItemType.WVDataSet, dataObject.datasetid));
						if (oldDataset != null)
						{
							Repository.RelationshipManager.RemoveChild(this, oldDataset, RelationshipKeys.WorkView.Attribute.DataSet);
						}
						
						dataObject.datasetid = v;

						WVDataSet newDataset = WVDataSet.FromID(Repository, new ItemID(RepositoryItemType.WVDataSet, dataObject.datasetid));
						if (newDataset != null)
						{
							if (!Repository.RelationshipManager.TryAddChild(this, newDataset, RelationshipKeys.WorkView.Attribute.DataSet))
							{
								throw new Exception("Unable to add relationship");
							}
						}
					}, 
					eventArgs: BindingEventArgs.DatasetID);
			}
		}

		/// <summary>
		/// Null when no dataset is assigned or the stored ID no longer resolves to one.
		/// </summary>
		public WVDataSet DataSet
		{
			get
			{
				if (HasDataset && WVDataSet.TryFindByID(Repository, DatasetID, out var dataset))
				{
					return dataset;
				}

				return null;
			}
		}

		public AttributeType DataType
		{
			get { return (AttributeType)dataObject.datatype; }
			set
			{
				// Only a real change of a composite-indexed attribute triggers the rebuild. The
				// command targets the owning class resolved at this moment and is started without
				// awaiting, so its completion and failures are not observed here.
				if (SetDataObjectProperty(dataObject.datatype, (long)value, v => dataObject.datatype = v, BindingEventArgs.DataType))
				{
					if (IndexType == AttributeIndexType.Composite)
					{
						var compositeKeyCommand = new UpdateClassCompositeKeyCommand(this.Class);
						AsyncUtils.RunAndDontWait(() => this.Repository.ExecuteCommandAsync(compositeKeyCommand, CancellationToken.None));
					}
				}
			}
		}

		public long DataLength
		{
			get { return dataObject.datalength; }
			set
			{
				// Length feeds the composite key the same way DataType does, so it uses the same
				// fire-and-forget rebuild.
				if (SetDataObjectProperty(dataObject.datalength, value, v => dataObject.datalength = v, BindingEventArgs.DataLength))
				{
					if (IndexType == AttributeIndexType.Composite)
					{
						var compositeKeyCommand = new UpdateClassCompositeKeyCommand(this.Class);
						AsyncUtils.RunAndDontWait(() => this.Repository.ExecuteCommandAsync(compositeKeyCommand, CancellationToken.None));
					}
				}
			}
		}
		
		public bool IsBoolean
		{
			get { return this.DataType == AttributeType.Boolean; }
		}

		public bool IsDate
		{
			get { return DataType == AttributeType.Date; }
		}

		public bool IsDateTime
		{
			get { return DataType == AttributeType.DateTime; }
		}

		/// <summary>
		/// Uses the same 256 threshold as GetColumnWidthInBytes. Length 300 counts as long (8 bytes
		/// if not calculated), while exactly 256 does not.
		/// </summary>
		public bool IsLongAlphanumeric
		{
			get { return DataType == AttributeType.AlphaNumeric && DataLength > 256; }
		}
		
		public bool HasDataset
		{
			get { return DatasetID != ItemID.None; }
		}
		
		public WVClass Class
		{
			get
			{
				return AsyncUtils.RunSynchronously(() => this.GetClassAsync(CancellationToken.None));
			}
		}

		/// <summary>
		/// Walks the WVClass parents in the order given and returns the first whose native
		/// attribute list contains this ID. The match is by ID, so a parent that holds the
		/// attribute only non-natively is skipped. Returns null when none match.
		/// </summary>
		public async Task<WVClass> GetClassAsync(CancellationToken cancellation)
		{
			var parents = await this.GetParentsAsync<WVClass>(cancellation, RepositoryItemType.WVClass);
			foreach (WVClass cls in parents)
			{
				var attrs = await cls.GetNativeAttributesAsync(cancellation);
				if (attrs.FirstOrDefault(x => x.ID == this.ID) != null)
				{
					return cls;
				}
			}
			return null;
		}

		/// <summary>
		/// Get the WVClass that this attribute can be edited in.
		/// </summary>
		/// <remarks>
		/// For normal attributes this will be the same as Class, but for attributes
		/// inside of an external dependent class, the edit class will be the external class
		/// unless it is a system required attribute.
		/// </remarks>
		public WVClass EditableInClass
		{
			get
			{
				WVClass cls = this.Class;
                // The redirect applies only to External attributes whose related class is
                // external. If that class's ExtendedExternalClassID equals the owning class's
                // database ID, edits go to the related class. Otherwise, edits go there only when
                // the attribute is system required.
                if (cls != null && DataType == AttributeType.External && this.RelatedClass?.IsExternalClass == true)
				{
					if (this.RelatedClass.ExtendedExternalClassID == cls.ID.DatabaseID)
					{
						return this.RelatedClass;
					}
					else
					{
						if (IsSystemRequired)
						{
							return this.RelatedClass;
						}
					}
				}
				return cls;
			}
		}

		public string ExternalColumnName
		{
			get { return dataObject.extcolumnname; }
			set { SetDataObjectProperty(dataObject.extcolumnname, value, StringComparison.CurrentCulture, (string v) => dataObject.extcolumnname = v, BindingEventArgs.ExternalColumnName); }
		}

		public string DefaultValue
		{
			get { return dataObject.defaultvalue; }
			set
			{
				SetDataObjectProperty(dataObject.defaultvalue, value, StringComparison.CurrentCulture, (string v) => dataObject.defaultvalue = v, BindingEventArgs.DefaultValue);
			}
		}

		public bool TrackChanges
		{
			get { return dataObject.btrackchanges != 0; }
			set { SetDataObjectProperty(dataObject.btrackchanges, value ? 1 : 0, v => dataObject.btrackchanges = v, BindingEventArgs.TrackChanges); }
		}

		public AttributeIndexType IndexType
		{
			get
			{
				return (AttributeIndexType)dataObject.indextype;
			}
			set
			{
				// The old index type is captured before the write so that moving either into or
				// out of Composite rebuilds the key. Going from Composite to any other type
				// rebuilds, and so does going to Composite. A change between two non-composite
				// types does not.
				AttributeIndexType oldIndexType = (AttributeIndexType)dataObject.indextype;

				if (SetDataObjectProperty(dataObject.indextype, (long)value, v => dataObject.indextype = v, BindingEventArgs.IndexType))
				{
					if (oldIndexType == AttributeIndexType.Composite || ((AttributeIndexType)dataObject.indextype) == AttributeIndexType.Composite)
					{
						var compositeKeyCommand = new UpdateClassCompositeKeyCommand(this.Class);
						AsyncUtils.RunAndDontWait(() => this.Repository.ExecuteCommandAsync(compositeKeyCommand, CancellationToken.None));
					}
				}
			}
		}

		public ItemID MaskID
		{
			get
			{
				return GetDataObjectPropertyAsItemID(RepositoryItemType.WVAttributeMask, dataObject.rmmaskid);
			}
			set
			{
				// As with DatasetID, the old mask is read from rmmaskid and unlinked before the
				// field is overwritten, and then the new mask is linked. A failed link throws
				// after rmmaskid has changed.
				SetDataObjectProperty(dataObject.rmmaskid, value,
					(v) =>
					{
						WVAttributeMask oldMask = WVAttributeMask.FromID(Repository, new ItemID(RepositoryItemType.WVAttributeMask, dataObject.rmmaskid));

						if (oldMask != null)
						{
							Repository.RelationshipManager.RemoveChild(this, oldMask, RelationshipKeys.WorkView.Attribute.AttributeMask);
						}
						
						dataObject.rmmaskid = v;

						WVAttributeMask newMask = WVAttributeMask.FromID(Repository, new ItemID(RepositoryItemType.WVAttributeMask, dataObject.rmmaskid));
						
						if (newMask != null)
						{
							if (!Repository.RelationshipManager.TryAddChild(this, newMask, RelationshipKeys.WorkView.Attribute.AttributeMask))
							{
								throw new Exception("Unable to add relationship");
							}
						}
					}, 
					eventArgs: BindingEventArgs.MaskID);

				// When no mask is assigned, clear all mask flags.
				if (value == ItemID.None)
				{
					// Runs whether or not the mask ID changed, so setting None again still clears
					// any leftover flags.
					this.MaskFlags = AttributeMaskFlags.None;
				}
			}
		}

		public AttributeMaskFlags MaskFlags
		{
			get { return (AttributeMaskFlags)dataObject.maskflags; }
			set { SetDataObjectProperty(dataObject.maskflags, (long)value, v => dataObject.maskflags = v, BindingEventArgs.MaskFlags); }
		}
		
		public bool IsSavedInDatabase
		{
			get
			{
				return ID.IsSaved;
			}
		}
		
		/// <summary>
		/// Generated lazily on first read and kept only in this instance, not in the data object,
		/// so it is stable for this object's lifetime but is not persisted.
		/// </summary>
		private Guid? _guid;
		public Guid Guid
		{
			get
			{
				if (_guid == null)
				{
					_guid = Guid.NewGuid();
				}
				return _guid.Value;
			}
		}

		/// <summary>
		/// Checks repository attributes first and falls back to the stock table. For example, an ID
		/// of 6 with no repository attribute matches the stock "createddate" entry, and its type
		/// then comes from casting 6 to SystemAttributeType.
		/// </summary>
		public static async Task<AttributeType> ResolveAttributeTypeAsync(Repository repository, long attributeID)
		{
			// Unknown is returned when the ID matches neither a
			// repository attribute nor a stock attribute.
			AttributeType attrType = AttributeType.Unknown;
            var attr = await FromIDAsync(repository, new ItemID(RepositoryItemType.WVAttribute, attributeID), CancellationToken.None);
			if (attr != null)
			{
                attrType = attr.DataType;
			}
			else
			{
				if (StockAttributes.TryGetStockAttribute(attributeID, out var stockAttribute))
				{
					var sys = (SystemAttributeType)attributeID;
					attrType = sys.GetDataType();
				}
			}
			return attrType;
		}

        /// <summary>
        /// Only single-ID addresses are checked. Any address containing '.' returns false at once,
        /// as does text that does not parse as a long or an ID with no repository attribute.
        /// </summary>
        public static async Task<bool> GetAttributeHasDatasetAsync(Repository repository, string dataAddress)
        {
            var hasDataset = false;
            if (dataAddress.Contains("."))
            {
                return false;
            }

            var result = 0L;
            if (long.TryParse(dataAddress, out result))
            {
                var attribute = await FromIDAsync(repository, new ItemID(RepositoryItemType.WVAttribute, result), CancellationToken.None);
                if (attribute != null)
                {
                    if (attribute.HasDataset)
                        hasDataset = true;
                }
            }
            return hasDataset;
        }

		/// <summary>
		/// The new ID is allocated from the repository, and the display name starts out equal to
		/// the internal name. The item is built by the factory, given its creation hook, and only
		/// then added to the repository, so it is fully initialised before it becomes visible.
		/// </summary>
		internal static async Task<WVAttribute> CreateAsync(
			Repository repository,
			string name,
			AttributeType dataType,
			long length,
			ItemID relatedClsID,
			long maskId = 0,
			string maskPattern = "",
			string maskStatics = "",
			long maskFlags = 0,
			long flags = 0)
		{
			RepositoryItemData itemData = new RepositoryItemData();
			itemData.AddDataObject(
				new rmattribute
				{
					attributeid = repository.AllocateNewID(RepositoryItemType.WVAttribute),
					attributename = name,
					displayname = name,
					datatype = (long)dataType,
					datalength = length,
					relatedclassid = Utility.GetItemIDAsInt64PropertyValue(relatedClsID),
					rmmaskid = maskId,
					maskflags = maskFlags,
					flags = flags
				});

			// The factory is the only sanctioned way to construct this type, because the public
			// constructor is an obsolete error.
			var result = await RepositoryItemFactory.CreateAsync<WVAttribute>(repository, RepositoryItemType.WVAttribute, itemData, CancellationToken.None);
			result.OnCreated();
			await repository.AddRepositoryItemAsync(result);

			return result;
		}

		internal static Task DeleteAsync(WVAttribute attr)
		{
			return attr.Repository.RemoveRepositoryItemAsync(attr);
		}

		public static Task<RepositoryItemList<WVAttribute>> GetAttributesAsync(Repository repository, CancellationToken cancellation)
		{
			return repository.GetAllItemsAsync<WVAttribute>(RepositoryItemType.WVAttribute, cancellation);
		}

		/// <summary>
		/// Accessor delegates passed to the base constructor so the generic base can get and set
		/// the ID and name columns of rmattribute.
		/// </summary>
		private static readonly Func<rmattribute, long> fnGetID = (o => o.attributeid);
		private static readonly Action<rmattribute, long> fnSetID = ((o, v) => o.attributeid = v);
		private static readonly Func<rmattribute, string> fnGetName = (o => o.attributename);
		private static readonly Action<rmattribute, string> fnSetName = ((o, v) => o.attributename = v);

		/// <summary>
		/// Returns null when the repository lookup fails; it does not throw.
		/// </summary>
		public static WVAttribute FromID(Repository repository, ItemID id)
		{
			if (repository.TryGetRepositoryItem(id, out WVAttribute result))
			{
				return result;
			}

			return null;
		}

		public static Task<WVAttribute> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
		{
			return repository.TryGetRepositoryItemAsync<WVAttribute>(id, cancellation);
		}

		/// <summary>
		/// Addresses mix attribute IDs with op codes. Values from -1000000 through 999 are never
		/// looked up, including the stock attribute IDs defined below. IDs that do not resolve are
		/// dropped silently. For example, [1001, 5, 2002] looks up only 1001 and 2002, so the
		/// result can be shorter than the input.
		/// </summary>
		public static async Task<IReadOnlyList<WVAttribute>> FromDottedAddressAsync(Repository repository, IEnumerable<long> dataAddress, CancellationToken cancellation)
		{
			var attributes = new List<WVAttribute>();

			foreach (long addr in dataAddress)
			{
				WVAttribute attr = null;

				// Skip the op codes (whose values are within -1 million and 999)
				if (addr < -1000000L || addr > 999L)
				{
					attr = await FromIDAsync(repository, new ItemID(RepositoryItemType.WVAttribute, addr), cancellation).ConfigureAwait(false);
				}

				if (attr != null)
				{
					attributes.Add(attr);
				}
			}

			return attributes;
		}

		public static Task<IReadOnlyList<WVAttribute>> FromDottedAddressAsync(Repository repository, string dataAddress, CancellationToken cancellation = default)
		{
			// Required due to the presence of '-' in attributes
			const bool allowNegatives = false;
			
			// Parsing turns the text into the numeric sequence handled by the overload above.
			IEnumerable<long> convertedAddress = RepositoryUtils.ConvertStringToDataAddress(dataAddress, allowNegatives);

			return FromDottedAddressAsync(repository, convertedAddress, cancellation);
		}

		public static Task<WVAttribute> GetFirstAttributeAsync(Repository repository, IEnumerable<long> dataAddress, CancellationToken cancellation)
		{
			// An empty sequence gives 0 through FirstOrDefault. In that case, and for a leading 0,
			// the method returns null instead of a task, so callers must check before awaiting.
			long attrID = dataAddress.FirstOrDefault();
			if (attrID != 0)
			{
				ItemID itemId = new ItemID(RepositoryItemType.WVAttribute, attrID);

				return FromIDAsync(repository, itemId, CancellationToken.None);
			}

			return null;
		}

		/// <summary>
		/// Returns the first repository item of this type that matches the name, or null.
		/// </summary>
		public static WVAttribute FromName(Repository repository, string name)
		{
			if (repository.TryGetFirstItem(name, RepositoryItemType.WVAttribute, out WVAttribute result))
			{
				return result;
			}

			return null;
		}

		/// <summary>
		/// Every change to an already existing attribute is pushed through an
		/// UpdateAttributeCommand built from this item's current state.
		/// </summary>
		protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
		{
			return this.Repository.ExecuteCommandAsync(new UpdateAttributeCommand(this), cancellation);
		}

		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			// After a save, each stored foreign ID is replaced with its updated database ID. This
			// covers the related class, dataset, external app and mask, so later lookups by these
			// IDs keep resolving.
			dataObject.relatedclassid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, dataObject.relatedclassid);
			dataObject.datasetid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVDataSet, dataObject.datasetid);
			dataObject.extappid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVExternalApp, dataObject.extappid);
			dataObject.rmmaskid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVAttributeMask, dataObject.rmmaskid);
		}

		protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
		{
			// A set is used so that an ID reached more than once, for example through the default
			// value as well as the mask, is reported only once.
			var list = new HashSet<ItemID>();

			// external data type attributes rely on their related class
			if (this.DataType == AttributeType.External
			    && await this.GetRelatedClassAsync(cancellation) != null)
			{
				var relatedCls = await GetRelatedClassAsync(cancellation);

				list.Add(relatedCls.ID);
			}

			// rely on dataset
			if (this.DatasetID != ItemID.None)
			{
				list.Add(this.DatasetID);
			}

			// rely on mask
			if (this.MaskID != ItemID.None)
			{
				list.Add(this.MaskID);
			}

			// rely on attributes referenced in the default value
			if (!string.IsNullOrWhiteSpace(DefaultValue))
			{
				// Default values can embed tokens that reference other items, and the IDs parsed
				// from those tokens become dependencies too.
				IEnumerable<ItemID> dependencies = await RepositoryUtils.GetSequenceIdsFromTokensInStringAsync(this.Repository, DefaultValue, cancellation);

				foreach (ItemID dependency in dependencies)
				{
					list.Add(dependency);
				}
			}

			return list;
		}

		/// <summary>
		/// Scans every class, parses the tokens in its ClassTitle into data addresses and compares
		/// each attribute those addresses resolve to with this instance. A class is added at most
		/// once, because the address loop stops after the first hit.
		/// </summary>
		public async Task<IEnumerable<WVClass>> GetClassesAttributeIsInAutoNameAsync()
		{
			var result = new List<WVClass>();
			var classes = await this.Repository.GetAllItemsAsync<WVClass>(RepositoryItemType.WVClass);
			foreach (WVClass cls in classes)
			{
				bool attributeInClass = false;
				List<long[]> dataAddresses = RepositoryUtils.GetAttributeIdsFromTokensInString(cls.ClassTitle);
				foreach (long[] dataAddr in dataAddresses)
				{
					if (cls.GetAttributesForDataAddress(dataAddr, out var classAttributes))
					{
						foreach (var clsAttribute in classAttributes)
						{
							if (clsAttribute.Attribute == this)
							{
								attributeInClass = true;
								break;
							}
						}
					}
					if (attributeInClass)
					{
						result.Add(cls);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same scan as GetClassesAttributeIsInAutoNameAsync, but over each class's ScreenTitle.
		/// </summary>
		public async Task<IEnumerable<WVClass>> GetClassesAttributeIsInScreenTitleAsync()
		{
			var result = new List<WVClass>();
			var classes = await this.Repository.GetAllItemsAsync<WVClass>(RepositoryItemType.WVClass);
			foreach (WVClass cls in classes)
			{
				bool attributeInClass = false;
				List<long[]> dataAddresses = RepositoryUtils.GetAttributeIdsFromTokensInString(cls.ScreenTitle);
				foreach (long[] dataAddr in dataAddresses)
				{
					if (cls.GetAttributesForDataAddress(dataAddr, out var classAttributes))
					{
						foreach (var clsAttribute in classAttributes)
						{
							if (clsAttribute.Attribute == this)
							{
								attributeInClass = true;
								break;
							}
						}
					}
					if (attributeInClass)
					{
						result.Add(cls);
						break;
					}
				}
			}
			return result;
		}

		public override Task<string> GetDisplayNameAsync()
		{
			return Task.FromResult(DisplayName);
		}

		/// <summary>
		/// What is the width, in bytes, of this attribute
		/// </summary>
		public static long GetColumnWidthInBytes(IWVAttribute attr)
		{
			long colDataWidth = 0;

			switch (attr.DataType)
			{
				case AttributeType.Boolean:
					colDataWidth = 4;
					break;
				case AttributeType.AlphaNumeric:
				{
					if (attr.IsCalculated)
					{
						colDataWidth = attr.DataLength;
					}
					else
					{
						if (attr.DataLength > 256)
						{
							colDataWidth = 8;
						}
						else
						{
							colDataWidth = attr.DataLength;
						}
					}
					break;
				}
				case AttributeType.Numeric:
				case AttributeType.Currency:
				{
					colDataWidth = 13;
					break;
				}
				case AttributeType.Date:
				case AttributeType.DateTime:
				{
					colDataWidth = 8;
					break;
				}
				case AttributeType.Float:
				{
					colDataWidth = 8;
					break;
				}
				case AttributeType.File:
				case AttributeType.External:
				case AttributeType.HTML:
				case AttributeType.Image:
				case AttributeType.WebLink:
				{
					colDataWidth = 8;
					break;
				}
				case AttributeType.Attachment:
				{
					colDataWidth = 8;
					break;
				}
				case AttributeType.SubItem:
				{
					colDataWidth = 4;
					break;
				}
			}

			return colDataWidth;
		}

		/// <summary>
		/// Calculates the width, in bytes, of the attributes provided
		/// </summary>
		public static long GetColumnsWidthInBytes(IEnumerable<IWVAttribute> attrs)
		{
			// Sums the per-attribute widths, so an empty sequence yields 0.
			return attrs.Sum(o => GetColumnWidthInBytes(o));
		}

		/// <summary>
		/// An owning class that is missing or reported as null or None yields an empty scope;
		/// otherwise the scope is that one class ID.
		/// </summary>
		async Task<ScopedToIdList> IScope.GetScopedToAsync(CancellationToken cancellation)
		{
			ItemID classID = await this.GetClassIDAsync(cancellation);
			if ((classID == null) || (classID == ItemID.None))
			{
				return ScopedToIdList.Empty;
			}

			return new ScopedToIdList(classID);
		}

		/// <summary>
		/// Interface overload that delegates to the cancellable version with no cancellation.
		/// </summary>
		public async Task<IWVClass> GetClassAsync()
		{
			return await this.GetClassAsync(CancellationToken.None);
		}

		/// <summary>
		/// Looks the class up directly in the repository, with the same remap-and-retry fallback as
		/// RelatedClass, and writes the remapped ID into the row without notification.
		/// </summary>
		public async Task<IWVClass> GetRelatedClassAsync()
		{
			var relatedCls = await this.Repository.TryGetRepositoryItemAsync<WVClass>(this.RelatedClassID);
			if (relatedCls == null)
			{
				// Attribute may be pointing to a class whose ID has changed in the DB. Check for this!
				long? updatedID = await Repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, this.RelatedClassID.DatabaseID);

				if (updatedID.HasValue)
				{
					dataObject.relatedclassid = updatedID.Value;
					relatedCls = await this.Repository.TryGetRepositoryItemAsync<WVClass>(this.RelatedClassID);
				}
			}

			return relatedCls;
		}

		/// <summary>
		/// Looks up DatasetID in the repository, whether or not it is ItemID.None.
		/// </summary>
		public async Task<IWVDataSet> GetDataSetAsync()
		{
			return await this.Repository.TryGetRepositoryItemAsync<WVDataSet>(this.DatasetID);
		}
		
		/// <summary>
		/// Inverts the server's data-type-change validation result. Class is dereferenced without a
		/// null check, so an owning class must exist, and the same holds for the server calls below
		/// that use Class.
		/// </summary>
		public bool CheckIfDataExists()
		{
			return !this.Repository.ServerMethods.WorkView.ChangeAttributeDataTypeValidation(this.DatabaseID, this.Class.DatabaseID);
		}		
		
		/// <summary>
		/// The pair is returned exactly as the server method provides it.
		/// </summary>
		public Tuple<long, bool> GetMaxAllowedAlphanumericTypeAttributeLength()
		{
			return this.Repository.ServerMethods.WorkView.GetMaxAllowedAlphanumericTypeAttributeLength();
		}

		public long GetMaxAttributeValueLengthByClassID()
		{
			return this.Repository.ServerMethods.WorkView.GetMaxAttributeValueLengthByClassID(this.Class.DatabaseID, this.DatabaseID);
		}		
		
		/// <summary>
		/// Asks the server whether stored values for this attribute in its owning class allow the
		/// given precision.
		/// </summary>
		public bool CanChangeDecimalPrecision(long newPrecision)
		{
			return this.Repository.ServerMethods.WorkView.ChangeDecimalPrecisionValidation(this.DatabaseID, this.Class.DatabaseID, newPrecision);
		}
		
		public bool IsDatabaseUnicode()
		{
			return this.Repository.IsUnicode;
		}

		/// <summary>
		/// Describes one built-in attribute. UIName falls back to Name when none is given, and
		/// IsSystemRequired is true for every instance.
		/// </summary>
		public class StockAttribute : INotifyPropertyChanged
		{
			public StockAttribute(long id, string name, long dataLength, string displayName, string uiName = null)
			{
				this.ID = id;
				this.Name = name;
				this.DisplayName = displayName;
				this.DataLength = dataLength;
				if (string.IsNullOrEmpty(uiName))
				{
					this.UIName = name;
				}
				else
				{
					this.UIName = uiName;
				}
			}

			public long ID { get; private set; }
			public string Name { get; private set; }

			public bool IsSystemRequired
			{
				get { return true; }
			}
			
			public long DataLength { get; private set; }
			public string UIName { get; private set; }
			public string DisplayName { get; private set; }

			public event PropertyChangedEventHandler PropertyChanged;
			protected virtual void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}
		}

		/// <summary>
		/// Keeps two static indexes over a fixed table: one by ID and one by name, with names
		/// matched ignoring case.
		/// </summary>
		public class StockAttributes
		{
			/// <summary>
			/// The name registered for stock ID 1.
			/// </summary>
			public static string ObjectIDName = "objectid";

			private static Dictionary<long, StockAttribute> _id2StockAttribute = new Dictionary<long, StockAttribute>();
			private static Dictionary<string, StockAttribute> _name2StockAttribute = new Dictionary<string, StockAttribute>(StringComparer.OrdinalIgnoreCase);

			static StockAttributes()
			{
				var stockAttrs = new StockAttribute[]
					{
						new StockAttribute(1, ObjectIDName, 4, Strings.GetString("STR_OS_OBJECT_ID")),
						new StockAttribute(2, "rmobjectname", 100, Strings.GetString("STR_OS_OBJECT_NAME"), "objectname"),
						new StockAttribute(2, "objectname", 100, Strings.GetString("STR_OS_OBJECT_NAME")),
						new StockAttribute(4, "classid", 4, Strings.GetString("STR_OS_CLASS_ID")),
						new StockAttribute(5, "rmcreatedby", 30, Strings.GetString("STR_OS_CREATED_BY"), "createdby"),
						new StockAttribute(5, "createdby", 30, Strings.GetString("STR_OS_CREATED_BY")),
						new StockAttribute(6, "createddate", 8, Strings.GetString("STR_OS_CREATED_DATE")),
						new StockAttribute(54, "revisionby", 30, Strings.GetString("STR_OS_REVISION_BY")),
						new StockAttribute(53, "revisiondate", 8, Strings.GetString("STR_OS_REVISION_DATE")),
						new StockAttribute(55, "activestatus", 4, Strings.GetString("STR_OS_ACTIVE")),
						new StockAttribute(56, "institution", 4, Strings.GetString("STR_OS_INSTITUTION")),
						new StockAttribute(97, "classinternalname", 255, Strings.GetString("STR_OS_CLASS_NAME2")),
						new StockAttribute(98, "classdisplayname", 255, Strings.GetString("STR_OS_CLASS_DISPLAY_NAME")),
						new StockAttribute(99, "classname", 255, Strings.GetString("STR_OS_CLASS_NAME2")),
					};

				foreach (StockAttribute stockAttr in stockAttrs)
				{
					// IDs 2 and 5 each appear twice in the table, and the first entry wins. So ID
					// 2 maps to "rmobjectname", whose UIName is "objectname". Names are all
					// distinct, so every name is added to the name index.
					if (!_id2StockAttribute.ContainsKey(stockAttr.ID))
					{
						_id2StockAttribute.Add(stockAttr.ID, stockAttr);
					}
					_name2StockAttribute.Add(stockAttr.Name, stockAttr);
				}
			}

			/// <summary>
			/// Yields one entry per distinct ID, which is 12 of the 14 table rows.
			/// </summary>
			public static IEnumerable<StockAttribute> StockAttributeList
			{
				get 
				{
					return _id2StockAttribute.Values;
				}
			}

			/// <summary>
			/// Sets id to 0 on a miss. Both "rmcreatedby" and "createdby" give 5.
			/// </summary>
			public static bool TryGetID(string name, out long id)
			{
				StockAttribute attr;
				bool success = _name2StockAttribute.TryGetValue(name, out attr);
				id = attr == null ? 0 : attr.ID;
				return success;
			}


			/// <summary>
			/// Returns the UIName, not the internal Name, and an empty string on a miss;
			/// TryGetName(2) gives "objectname".
			/// </summary>
			public static bool TryGetName(long id, out string name)
			{
				StockAttribute attr;
				bool success = _id2StockAttribute.TryGetValue(id, out attr);
				name = attr == null ? string.Empty : attr.UIName;
				return success;
			}

			/// <summary>
			/// Sets displayName to an empty string when the ID is not in the table.
			/// </summary>
			public static bool TryGetDisplayName(long id, out string displayName)
			{
				StockAttribute attr;
				bool success = _id2StockAttribute.TryGetValue(id, out attr);
				displayName = attr == null ? string.Empty : attr.DisplayName;
				return success;
			}

            public static bool TryGetStockAttribute(long id, out StockAttribute attr)
            {
                return _id2StockAttribute.TryGetValue(id, out attr);
            }

			/// <summary>
			/// Null when the Institution system attribute's ID is not in the ID index.
			/// </summary>
			public static StockAttribute InstitutionAttribute
			{
				get
				{
					StockAttribute attr;
					StockAttributes._id2StockAttribute.TryGetValue((long)SystemAttributeType.Institution, out attr);
					return attr;
				}
			}
		}
	}
}
