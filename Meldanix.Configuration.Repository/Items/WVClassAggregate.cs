/*
 * Holds one aggregate definition for a class as a repository item, backed by an rmclasstrigger row
 * plus any rmclasstrigbucket rows. Most properties read and write columns of that row, and two
 * bitfields (flags and eventtype) carry the switches. Two columns each serve two properties, so
 * InitializeAsync copies them into private fields after load and CommandSerializeOverrideAsync
 * writes the active one back before a command is sent. Target and source choices act as mutually
 * exclusive flag groups, and the target settings drive whether live updates may be enabled.
 * CreateAsync and DeleteAsync keep the row, its owning class and the queued repository commands in
 * step.
 */
namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Helpers;
    using Meldanix.Configuration.Repository.Items.Interfaces;
    using Meldanix.Data;
    using Meldanix.Localization;
    using FenteLor;
    using Meldanix.WorkView;
    using AttributeType = Meldanix.WorkView.AttributeType;

    [RepositoryItem(RepositoryItemType.WVClassAggregate)]
    [RepositoryItemDataObject(typeof(rmclasstrigger), "classid", RepositoryItemType.WVClass)]
    [RepositoryItemDataObject(typeof(rmclasstrigbucket), "classtrigbucketid", RepositoryItemType.WVClassAggregateBucket)]
    [RepositoryItemDataObject(typeof(rmclasstrigbucket), "clastriggerid", RepositoryItemType.WVClassAggregate)]
    [RepositoryItemDataObject(typeof(rmclasstrigger), "sourceclassid", RepositoryItemType.WVClass)]
    [RepositoryItemDataObject(typeof(rmclasstrigger), "sourcefilterid", RepositoryItemType.WVClassFilter)]
    [RepositoryItemDataObject(typeof(rmclasstrigger), "testfilterid", RepositoryItemType.WVClassFilter)]
    [RepositoryItemDataObject(typeof(rmclasstrigger), "constraintsetid", RepositoryItemType.WVConstraintSet)]
    [RepositoryItemScopedTo(RepositoryItemType.WVClass)]
    public class WVClassAggregate : RepositoryItem<rmclasstrigger>, IScope, ICheckBoxable, IIsDisabled
    {
        /// <summary>
        /// Both target fields share the single targetaddress column. InitializeAsync loads only the
        /// one picked by UseBucketsForTargets, and serialization writes back only the active one,
        /// so the inactive field holds an unsaved value.
        /// </summary>
        private string _fixedTargetAttributeAddress = String.Empty;
        private string _bucketTargetAddress = String.Empty;
        /// <summary>
        /// Source counterpart of the target pair: _fixedSourceAttributeAddress and
        /// _calculatedSourceValue share the sourcespec column, and UseCalculatedSource decides
        /// which one is loaded and saved.
        /// </summary>
        private string _fixedSourceAttributeAddress = String.Empty;
        private string _calculatedSourceValue = String.Empty;
        /// <summary>
        /// Stays true until UpdateCanEnableLiveUpdates runs; CanEnableLiveUpdates exposes it
        /// read-only.
        /// </summary>
        private bool _canEnableLiveUpdates = true;
        /// <summary>
        /// Filled from the testdataaddress column in InitializeAsync only when that column is
        /// non-empty. Otherwise it keeps its empty default.
        /// </summary>
        private string _fixedTestAttributeAddress = String.Empty;

        /// <summary>
        /// Passing true to Obsolete turns any direct call into a compile error, so instances come
        /// from RepositoryItemFactory.CreateAsync, as CreateAsync below does. The base receives the
        /// key and name columns plus the static accessors defined near the end of the class.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVClassAggregate(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData, rmclasstrigger.Columns.CLASSTRIGGERID, rmclasstrigger.Columns.RMNAME, fnGetID, fnSetID, fnGetName, fnSetName) { }

        public string ConstraintAddress
        {
            get { return dataObject.constraintaddress; }
            set
            {
                // Unlike the other string setters, this one compares case-insensitively (ordinal),
                // so a new value that differs only in letter case is not treated as a change.
                SetDataObjectProperty(dataObject.constraintaddress, value, StringComparison.OrdinalIgnoreCase, v => { dataObject.constraintaddress = v; }, WVClassAggregate.BindingEventArgs.ConstraintAddress);
            }
        }

        public ItemID SourceClassID
        {
            // The raw column value is wrapped as an ItemID of type WVClass, so callers compare it
            // against other ItemIDs rather than bare numbers.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, dataObject.sourceclassid); }
            set
            {
                SetDataObjectProperty(dataObject.sourceclassid, value, v => { dataObject.sourceclassid = v; }, WVClassAggregate.BindingEventArgs.SourceClassID);
            }
        }

        public ItemID TestFilterID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClassFilter, dataObject.testfilterid); }
            set
            {
                SetDataObjectProperty(dataObject.testfilterid, value, v => { dataObject.testfilterid = v; }, WVClassAggregate.BindingEventArgs.TestFilterID);
            }
        }

        public ItemID ConstraintSetID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVConstraintSet, dataObject.constraintsetid); }
            set
            {
                SetDataObjectProperty(dataObject.constraintsetid, value, v => { dataObject.constraintsetid = v; }, WVClassAggregate.BindingEventArgs.ConstraintSetID);
            }
        }

        public ItemID SourceFilterID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClassFilter, dataObject.sourcefilterid); }
            set
            {
                SetDataObjectProperty(dataObject.sourcefilterid, value, v => { dataObject.sourcefilterid = v; }, WVClassAggregate.BindingEventArgs.SourceFilterID);
            }
        }

        public ConditionType TestType
        {
            // The stored long is cast straight to the enum with no range check, so any number in
            // the column comes back as a ConditionType value.
            get { return (ConditionType)dataObject.testtype; }
            set
            {
                SetDataObjectProperty(dataObject.testtype, (long)value, v => { dataObject.testtype = v; }, WVClassAggregate.BindingEventArgs.TestType);
            }
        }

        public bool EvaluateFilterByClass
        {
            // flags is one bitfield shared by every flag-backed property here. Each setter changes
            // only its own bit through SetDataObjectFlagsProperty and leaves the others as they
            // are.
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.ByClass); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.ByClass, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.EvaluateFilterByClass);
            }
        }

        public bool IsForAttributeMaintenance
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.Maintenance); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.Maintenance, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.IsForAttributeMaintenance);
            }
        }

        public bool EnableLiveUpdates
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.EnableLiveUpdates); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.EnableLiveUpdates, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.EnableLiveUpdates);
            }
        }

        public bool AllowUserEdits
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.AllowUserEdits); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.AllowUserEdits, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.AllowUserEdits);
            }
        }

        /// <summary>
        /// Read-only for callers; only UpdateCanEnableLiveUpdates changes the backing field.
        /// </summary>
        public bool CanEnableLiveUpdates { get { return _canEnableLiveUpdates; } }

        public bool IsDisabled
        {
            // Any non-zero stored value reads as disabled, while the setter writes only 0 or 1.
            get { return dataObject.disabled != 0; }
            set
            {
                // IsDisabledChanged is raised only when the setter returns true. Assigning the
                // value the property already holds raises no event.
                if (SetDataObjectProperty(dataObject.disabled, value ? (long)1 : (long)0, v => { dataObject.disabled = v; }, WVClassAggregate.BindingEventArgs.IsDisabled))
                {
                    OnIsDisabledChanged();
                }
            }
        }

        public string FixedTestAttributeAddress
        {
            get { return _fixedTestAttributeAddress; }
            set
            {
                // The test, source, target and bucket address properties below route private
                // fields through SetDataObjectProperty, so bindings get change notifications even
                // though these values reach the row only at serialization.
                SetDataObjectProperty(_fixedTestAttributeAddress, value, StringComparison.CurrentCulture, v => { _fixedTestAttributeAddress = v; }, WVClassAggregate.BindingEventArgs.FixedTestAttributeAddress);
            }
        }

        public string FixedSourceAttributeAddress
        {
            get { return _fixedSourceAttributeAddress; }
            set
            {
                SetDataObjectProperty(_fixedSourceAttributeAddress, value, StringComparison.CurrentCulture, v => { _fixedSourceAttributeAddress = v; }, WVClassAggregate.BindingEventArgs.FixedSourceAttributeAddress);
            }
        }

        public string CalculatedSourceValue
        {
            get { return _calculatedSourceValue; }
            set
            {
                SetDataObjectProperty(_calculatedSourceValue, value, StringComparison.CurrentCulture, v => { _calculatedSourceValue = v; }, WVClassAggregate.BindingEventArgs.CalculatedSourceValue);
            }
        }

        public string FixedTargetAttributeAddress
        {
            get { return _fixedTargetAttributeAddress; }
            set
            {
                // A new target address can add or remove related-object attributes on the path, so
                // the live-update allowance is recomputed. This runs only when the setter returns
                // true.
                if (SetDataObjectProperty(_fixedTargetAttributeAddress, value, StringComparison.CurrentCulture, v => { _fixedTargetAttributeAddress = v; }, WVClassAggregate.BindingEventArgs.FixedTargetAttributeAddress))
                {
                    this.UpdateCanEnableLiveUpdates();
                }
            }
        }

        public string BucketTargetAddress
        {
            get { return _bucketTargetAddress; }
            set
            {
                SetDataObjectProperty(_bucketTargetAddress, value, StringComparison.CurrentCulture, v => { _bucketTargetAddress = v; }, WVClassAggregate.BindingEventArgs.BucketTargetAddress);
            }
        }

        /// <summary>
        /// The bucket rows are the child data objects of this item. SetBucketsAsync replaces them
        /// as a whole.
        /// </summary>
        public IEnumerable<rmclasstrigbucket> Buckets
        {
            get { return this.GetDataObjects<rmclasstrigbucket>(); }
        }

        public bool UseBucketsForTargets
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.UseBuckets); }
            set
            {
                // The three target modes (buckets, local, related) exclude one another. Setting
                // one true first clears the other two through their own setters. Setting false
                // clears only this bit, so all three can end up false. The cleared setters receive
                // false, which does not cascade, so the calls do not loop.
                if (value)
                {
                    UseRelatedAttributeForTarget = false;
                    UseLocalAttributeForTarget = false;
                }

                // The UseBuckets flag setter result gates the recompute. Example: with ScopeLocal
                // set, assigning true clears ScopeLocal, sets UseBuckets, and
                // UpdateCanEnableLiveUpdates then yields false because bucket targets block live
                // updates.
                if (this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.UseBuckets, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseBuckets))
                {
                    this.UpdateCanEnableLiveUpdates();
                }
            }
        }

        public bool UseLocalAttributeForTarget
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.ScopeLocal); }
            set
            {
                if (value)
                {
                    UseBucketsForTargets = false;
                    UseRelatedAttributeForTarget = false;
                }

                // This setter and the related-target setter never call UpdateCanEnableLiveUpdates
                // themselves. A recompute happens here only if clearing UseBucketsForTargets
                // changed that flag, and that runs before this bit is set.
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.ScopeLocal, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseLocalAttributeForTarget);
            }
        }

        public bool UseRelatedAttributeForTarget
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.ScopeRelated); }
            set
            {
                if (value)
                {
                    UseBucketsForTargets = false;
                    UseLocalAttributeForTarget = false;
                }

                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.ScopeRelated, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseRelatedAttributeForTarget);
            }
        }

        public bool UseCalculatedSource
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.ScopeFormula); }
            set
            {
                // The source modes form a second exclusive group over the ScopeFormula, Absolute
                // and Relative bits, handled the same way as the target group: true clears the
                // other two, false clears only this bit.
                if (value)
                {
                    UseLocalAttributeForSource = false;
                    UseRelatedAttributeForSource = false;
                }

                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.ScopeFormula, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseCalculatedSource);
            }
        }

        public bool UseLocalAttributeForSource
        {
            // The local-source switch is stored under the Absolute bit, and the related-source
            // switch below uses the Relative bit.
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.Absolute); }
            set
            {
                if (value)
                {
                    UseRelatedAttributeForSource = false;
                    UseCalculatedSource = false;
                }

                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.Absolute, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseLocalAttributeForSource);
            }
        }

        public bool UseRelatedAttributeForSource
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.Relative); }
            set
            {
                if (value)
                {
                    UseLocalAttributeForSource = false;
                    UseCalculatedSource = false;
                }

                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.Relative, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.UseRelatedAttributeForSource);
            }
        }

        public bool SuppressInheritance
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, AggregateFlags.SuppressInheritance); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags, AggregateFlags.SuppressInheritance, value, v => { dataObject.flags = v; }, WVClassAggregate.BindingEventArgs.SuppressInheritance);
            }
        }

        public string BucketSelectAddress
        {
            get { return dataObject.bucketselectaddr; }
            set
            {
                // The bucket selector is stored directly on the row, unlike BucketTargetAddress.
                // GetDependenciesOverrideAsync resolves it only while UseBucketsForTargets is
                // true.
                SetDataObjectProperty(dataObject.bucketselectaddr, value, StringComparison.CurrentCulture, v => { dataObject.bucketselectaddr = v; }, WVClassAggregate.BindingEventArgs.BucketSelectAddress);
            }
        }

        public string Description
        {
            get { return dataObject.rmdescription; }
            set
            {
                SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, v => { dataObject.rmdescription = v; }, WVClassAggregate.BindingEventArgs.Description);
            }
        }

        public string TestValue
        {
            get { return dataObject.testvalue; }
            set
            {
                SetDataObjectProperty(dataObject.testvalue, value, StringComparison.CurrentCulture, v => { dataObject.testvalue = v; }, WVClassAggregate.BindingEventArgs.TestValue);
            }
        }

        public wvOperator TestOperator
        {
            // Cast from the stored long without validation, the same as TestType.
            get { return (wvOperator)dataObject.testoperator; }
            set
            {
                SetDataObjectProperty(dataObject.testoperator, (long)value, v => { dataObject.testoperator = v; }, WVClassAggregate.BindingEventArgs.TestOperator);
            }
        }

        public string TestDataAddress
        {
            get { return dataObject.testdataaddress; }
            set
            {
                SetDataObjectProperty(dataObject.testdataaddress, value, StringComparison.CurrentCulture, v => { dataObject.testdataaddress = v; }, WVClassAggregate.BindingEventArgs.TestDataAddress);
            }
        }

        /// <summary>
        /// AggregateType is also checked at serialization: Repeating blanks both the target and
        /// source columns.
        /// </summary>
        public AggregateType AggregateType
        {
            get { return (AggregateType)dataObject.aggregatetype; }
            set
            {
                // Repeating blocks live updates, so a change of type recomputes the allowance.
                if (SetDataObjectProperty(dataObject.aggregatetype, (long)value, v => { dataObject.aggregatetype = v; }, WVClassAggregate.BindingEventArgs.AggregateType))
                {
                    this.UpdateCanEnableLiveUpdates();
                }
            }
        }

        public bool EvaluateOnDelete
        {
            // Evaluation triggers live in the separate eventtype bitfield, not in flags. Each of
            // the five properties toggles one ObjectEventType bit.
            get { return FlagUtility.IsFlagSet(dataObject.eventtype, ObjectEventType.Delete); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.eventtype, ObjectEventType.Delete, value, v => { dataObject.eventtype = v; }, WVClassAggregate.BindingEventArgs.EvaluateOnDelete);
            }
        }

        public bool EvaluateOnModify
        {
            get { return FlagUtility.IsFlagSet(dataObject.eventtype, ObjectEventType.Modify); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.eventtype, ObjectEventType.Modify, value, v => { dataObject.eventtype = v; }, WVClassAggregate.BindingEventArgs.EvaluateOnModify);
            }
        }

        public bool EvaluateOnCreate
        {
            get { return FlagUtility.IsFlagSet(dataObject.eventtype, ObjectEventType.Add); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.eventtype, ObjectEventType.Add, value, v => { dataObject.eventtype = v; }, WVClassAggregate.BindingEventArgs.EvaluateOnCreate);
            }
        }

        public bool EvaluateOnDemand
        {
            get { return FlagUtility.IsFlagSet(dataObject.eventtype, ObjectEventType.EvalOnDemand); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.eventtype, ObjectEventType.EvalOnDemand, value, v => { dataObject.eventtype = v; }, WVClassAggregate.BindingEventArgs.EvaluateOnDemand);
            }
        }

        public bool EvaluateOnValidate
        {
            get { return FlagUtility.IsFlagSet(dataObject.eventtype, ObjectEventType.Validate); }
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.eventtype, ObjectEventType.Validate, value, v => { dataObject.eventtype = v; }, WVClassAggregate.BindingEventArgs.EvaluateOnValidate);
            }
        }

        public ItemID ClassID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, dataObject.classid); }
            set
            {
                SetDataObjectProperty(dataObject.classid, value, v => { dataObject.classid = v; }, WVClassAggregate.BindingEventArgs.ClassID);
            }
        }

        public WVClass Class
        {
            // Resolved through WVClass.FromID on every access, not cached. Methods below that read
            // Class several times repeat the lookup each time.
            get { return WVClass.FromID(this.Repository, this.ClassID); }
        }

        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // The item is scoped to exactly one id, its owning class. The result is already
            // complete, so it is returned as a finished task.
            return Task.FromResult(new ScopedToIdList(this.ClassID));
        }

        /// <summary>
        /// Fires when the <see cref="IsDisabled"/> property has changed
        /// </summary>
        public event EventHandler IsDisabledChanged;

        /// <summary>
        /// Fires the <see cref="IsDisabledChanged"/> event
        /// </summary>
        protected void OnIsDisabledChanged()
        {
            // With no subscribers the handler is null and nothing is raised.
            if (this.IsDisabledChanged != null)
            {
                this.IsDisabledChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns every aggregate in the repository, across all classes.
        /// </summary>
        public static Task<RepositoryItemList<WVClassAggregate>> GetClassAggregatesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVClassAggregate>(RepositoryItemType.WVClassAggregate);
        }

        /// <summary>
        /// Builds the row, wraps it in an item, then registers it. The order matters: the item
        /// joins the repository and attaches to the class before its create command is queued.
        /// </summary>
        public static async Task<WVClassAggregate> CreateAsync(WVClass cls, string name, CancellationToken cancellation, bool forAttributeValueMaintenance = false)
        {
            var repository = cls.Repository;

            var itemData = new RepositoryItemData();
            // New rows start with a fresh ID, the owning class's database ID, type
            // RelatedAttributeFormulaBucketLists, and triggers Add|Modify|Delete. Flags are either
            // Maintenance alone or 0, depending on forAttributeValueMaintenance.
            itemData.AddDataObject(new rmclasstrigger
            {
                classtriggerid = repository.AllocateNewID(RepositoryItemType.WVClassAggregate),
                rmname = name,
                classid = cls.DatabaseID,
                aggregatetype = (long)AggregateType.RelatedAttributeFormulaBucketLists,
                eventtype = (long)(ObjectEventType.Add | ObjectEventType.Modify | ObjectEventType.Delete),
                flags = forAttributeValueMaintenance ? (long)AggregateFlags.Maintenance : 0
            }, "");

            var classAgg = await RepositoryItemFactory.CreateAsync<WVClassAggregate>(repository, RepositoryItemType.WVClassAggregate, itemData, cancellation);
            // Set through the property after the factory call, so it goes through the flags setter
            // and its change notification rather than the initial row literal.
            classAgg.EvaluateFilterByClass = true;
            classAgg.OnCreated();
            await repository.AddRepositoryItemAsync(classAgg);
            await cls.AttachAggregateAsync(classAgg);
            await classAgg.AddCreateItemRepositoryCommandAsync();
            return classAgg;
        }

        public static async Task DeleteAsync(WVClassAggregate classAgg)
        {
            var repository = classAgg.Repository;

            // The delete command is queued before the item is detached from its parent classes and
            // removed from the repository.
            await classAgg.AddDeleteItemRepositoryCommandAsync();

            // Every WVClass parent is found, and each one detaches the aggregate in turn. The
            // lookup uses CancellationToken.None, so it cannot be cancelled.
            var parents = await classAgg.GetParentsAsync<WVClass>(CancellationToken.None, RepositoryItemType.WVClass);

            foreach (var p in parents)
            {
                await p.DetachAggregateAsync(classAgg);
            }
            await repository.RemoveRepositoryItemAsync(classAgg);
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> classID, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var otherItems = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WVClassAggregate, classID, cancellation);
            // No matches gives false. With ignoreItem null, any match gives true. With ignoreItem
            // set, the result is true only if some match has a different ID. For example, if the
            // only match is ignoreItem itself, Any finds nothing and the name counts as free; if
            // there are two matches, one being ignoreItem, the other makes it true.
            return otherItems.Length > 0 && (ignoreItem == null || otherItems.Any(o => o.ID != ignoreItem.ID));
        }

        protected internal override Task InitializeAsync(CancellationToken cancellation)
        {
            // The shared targetaddress column is split according to the UseBuckets flag already on
            // the row, so flags must be loaded before this runs.
            if (this.UseBucketsForTargets)
            {
                _bucketTargetAddress = dataObject.targetaddress;
            }
            else
            {
                _fixedTargetAttributeAddress = dataObject.targetaddress;
            }

            if (StringUtils.IsNotNullOrEmpty(dataObject.testdataaddress))
            {
                // Assigned through the property rather than the field, unlike the other loads in
                // this method, so it passes through SetDataObjectProperty.
                this.FixedTestAttributeAddress = dataObject.testdataaddress;
            }

            // sourcespec is split the same way, using the ScopeFormula bit: a formula when
            // calculated, otherwise an attribute address.
            if (this.UseCalculatedSource)
            {
                _calculatedSourceValue = dataObject.sourcespec;
            }
            else
            {
                _fixedSourceAttributeAddress = dataObject.sourcespec;
            }

            // The base initialization runs only after the private fields are filled.
            return base.InitializeAsync(cancellation);
        }

        /// <summary>
        /// Yields exactly one check box, the disable toggle, bound by the IsDisabled property name.
        /// </summary>
        public IEnumerable<CheckBoxInfo> GetCheckBoxInfos()
        {
            bool isEnabled = true;
            // The toggle is greyed out when any application of the owning class is password
            // protected. A null class or null application list leaves it enabled.
            if (Class != null && Class.Applications != null)
            {
                if (Class.Applications.Any(a => a.IsPasswordProtected))
                {
                    isEnabled = false;
                }
            }
            yield return new CheckBoxInfo(Strings.GetString("STR_DISABLE"), BindingEventArgs.IsDisabled.PropertyName, isEnabled);
        }

        /// <summary>
        /// Collects the IDs of every attribute and filter this aggregate's addresses refer to. The
        /// HashSet removes duplicates when several paths pass through the same attribute. Addresses
        /// that fail to resolve add nothing.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            HashSet<ItemID> idListScopeChecker = new HashSet<ItemID>();

            if (this.UseBucketsForTargets)
            {
                WVClass.AttributeInfo[] attributes;
                // Every resolved step of the bucket target path counts, and entries without an
                // Attribute are skipped.
                if (Class.GetAttributesFromSymbolicAddress(this.BucketTargetAddress, out attributes))
                {
                    idListScopeChecker.AddRange(attributes.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                    // Last() expects a successful resolve to return at least one entry. When the
                    // path ends on a related object, each bucket's own target address is resolved
                    // against that related class, not the owning class.
                    var lastAttr = attributes.Last();
                    if (lastAttr.Attribute != null && lastAttr.Attribute.DataType == AttributeType.RelatedObject)
                    {
                        var relClass = lastAttr.Attribute.RelatedClass;
                        foreach (var item in this.Buckets)
                        {
                            if (relClass.GetAttributesFromSymbolicAddress(item.targetaddress, out attributes))
                            {
                                idListScopeChecker.AddRange(attributes.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                            }
                        }
                    }
                }
                // The bucket selector address is resolved against the owning class and adds its
                // attributes as well.
                if (Class.GetAttributesFromSymbolicAddress(this.BucketSelectAddress, out attributes))
                {
                    idListScopeChecker.AddRange(attributes.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                }
            }
            else
            {
                WVClass.AttributeInfo[] attributes;
                // Without buckets, only the fixed target address is resolved, whichever target
                // mode is set.
                if (Class.GetAttributesFromSymbolicAddress(this.FixedTargetAttributeAddress, out attributes))
                {
                    idListScopeChecker.AddRange(attributes.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                }
            }
            // A calculated source is a formula rather than an address, so it is not resolved here.
            if (!this.UseCalculatedSource)
            {
                WVClass.AttributeInfo[] attrs;
                if (Class.GetAttributesFromSymbolicAddress(this.FixedSourceAttributeAddress, out attrs))
                {
                    idListScopeChecker.AddRange(attrs.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                }
            }
            // The test address counts only when a condition type other than None is set.
            if (this.TestType != ConditionType.None)
            {
                WVClass.AttributeInfo[] attrTest;
                if (Class.GetAttributesFromSymbolicAddress(this.TestDataAddress, out attrTest))
                {
                    idListScopeChecker.AddRange(attrTest.Where(o => o.Attribute != null).Select(o => o.Attribute.ID));
                }
            }
            if (this.SourceFilterID != ItemID.None)
            {
                idListScopeChecker.Add(this.SourceFilterID);
            }
            // The constraint address converts to a sequence of numeric attribute IDs, and each is
            // wrapped as a WVAttribute ItemID.
            var constrAttrIDs = RepositoryUtils.ConvertStringToDataAddress(this.ConstraintAddress);
            foreach (var attrID in constrAttrIDs)
            {
                idListScopeChecker.Add(new ItemID(RepositoryItemType.WVAttribute, attrID));
            }

            return Task.FromResult<IEnumerable<ItemID>>(idListScopeChecker);
        }

        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // A Repeating aggregate stores no target or source, so both shared columns are blanked
            // whatever the private fields hold.
            if (AggregateType == AggregateType.Repeating)
            {
                dataObject.targetaddress = String.Empty;
                dataObject.sourcespec = String.Empty;
            }
            else
            {
                // Only the active member of each pair is written back, trimmed. For example, with
                // buckets on and BucketTargetAddress " A.B ", targetaddress becomes "A.B" and
                // FixedTargetAttributeAddress is ignored.
                if (this.UseBucketsForTargets)
                {
                    dataObject.targetaddress = this.BucketTargetAddress.Trim();
                }
                else
                {
                    dataObject.targetaddress = this.FixedTargetAttributeAddress.Trim();
                }

                if (this.UseCalculatedSource)
                {
                    dataObject.sourcespec = this.CalculatedSourceValue.Trim();
                }
                else
                {
                    dataObject.sourcespec = this.FixedSourceAttributeAddress.Trim();
                }
            }

            // testvalue is trimmed in place on the row before the data objects are added to the
            // command.
            dataObject.testvalue = dataObject.testvalue.Trim();

            // The data objects of this item are added to the command, and the method reports
            // success with true.
            await command.AddDataObjectsAsync(this);
            return true;
        }

        private WVClass GetEvaluateRelatedFromClass()
        {
            // Takes only the first ID from the constraint address and returns that attribute's
            // class. It returns null when the address yields no IDs or the attribute cannot be
            // found.
            var addressIDs = RepositoryUtils.ConvertStringToDataAddress(this.ConstraintAddress);
            if (EnumerableUtils.HasItems(addressIDs))
            {
                var attr = WVAttribute.FromID(this.Repository, new ItemID(RepositoryItemType.WVAttribute, addressIDs.First()));
                if (attr != null)
                {
                    return attr.Class;
                }
            }
            return null;
        }

        public Task SetBucketsAsync(IEnumerable<rmclasstrigbucket> newBuckets, CancellationToken cancellation)
        {
            // All existing bucket rows are dropped before the new set is added, so the call
            // replaces the buckets rather than merging them. An empty input leaves no buckets.
            this.RemoveDataObjectsOfType<rmclasstrigbucket>();
            this.AddDataObjects(newBuckets);
            // The modification is reported with ChangeType.Unknown and no property name, because
            // no single property changed.
            return this.OnModifiedAsync(ChangeType.Unknown, null, cancellation);
        }
        
        protected override async Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Base handling runs first, then an update command is queued for this item.
            await base.OnModifiedExistingItemOverrideAsync(changeType, propertyName, cancellation);
            await this.AddUpdateItemRepositoryCommandAsync();
        }
        
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, a non-empty constraint address is replaced with the result of
            // GetUpdatedDataAddressAsync. The assignment goes through the case-insensitive setter,
            // so a result that differs only in letter case is not stored.
            if (!String.IsNullOrEmpty(this.ConstraintAddress))
            {
                this.ConstraintAddress = await this.GetUpdatedDataAddressAsync(this.ConstraintAddress);
            }
        }

        /// <summary>
        /// Recomputes whether live updates are allowed from the current target settings and
        /// aggregate type, and switches live updates off when they are not.
        /// </summary>
        public void UpdateCanEnableLiveUpdates()
        {
            bool canEnable = true;

            WVClass.AttributeInfo[] attributeList;
            // With a local target, any related-object attribute on the resolved path blocks live
            // updates. An address that does not resolve leaves canEnable true.
            if (this.UseLocalAttributeForTarget && Class.GetAttributesFromSymbolicAddress(FixedTargetAttributeAddress, out attributeList))
            {
                canEnable = !attributeList.Any(o => o.Attribute != null && o.Attribute.DataType == AttributeType.RelatedObject);
            }

            // Related or bucket targets, or the Repeating type, block live updates no matter what
            // the address check found. Example: local target on, path with no related objects,
            // type Repeating gives false.
            if (this.UseRelatedAttributeForTarget || this.UseBucketsForTargets || this.AggregateType == AggregateType.Repeating)
            {
                canEnable = false;
            }

            if (!canEnable)
            {
                // EnableLiveUpdates is only ever forced off here, never on. Once allowed again, it
                // stays off until set explicitly.
                this.EnableLiveUpdates = false;
            }

            _canEnableLiveUpdates = canEnable;
            // The notification is raised on every call, even when the value has not changed.
            this.OnPropertyChanged(WVClassAggregate.BindingEventArgs.CanEnableLiveUpdates.PropertyName);

        }

        /// <summary>
        /// These accessors are handed to the base constructor so it can read and write the key
        /// (classtriggerid) and name (rmname) columns.
        /// </summary>
        private static readonly Func<rmclasstrigger, long> fnGetID = o => o.classtriggerid;
        private static readonly Action<rmclasstrigger, long> fnSetID = (o, v) => { o.classtriggerid = v; };
        private static readonly Func<rmclasstrigger, string> fnGetName = o => o.rmname;
        private static readonly Action<rmclasstrigger, string> fnSetName = (o, v) => { o.rmname = v; };


        /// <summary>
        /// Holds one cached PropertyChangedEventArgs per bindable property, built from a lambda so
        /// the name follows the property. The setters above pass these to identify what changed.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static System.ComponentModel.PropertyChangedEventArgs EvaluateOnCreate
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateOnCreate);

            public static System.ComponentModel.PropertyChangedEventArgs EvaluateOnModify
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateOnModify);

            public static System.ComponentModel.PropertyChangedEventArgs EvaluateOnDelete
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateOnDelete);

            public static System.ComponentModel.PropertyChangedEventArgs EvaluateOnDemand
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateOnDemand);

            public static System.ComponentModel.PropertyChangedEventArgs EvaluateOnValidate
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateOnValidate);

            public static System.ComponentModel.PropertyChangedEventArgs AggregateType
                = PropertyHelper.CreateEventArg<WVClassAggregate, AggregateType>(o => o.AggregateType);

            public static System.ComponentModel.PropertyChangedEventArgs TestDataAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.TestDataAddress);

            public static System.ComponentModel.PropertyChangedEventArgs TestOperator
                = PropertyHelper.CreateEventArg<WVClassAggregate, wvOperator>(o => o.TestOperator);

            public static System.ComponentModel.PropertyChangedEventArgs TestValue
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.TestValue);

            public static System.ComponentModel.PropertyChangedEventArgs Description
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.Description);

            public static System.ComponentModel.PropertyChangedEventArgs BucketSelectAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.BucketSelectAddress);

            public static System.ComponentModel.PropertyChangedEventArgs UseCalculatedSource
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseCalculatedSource);

            /// <summary>
            /// The field is named UseBuckets, but the property it names is UseBucketsForTargets.
            /// </summary>
            public static System.ComponentModel.PropertyChangedEventArgs UseBuckets
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseBucketsForTargets);

            public static System.ComponentModel.PropertyChangedEventArgs BucketTargetAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.BucketTargetAddress);

            public static System.ComponentModel.PropertyChangedEventArgs FixedTargetAttributeAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.FixedTargetAttributeAddress);

            public static System.ComponentModel.PropertyChangedEventArgs FixedTestAttributeAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.FixedTestAttributeAddress);

            public static System.ComponentModel.PropertyChangedEventArgs CalculatedSourceValue
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.CalculatedSourceValue);

            public static System.ComponentModel.PropertyChangedEventArgs FixedSourceAttributeAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.FixedSourceAttributeAddress);

            /// <summary>
            /// Besides the setter, GetCheckBoxInfos uses this PropertyName to bind the disable
            /// check box.
            /// </summary>
            public static System.ComponentModel.PropertyChangedEventArgs IsDisabled
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.IsDisabled);
            
            public static System.ComponentModel.PropertyChangedEventArgs UseLocalAttributeForSource
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseLocalAttributeForSource);

            public static System.ComponentModel.PropertyChangedEventArgs UseRelatedAttributeForSource
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseRelatedAttributeForSource);

            public static System.ComponentModel.PropertyChangedEventArgs UseLocalAttributeForTarget
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseLocalAttributeForTarget);

            public static System.ComponentModel.PropertyChangedEventArgs UseRelatedAttributeForTarget
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.UseRelatedAttributeForTarget);

            public static System.ComponentModel.PropertyChangedEventArgs TestType
                = PropertyHelper.CreateEventArg<WVClassAggregate, ConditionType>(o => o.TestType);

            public static System.ComponentModel.PropertyChangedEventArgs TestFilterID
                = PropertyHelper.CreateEventArg<WVClassAggregate, ItemID>(o => o.TestFilterID);

            public static System.ComponentModel.PropertyChangedEventArgs SourceFilterID
                = PropertyHelper.CreateEventArg<WVClassAggregate, ItemID>(o => o.SourceFilterID);

            public static System.ComponentModel.PropertyChangedEventArgs SourceClassID
                = PropertyHelper.CreateEventArg<WVClassAggregate, ItemID>(o => o.SourceClassID);

            public static System.ComponentModel.PropertyChangedEventArgs EvaluateFilterByClass
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EvaluateFilterByClass);

            public static System.ComponentModel.PropertyChangedEventArgs SuppressInheritance
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.SuppressInheritance);

            public static System.ComponentModel.PropertyChangedEventArgs EnableLiveUpdates
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.EnableLiveUpdates);

            public static System.ComponentModel.PropertyChangedEventArgs ConstraintAddress
                = PropertyHelper.CreateEventArg<WVClassAggregate, string>(o => o.ConstraintAddress);

            /// <summary>
            /// Raised by UpdateCanEnableLiveUpdates, since the property has no setter of its own.
            /// </summary>
            public static System.ComponentModel.PropertyChangedEventArgs CanEnableLiveUpdates
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.CanEnableLiveUpdates);

            public static System.ComponentModel.PropertyChangedEventArgs IsForAttributeMaintenance
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.IsForAttributeMaintenance);

            public static System.ComponentModel.PropertyChangedEventArgs ConstraintSetID
                = PropertyHelper.CreateEventArg<WVClassAggregate, ItemID>(o => o.ConstraintSetID);

            public static System.ComponentModel.PropertyChangedEventArgs ClassID
                = PropertyHelper.CreateEventArg<WVClassAggregate, ItemID>(o => o.ClassID);

            public static System.ComponentModel.PropertyChangedEventArgs AllowUserEdits
                = PropertyHelper.CreateEventArg<WVClassAggregate, bool>(o => o.AllowUserEdits);
        }
    }
}
