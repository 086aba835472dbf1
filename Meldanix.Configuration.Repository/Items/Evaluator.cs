/*
 * Wraps a statusevaluator row as a repository item that links a source status step to a target
 * status step inside one scan process, and exposes the row's columns as properties that report
 * changes. CreateEvaluatorAsync allocates an ID, builds the item with RepositoryItemFactory, adds
 * it to the repository and records a create command. Deletion removes the item and records a
 * delete command, and can first detach it from both steps. Edits to an existing item record an
 * update command through the modification override. The step and scan process links are looked up
 * in the repository by ID on each access rather than held on the item.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;
using Repository = Meldanix.Configuration.Repository.Repository;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    ///     Represents a Status Evaluator
    /// </summary>
    [RepositoryItem(RepositoryItemType.StatusEvaluator)]
    [RepositoryItemDataObject(typeof(statusevaluator), nameof(statusevaluator.sourcenodenum),
        RepositoryItemType.StatusStep)]
    [RepositoryItemDataObject(typeof(statusevaluator), nameof(statusevaluator.targetnodenum),
        RepositoryItemType.StatusStep)]
    [RepositoryItemDataObject(typeof(statusevaluator), nameof(statusevaluator.scanprocessxsqnum), RepositoryItemType.ScanProcess)]
    [RepositoryItemScopedTo(RepositoryItemType.ScanProcess)]
    public class Evaluator : RepositoryItem<statusevaluator>, IScanProcessScope, Meldanix.Common.Core.Routing.IProcessEdge
    {
        public bool IsOrphaned()
        {
            return true;
        }

        /// <summary>
        /// Resolved from the repository on every read using ScanProcessID, so nothing is cached on
        /// this item.
        /// </summary>
        public ScanProcess ScanProcess => ScanProcess.FromID(Repository, ScanProcessID);

        public Task<ScanProcess> GetScanProcessAsync(CancellationToken cancellation)
        {
            return ScanProcess.FromIDAsync(Repository, ScanProcessID, cancellation);
        }

        /// <summary>
        /// Converts the raw scanprocessxsqnum column into a typed ItemID for the ScanProcess item
        /// type, recomputed on every read; the base class helper does the conversion.
        /// </summary>
        public ItemID ScanProcessID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.ScanProcess,
                    dataObject.scanprocessxsqnum);
            }
        }

        /// <summary>
        /// The evaluator is scoped to at most one scan process. The result is an empty list when
        /// the ID is null or None, and otherwise a list holding that single ID. Both branches
        /// complete synchronously.
        /// </summary>
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            if (ScanProcessID == null || ScanProcessID == ItemID.None) {
                return Task.FromResult(ScopedToIdList.Empty);
            }

            ScopedToIdList ids = new ScopedToIdList(ScanProcessID);
            return Task.FromResult(ids);
        }

        /// <summary>
        /// The error flag on Obsolete makes any direct call to this constructor fail to compile, so
        /// instances come from RepositoryItemFactory.CreateAsync, as in CreateEvaluatorAsync and
        /// Clone. EVALUATORNUM is passed to the base as the key column.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public Evaluator( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) :
            base( repository, itemType, itemData, statusevaluator.Columns.EVALUATORNUM, string.Empty ) {
        }

        /// <summary>
        /// For routing, the edge's identity is this item's own database ID, the evaluatornum
        /// column.
        /// </summary>
        public long NodeID => ID.DatabaseID;

        /// <summary>
        /// StatusStepId
        /// </summary>
        public long SourceNodeID
        {
            get => dataObject.sourcenodenum;
            // The StatusStepID binding argument is raised for this property despite the different
            // name; BindingEventArgs builds it from SourceNodeID.
            set =>
                SetDataObjectProperty(dataObject.sourcenodenum, value, v => { dataObject.sourcenodenum = v; },
                    BindingEventArgs.StatusStepID );
        }

        public EvaluatorType EvaluatorType
        {
            // Stored as a long column and cast to and from the enum; a stored number with no
            // matching member still casts without error, giving an unnamed enum value.
            get => (EvaluatorType)dataObject.evaluatortype;
            set => SetDataObjectProperty( dataObject.evaluatortype, (long)value,
                v => dataObject.evaluatortype = v, BindingEventArgs.EvaluatorType );
        }

        public long ValueID
        {
            get => dataObject.valuenum;
            set => SetDataObjectProperty( dataObject.valuenum, value, v => dataObject.valuenum = v,
                BindingEventArgs.ValueID );
        }

        public string EvaluatorValue
        {
            get => dataObject.evaluatorvalue;
            // Unlike the numeric setters, this one passes a current-culture, case-insensitive
            // comparison along with the old and new values.
            set => SetDataObjectProperty( dataObject.evaluatorvalue, value, StringComparison.CurrentCultureIgnoreCase,
                v => dataObject.evaluatorvalue = v,
                BindingEventArgs.EvaluatorValue );
        }

        public long TargetNodeID
        {
            get => dataObject.targetnodenum;
            set => SetDataObjectProperty( dataObject.targetnodenum, value,
                v => dataObject.targetnodenum = v, BindingEventArgs.TargetNodeID );
        }

        public long OrdinalPosition
        {
            get => dataObject.ordinalposition;
            set => SetDataObjectProperty( dataObject.ordinalposition, value, v => dataObject.ordinalposition = v,
                BindingEventArgs.OrdinalPosition );
        }

        public long SourceSide
        {
            get => dataObject.sourceside;
            set => SetDataObjectProperty( dataObject.sourceside, value, v => dataObject.sourceside = v,
                BindingEventArgs.SourceSide );
        }

        public long TargetSide
        {
            get => dataObject.targetside;
            set => SetDataObjectProperty( dataObject.targetside, value, v => dataObject.targetside = v,
                BindingEventArgs.TargetSide );
        }

        public StatusStep FromStatusStep
        {
            get
            {
                // Builds an ItemID from the raw SourceNodeID and looks the step up again on each
                // access; DetachAndDeleteEvaluatorAsync and AttachEvaluatorToSourceAndTargetAsync
                // treat a null result as no step.
                return StatusStep.FromID(Repository, new ItemID( RepositoryItemType.StatusStep, SourceNodeID ));
            }
        }

        public StatusStep ToStatusStep
        {
            get
            {
                return StatusStep.FromID(Repository, new ItemID( RepositoryItemType.StatusStep, TargetNodeID ));
            }
        }

        /// <summary>
        /// Creates a new evaluator that keeps the original's type, value, ordinal position and
        /// sides but takes new endpoints and a new scan process. It gets a freshly allocated ID and
        /// is added and recorded like any other created evaluator.
        /// </summary>
        public static async Task<Evaluator> CopyEvaluatorAsync(Evaluator originalEvaluator, long sourceNodeID,
            long targetNodeID, long scanProcessID)

        {
            // The enum is cast to int here and widened back to long for the evaluatorType
            // parameter.
            return await Evaluator.CreateEvaluatorAsync(originalEvaluator.Repository, sourceNodeID, targetNodeID,
                (int)originalEvaluator.EvaluatorType, originalEvaluator.ValueID, originalEvaluator.EvaluatorValue,
                originalEvaluator.OrdinalPosition, scanProcessID, originalEvaluator.TargetSide,
                originalEvaluator.SourceSide);
        }

        /// <summary>
        ///     Create Evaluator
        /// </summary>
        /// <param name="repository">Repository instance in which the item belongs.</param>
        /// <returns>The newly created Evaluator</returns>
        public static async Task<Evaluator> CreateEvaluatorAsync( Repository repository, long sourceNodeID,
            long targetNodeID, long evaluatorType, long valueID, string evaluatorValue, long ordinalPosition, long scanProcessID, long targetSide = 0, long sourceSide = 0)
        {
            // Example: CreateEvaluatorAsync(repo, 10, 20, ...) with no side arguments stores
            // sourcenodenum 10, targetnodenum 20, and 0 for both sides.
            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject( new statusevaluator
            {
                evaluatornum = repository.AllocateNewID( RepositoryItemType.StatusEvaluator ),
                sourcenodenum = sourceNodeID,
                evaluatortype = evaluatorType,
                valuenum = valueID,
                evaluatorvalue = evaluatorValue,
                targetnodenum = targetNodeID,
                ordinalposition = ordinalPosition,
                scanprocessxsqnum = scanProcessID,
                targetside = targetSide,
                sourceside = sourceSide
            } );

            // The factory only builds the object and does not place it in the repository, which is
            // why the explicit add follows.
            Evaluator newEvaluator = await RepositoryItemFactory.CreateAsync<Evaluator>(repository,
                RepositoryItemType.StatusEvaluator, itemData, CancellationToken.None);
            
            // OnCreated runs before the item is added and before the create command is recorded.
            newEvaluator.OnCreated();

            await repository.AddRepositoryItemAsync(newEvaluator);
            // Recorded after the add, so the command refers to an item already in the repository.
            await newEvaluator.AddCreateItemRepositoryCommandAsync();

            return newEvaluator;
        }

        /// <summary>
        /// Detaches an Evaluator from its associated StatusSteps before deleting it from the repository.
        /// </summary>
        /// <param name="evaluator">The Evaluator to delete.</param>
        public static async Task DetachAndDeleteEvaluatorAsync(Evaluator evaluator)
        {
            // Each step is asked to detach the evaluator before it is removed. A step whose ID
            // does not resolve is skipped. The null check and the call each perform their own
            // lookup.
            if (evaluator.FromStatusStep != null) {
                await evaluator.FromStatusStep.DetachEvaluatorAsync(evaluator);
            }
            if (evaluator.ToStatusStep != null) {
                await evaluator.ToStatusStep.DetachEvaluatorAsync(evaluator);
            }

            await DeleteEvaluatorAsync( evaluator );
        }

        /// <summary>
        ///     Deletes the specified evaluator from the Repository.
        /// </summary>
        /// <param name="evaluator"> Evaluator to delete. </param>
        public static async Task DeleteEvaluatorAsync( Evaluator evaluator ) {
            // Touches no status step; DetachAndDeleteEvaluatorAsync adds that detaching. The
            // delete command is recorded after the removal, mirroring the order used on creation.
            await evaluator.Repository.RemoveRepositoryItemAsync(evaluator);
            await evaluator.AddDeleteItemRepositoryCommandAsync();
        }

        /// <summary>
        ///     Returns a list of all evaluators in the Repository.
        /// </summary>
        /// <param name="repository"> Repository instance to pull the item from. </param>
        public static Task<RepositoryItemList<Evaluator>> GetEvaluatorsAsync( Repository repository ) {
            return repository.GetAllItemsAsync<Evaluator>(RepositoryItemType.StatusEvaluator);
        }

        /// <summary>
        ///     Returns an evaluator that has the given DatabaseID.
        /// </summary>
        /// <param name="repository"> Repository instance to pull the item from. </param>
        /// <param name="id"> DatabaseID of the Evaluator in the Repository. </param>
        public static Task<Evaluator> FromIDAsync( Repository repository, long id ) {
            // Looks up by the StatusEvaluator item type and the raw database ID.
            return repository.TryGetRepositoryItemAsync<Evaluator>(RepositoryItemType.StatusEvaluator, id);
        }

        protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string propertyName,
            CancellationToken cancellation )
        {
            // Every change to an existing item becomes one update command, whatever changeType and
            // propertyName are.
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Builds a second instance over a fresh statusevaluator copy that keeps the same
        /// evaluatornum, so it shares this item's ID. Unlike CreateEvaluatorAsync, it allocates no
        /// ID, does not add the item to the repository and records no command. The async factory
        /// call is run to completion on the calling thread.
        /// </summary>
        public Evaluator Clone()
        {
            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject( new statusevaluator
            {
                sourcenodenum = this.SourceNodeID,
                evaluatortype = (long)this.EvaluatorType,
                valuenum = this.ValueID,
                evaluatorvalue = this.EvaluatorValue,
                targetnodenum = this.TargetNodeID,
                ordinalposition = this.OrdinalPosition,
                scanprocessxsqnum = this.ScanProcessID.DatabaseID,
                targetside = this.TargetSide,
                sourceside = this.SourceSide,
                evaluatornum = this.DatabaseID
            } );

            return AsyncUtils.RunSynchronously(() => RepositoryItemFactory.CreateAsync<Evaluator>(Repository,
                RepositoryItemType.StatusEvaluator, itemData, CancellationToken.None));
        }

        /// <summary>
        /// Counterpart to the detaching in DetachAndDeleteEvaluatorAsync. It attaches this
        /// evaluator to whichever of its source and target steps resolve, the source first.
        /// </summary>
        public async Task AttachEvaluatorToSourceAndTargetAsync() {
            if (FromStatusStep != null) {
                await FromStatusStep.AttachEvaluatorAsync(this);
            }
            if (ToStatusStep != null) {
                await ToStatusStep.AttachEvaluatorAsync(this);
            }
        }

        /// <summary>
        /// Hides the base BindingEventArgs so that Evaluator's setters can name their own
        /// per-property event arguments. Each argument is created once, from a lambda that selects
        /// the property.
        /// </summary>
        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs StatusStepID =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.SourceNodeID);

            public static readonly PropertyChangedEventArgs EvaluatorType =
                PropertyHelper.CreateEventArg<Evaluator, EvaluatorType>(o => o.EvaluatorType);

            public static readonly PropertyChangedEventArgs ValueID =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.ValueID);

            public static readonly PropertyChangedEventArgs EvaluatorValue =
                PropertyHelper.CreateEventArg<Evaluator, string>(o => o.EvaluatorValue);

            public static readonly PropertyChangedEventArgs TargetNodeID =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.TargetNodeID);

            public static readonly PropertyChangedEventArgs OrdinalPosition =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.OrdinalPosition);

            public static readonly PropertyChangedEventArgs SourceSide =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.SourceSide);

            public static readonly PropertyChangedEventArgs TargetSide =
                PropertyHelper.CreateEventArg<Evaluator, long>(o => o.TargetSide);
        }
    }
}
