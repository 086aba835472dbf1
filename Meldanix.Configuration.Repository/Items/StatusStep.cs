/*
 * Models one step of a scan process as a repository item. It reads and writes its own statusstep
 * row, a scanprocessxss row holding its position and drawing style, and a
 * BatchDocumentStepSettings object kept in the item's data. New steps come from CreateAsync: it
 * builds the data row, lets RepositoryItemFactory create the plain item, has
 * BuildSpecificStatusStep wrap it in the subclass matching its Action, then places that wrapper,
 * grants it user groups and registers it. Property setters go through SetDataObjectProperty, which
 * writes only on a real change, raises notification and starts OnModifiedAsync without waiting.
 * Evaluators are linked to both the step they leave and the step they enter, so readers filter by
 * source node. DeleteStatusStepAsync removes linked evaluators and timers before the step, and
 * ValidateOverrideAsync checks the name, evaluators and routes through the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Configuration.Repository.Items
{
    using System.Runtime.CompilerServices;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Routing;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Data;
    using Meldanix.Types;

    /// <summary>
    /// Status Stept for a Batch
    /// </summary>
    [RepositoryItem(
        RepositoryItemType.ScanProcess_StatusStep,
        OwnedBy = RepositoryItemOwnership.ScanProcessDesigner)]
    [RepositoryItemDataObject(
        typeof(statusstep),
        statusstep.ColumnNames.SCANPROCESSXSQNUM,
        RepositoryItemType.ScanProcess)]
    [RepositoryItemDataObject(
        typeof(scanprocessxss),
        scanprocessxss.ColumnNames.SCANPROCESSXSQNUM,
        RepositoryItemType.ScanProcess)]
    [RepositoryItemDataObject(
        typeof(scanprocessxss),
        scanprocessxss.ColumnNames.STATUSSTEPNUM,
        RepositoryItemType.ScanProcess_StatusStep)]

    [RepositoryItemDataObject(
        typeof(sqbatchcustom),
        sqbatchcustom.ColumnNames.STATUSSTEPNUM,
        RepositoryItemType.ScanProcess_StatusStep)]
    [RepositoryItemScopedTo(RepositoryItemType.ScanProcess)]
    public class StatusStep : RepositoryItem<statusstep>,
        IScanProcessScope,
        IStatusStep,
        IUserGroupAccess,
        Meldanix.Common.Core.Routing.IProcessNode
    {
        /// <summary>
        /// Routing code sees the step by its database number, the same value NodeID returns.
        /// </summary>
        long Meldanix.Common.Core.Routing.IProcessNode.ID => ID.DatabaseID;

        /// <summary>
        /// The numbers in ActionSettings of the step options the OCR and advanced capture steps
        /// test by these names.
        /// </summary>
        public static class ActionSettingsFlags
        {
            /// <summary>
            /// Each constant is the numeric value of a StatusActions member, so code looking in
            /// ActionSettings for these options compares against the enum's own numbers rather than
            /// literals.
            /// </summary>
            public const long IsIdcOcrIndexedDocs = (long)StatusActions.IdcOcrIndexedDocs;
            public const long IsIdcDisableOcrTextPopup = (long)StatusActions.IdcDisableOcrTextPopup;
            public const long IsACSkipUnidentifiedFirstPage = (long)StatusActions.ACSkipUnidentifiedFirstPage;
            public const long IsAdvancedCaptureMaintainLogging = (long)StatusActions.AdvancedCaptureMaintainLogging;
        }

        /// <summary>
        /// Built lazily by GraphicalStyle and null until first read; SetGraphicalStyleID does
        /// nothing while it is still null.
        /// </summary>
        private StatusStepGfxStyle _graphicalStyle;

        /// <summary>
        /// Returns the subclass object for the step's Action. When baseStep already holds a
        /// SpecificStep with the same Action, that object is returned as is, so repeated calls
        /// share one wrapper; otherwise a new wrapper is built from baseStep. Actions with no case,
        /// such as Classification or ClassificationVerification, get baseStep itself back. Each
        /// cast expects the stored SpecificStep to be the type matching its Action; any other
        /// runtime type raises InvalidCastException.
        /// </summary>
        public static StatusStep BuildSpecificStatusStep(StatusStep baseStep)
        {
            // A null baseStep is rejected here, before SpecificStep or Action is read.
            Meldanix.Common.Guard.VerifyArgumentNotNull(baseStep);

            // A SpecificStep whose Action differs from the base step's is not reused, and a fresh
            // wrapper of the matching type is built instead.
            var isSpecificStep = baseStep.SpecificStep != null &&
                                 baseStep.SpecificStep.Action == baseStep.Action;

            switch (baseStep.Action)
            {
                // ICSegment maps to the advanced capture type; every case below follows the same
                // reuse-or-wrap pattern with its own subclass.
                case BatchDocumentAction.ICSegment:
                    if (isSpecificStep)
                    {
                        return (AdvancedCaptureStatusStep)baseStep.SpecificStep;
                    }
                    return new AdvancedCaptureStatusStep(baseStep);

                case BatchDocumentAction.BarCode:
                    if (isSpecificStep)
                    {
                        return (BarCodeStatusStep)baseStep.SpecificStep;
                    }
                    return new BarCodeStatusStep(baseStep);
                case BatchDocumentAction.CustomProcess:
                    if (isSpecificStep)
                    {
                        return (CustomProcessStatusStep)baseStep.SpecificStep;
                    }
                    return new CustomProcessStatusStep(baseStep);
                case BatchDocumentAction.DocSeparation:
                    if (isSpecificStep)
                    {
                        return (DocumentSeparationStatusStep)baseStep.SpecificStep;
                    }
                    return new DocumentSeparationStatusStep(baseStep);
                case BatchDocumentAction.Export:
                    if (isSpecificStep)
                    {
                        return (ExportStatusStep)baseStep.SpecificStep;
                    }
                    return new ExportStatusStep(baseStep);
                case BatchDocumentAction.ICAP:
                    if (isSpecificStep)
                    {
                        return (ICAPStatusStep)baseStep.SpecificStep;
                    }
                    return new ICAPStatusStep(baseStep);
                case BatchDocumentAction.ICEOB:
                    if (isSpecificStep)
                    {
                        return (ICEOBStatusStep)baseStep.SpecificStep;
                    }
                    return new ICEOBStatusStep(baseStep);
                case BatchDocumentAction.ImageProcessing:
                    if (isSpecificStep)
                    {
                        return (ImageProcessingStatusStep)baseStep.SpecificStep;
                    }
                    return new ImageProcessingStatusStep(baseStep);
                case BatchDocumentAction.ImageQualityReview:
                    if (isSpecificStep)
                    {
                        return (ImageQualityReviewStatusStep)baseStep.SpecificStep;
                    }
                    return new ImageQualityReviewStatusStep(baseStep);
                case BatchDocumentAction.Import:
                    if (isSpecificStep)
                    {
                        return (ImportStatusStep)baseStep.SpecificStep;
                    }
                    return new ImportStatusStep(baseStep);
                case BatchDocumentAction.Index:
                    if (isSpecificStep)
                    {
                        return (IndexStatusStep)baseStep.SpecificStep;
                    }
                    return new IndexStatusStep(baseStep);
                case BatchDocumentAction.OCR:
                    if (isSpecificStep)
                    {
                        return (OCRStatusStep)baseStep.SpecificStep;
                    }
                    return new OCRStatusStep(baseStep);
                case BatchDocumentAction.Rescan:
                    if (isSpecificStep)
                    {
                        return (RescanStatusStep)baseStep.SpecificStep;
                    }
                    return new RescanStatusStep(baseStep);
                case BatchDocumentAction.Verification:
                    if (isSpecificStep)
                    {
                        return (VerificationStatusStep)baseStep.SpecificStep;
                    }
                    return new VerificationStatusStep(baseStep);
                case BatchDocumentAction.Wait:
                    if (isSpecificStep)
                    {
                        return (WaitingStatusStep)baseStep.SpecificStep;
                    }
                    return new WaitingStatusStep(baseStep);
                case BatchDocumentAction.APAutomation:
                    if (isSpecificStep)
                    {
                        return (APAutomationStatusStep)baseStep.SpecificStep;
                    }
                    return new APAutomationStatusStep(baseStep);
                case BatchDocumentAction.ImportXML:
                    if (isSpecificStep)
                    {
                        return (ImportXMLStep)baseStep.SpecificStep;
                    }
                    return new ImportXMLStep(baseStep);
                case BatchDocumentAction.BrainwareIntegration:
                    if (isSpecificStep)
                    {
                        return (BrainwareIntegrationStatusStep)baseStep.SpecificStep;
                    }
                    return new BrainwareIntegrationStatusStep(baseStep);
                case BatchDocumentAction.ChangeKeyword:
                    if (isSpecificStep)
                    {
                        return (ChangeKeywordStatusStep)baseStep.SpecificStep;
                    }
                    return new ChangeKeywordStatusStep(baseStep);
                case BatchDocumentAction.Prepare:
                    if (isSpecificStep)
                    {
                        return (DocumentPreparationStatusStep)baseStep.SpecificStep;
                    }
                    return new DocumentPreparationStatusStep(baseStep);
                // Actions without a dedicated subclass stay plain StatusStep objects, so callers
                // must not assume a subclass comes back.
                default:
                    return baseStep;
            }
        }

        /// <summary>
        /// A step counts as orphaned when the relationship data lists no ScanProcess parent for it,
        /// whatever its ScanProcessID column holds.
        /// </summary>
        public bool IsOrphaned()
        {
            return !this.GetParents(RepositoryItemType.ScanProcess).Any();
        }

        /// <summary>
        /// Completes synchronously. A step whose ScanProcessID is null or ItemID.None is scoped to
        /// nothing; otherwise the list holds just that one process.
        /// </summary>
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            if (this.ScanProcessID == null || this.ScanProcessID == ItemID.None)
            {
                return Task.FromResult<ScopedToIdList>(ScopedToIdList.Empty);
            }

            return Task.FromResult<ScopedToIdList>(new ScopedToIdList(this.ScanProcessID));
        }

        /// <summary>
        /// Starts as an empty sequence; DocumentTypes hands this field back directly.
        /// </summary>
        private IEnumerable<DocumentType> _docTypes = Enumerable.Empty<DocumentType>();

        /// <summary>
        /// Issues found during initialization wait here until ValidateOverrideAsync copies them
        /// into its result. Enumerating a ConcurrentQueue does not remove items, so every later
        /// validation reports them again.
        /// </summary>
        private readonly ConcurrentQueue<IValidationIssue> _pendingValidationIssues =
            new ConcurrentQueue<IValidationIssue>();

        /// <summary>
        /// Creates a basic non-typed <see cref="StatusStep"/> instance, used internally 
        /// in the creation of specific <see cref="StatusStep"/> objects.
        /// </summary>
        /// <remarks>
        /// Most cases should prefer <see cref="RepositoryItemFactory.CreateAsync{T}(Repository,RepositoryItemType,RepositoryItemData, CancellationToken)"/>
        /// </remarks>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item.")]
        public StatusStep(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                   (DatabaseColumn)statusstep.Columns.STATUSSTEPNUM,
                   (DatabaseColumn)statusstep.Columns.STATUSNAME,
                   (@object) => @object.statusstepnum,
                   (@object, newValue) => { @object.statusstepnum = newValue; },
                   (@object) => @object.statusname,
                   (@object, newValue) => { @object.statusname = newValue; })
        {
        }

        /// <summary>
        ///  Constructor to create a new StatusStep instance based on an existing instance.
        /// </summary>
        protected StatusStep(StatusStep baseStep)
         : this(baseStep.Repository,
                baseStep.RepositoryItemType,
                baseStep.RepositoryItemData)
        {
            // Initialization is run to completion before the constructor returns, blocking the
            // calling thread, so a wrapper built by BuildSpecificStatusStep already has Settings
            // when handed back. The two calls are awaited in this order so PostInitializeAsync
            // sees an initialized item.
            AsyncUtils.RunSynchronously(async () =>
            {
                await InitializeAsync(CancellationToken.None);
                await PostInitializeAsync(CancellationToken.None);
            });
        }

        /// <summary>
        /// Runs the base post-initialization first, then makes sure a settings object exists,
        /// because ActionSettings, StatusStepSettings, MiscSettings and the option flags
        /// dereference Settings without checking.
        /// </summary>
        internal protected override async Task PostInitializeAsync(CancellationToken cancellation)
        {
            await base.PostInitializeAsync(cancellation)
                      .ConfigureAwait(false);

            // A step loaded without settings is recorded as a configuration issue but is still
            // given usable settings, so it can be opened and validated instead of failing on a
            // null.
            if (Settings == null)
            {
                _pendingValidationIssues.Enqueue(
                        new ValidationIssueImpl(ValidationCategories.ScanProcessConfigurationIssue,
                                                Strings.GetString("STR_OS_STEP_SETTINGS_MISSING")));

                // Defaults come from the scan queue of the owning process when both can be found;
                // a missing process or queue falls through to a bare settings object carrying only
                // this step's Action.
                var scanProcess = await GetScanProcessAsync(cancellation)
                                      .ConfigureAwait(false);

                ScanQueue scanQueue = null;
                if (scanProcess != null)
                {
                    scanQueue = await scanProcess.GetScanQueueAsync(cancellation)
                                                 .ConfigureAwait(false);
                }

                // For example, a Wait step in a process with no scan queue ends up with new
                // BatchDocumentStepSettings whose Action is Wait and whose other members keep
                // their initial values.
                Settings = scanQueue?.GetDefaultStepSettings(Action) ??
                          new BatchDocumentStepSettings { Action = Action };
            }
        }

        /// <summary>
        /// Cached subclass wrapper; BuildSpecificStatusStep reuses it only while its Action equals
        /// this step's Action.
        /// </summary>
        public StatusStep SpecificStep { get; set; }


        /// <summary>
        /// The Full Status Name
        /// </summary>
        public string StatusName
        {
            // Read straight from the statusstep row with no conversion.
            get { return (string)dataObject.statusname; }
            set
            {
                // Name is assigned first and regardless of whether the row value differs; the row
                // update below then uses the culture-aware string comparison overload.
                Name = value; // Sets the RepositoryItem.Name property.

                SetDataObjectProperty(StatusName, value, StringComparison.CurrentCulture,
                                      (v) => dataObject.statusname = v);
            }
        }


        /// <summary>
        /// The unique ID of the StatusStep
        /// </summary>
        public long StatusStepID => this.dataObject.statusstepnum;

        /// <summary>
        /// Setting the same number again writes nothing and raises no notification, because
        /// SetDataObjectProperty compares first.
        /// </summary>
        public long StatusID
        {
            get { return dataObject.statusnum; }
            set
            {
                SetDataObjectProperty(StatusID, value, (v) => dataObject.statusnum = v);
            }
        }

        /// <summary>
        ///  An enum that determines what process should happen on this status step.
        /// </summary>
        public BatchDocumentAction Action
        {
            // The row stores the action as a number; the cast hands it back as
            // BatchDocumentAction.
            get { return (BatchDocumentAction)dataObject.actionnum; }
            // Both sides are compared as long before actionnum is written. Changing Action leaves
            // SpecificStep untouched; BuildSpecificStatusStep sees the mismatch the next time it
            // runs and builds a new wrapper.
            set { SetDataObjectProperty((long)Action, (long)value, (v) => dataObject.actionnum = v); }
        }

        /// <summary>
        /// Stored as a plain number in obblobnum; change detection works as for StatusID.
        /// </summary>
        public long OBBlobID
        {
            get { return dataObject.obblobnum; }
            set { SetDataObjectProperty(OBBlobID, value, (v) => dataObject.obblobnum = v); }
        }

        /// <summary>
        /// Same value as the explicit IProcessNode.ID.
        /// </summary>
        public long NodeID => this.ID.DatabaseID;

        /// <summary>
        /// The getter turns the stored scanprocessxsqnum into an ItemID of type ScanProcess; the
        /// setter stores only the DatabaseID part of the given ID.
        /// </summary>
        public ItemID ScanProcessID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.ScanProcess, dataObject.scanprocessxsqnum);
            }
            set { SetDataObjectProperty(dataObject.scanprocessxsqnum, value.DatabaseID, (v) => dataObject.scanprocessxsqnum = v); }
        }

        /// <summary>
        /// <see cref="ScanProcess"/> that contains this <see cref="StatusStep"/>.
        /// </summary>
        public ScanProcess ScanProcess => ScanProcess.FromID(this.Repository, ScanProcessID);

        /// <summary>
        /// Gets the <see cref="ScanProcess"/> that contains this <see cref="StatusStep"/>.
        /// </summary>
        public Task<ScanProcess> GetScanProcessAsync(CancellationToken cancellation) =>
            ScanProcess.FromIDAsync(this.Repository, this.ScanProcessID, cancellation);

        /// <summary>
        /// Reads the user groups linked under the StatusStep-to-UserGroup key, the same key that
        /// AttachUserGroupAsync and DetachUserGroupAsync change.
        /// </summary>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation) =>
            Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this,
                                                                       RelationshipKeys.Scanning.StatusStep.UserGroup_UserGroups,
                                                                       cancellation);

        /// <summary>
        /// Returns every scan queue in the repository, not only the one this step's process uses,
        /// sorted by DisplayName under current-culture rules.
        /// </summary>
        public async Task<IEnumerable<ScanQueue>> GetScanQueuesAsync()
        {
            return (await ScanQueue.GetScanQueuesAsync(this.Repository))
                   .OrderBy(sq => sq.DisplayName, StringComparer.CurrentCulture);
        }

        public IEnumerable<ScanQueue> ScanQueues
        {
            get
            {
                // Blocks the calling thread until the queues are loaded; GetScanQueuesAsync yields
                // the same ordering without blocking.
                return AsyncUtils.RunSynchronously(() => ScanQueue.GetScanQueuesAsync(this.Repository))
                          .OrderBy(sq => sq.DisplayName, StringComparer.CurrentCulture);
            }
        }

        public IEnumerable<BarCodeProcess> BarCodeProcesses
        {
            get
            {
                // Blocking form of GetBarCodeProcessesAsync; it waits on the calling thread until
                // the list is loaded.
                return AsyncUtils.RunSynchronously(() => this.GetBarCodeProcessesAsync());
            }
        }

        /// <summary>
        /// Returns every bar code process in the repository, ordered by DisplayName with the
        /// current culture's string comparer.
        /// </summary>
        public async Task<IEnumerable<BarCodeProcess>> GetBarCodeProcessesAsync()
        {
            return (await this.Repository.GetAllItemsAsync<BarCodeProcess>(RepositoryItemType.BarCodeProcess))
                   .OrderBy(bp => bp.DisplayName, StringComparer.CurrentCulture);
        }

        /// <summary>
        /// Exposes _docTypes as it stands.
        /// </summary>
        public IEnumerable<DocumentType> DocumentTypes
        {
            get { return _docTypes; }
        }

        /// <summary>
        /// Groups Evaluators by TargetNodeID
        /// </summary>
        public IEnumerable<IGrouping<long, Evaluator>> EvaluatorGroupsByTarget => this.Evaluators.GroupBy(eval => eval.TargetNodeID);

        #region Gfx Style

        /// <summary>
        /// Position is kept in the scanprocessxss row in a whole-number unit and converted to WPF
        /// units on read; a step with no such row reports 0. For example, a stored xpos of 1300
        /// reads as 1300 / 1248 * 96 = 100.
        /// </summary>
        public double X
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : ConvertTC2WPFGraphicalUnits(gfx.xpos);
            }
            // The setter creates and attaches a scanprocessxss row on first write, so assigning
            // any style value to a step without one gives it a row. The value is truncated during
            // conversion: 10.05 is stored as 130 and reads back as 10.
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.xpos, ConvertWPF2TCGraphicalUnits(value), (v) => gfx.xpos = v);
            }
        }

        /// <summary>
        /// Same storage and conversion as X, using the ypos column.
        /// </summary>
        public double Y
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : ConvertTC2WPFGraphicalUnits(gfx.ypos);
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.ypos, ConvertWPF2TCGraphicalUnits(value), (v) => gfx.ypos = v);
            }
        }

        /// <summary>
        /// Header fill type. Like every style property below, it reads 0 when no scanprocessxss row
        /// exists, and its setter creates that row on first write.
        /// </summary>
        public long HDRFillType
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.hdrfilltype;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.hdrfilltype, value, (v) => gfx.hdrfilltype = v);
            }
        }

        /// <summary>
        /// The three header colors and the header angle are separate columns of the same row; each
        /// setter writes only its own column and notifies only when that column changes.
        /// </summary>
        public long HDRFillColor1
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.hdrfillcolor1;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.hdrfillcolor1, value, (v) => gfx.hdrfillcolor1 = v);
            }
        }

        public long HDRFillColor2
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.hdrfillcolor2;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.hdrfillcolor2, value, (v) => gfx.hdrfillcolor2 = v);
            }
        }

        public long HDRFillColor3
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.hdrfillcolor3;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.hdrfillcolor3, value, (v) => gfx.hdrfillcolor3 = v);
            }
        }

        public long HDRFillAngle
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.hdrfillangle;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.hdrfillangle, value, (v) => gfx.hdrfillangle = v);
            }
        }

        /// <summary>
        /// Body fill values mirror the header ones and sit in their own columns, so header and body
        /// can be styled independently.
        /// </summary>
        public long FillType
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.filltype;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.filltype, value, (v) => gfx.filltype = v);
            }
        }

        public long FillColor1
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fillcolor1;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fillcolor1, value, (v) => gfx.fillcolor1 = v);
            }
        }

        public long FillColor2
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fillcolor2;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fillcolor2, value, (v) => gfx.fillcolor2 = v);
            }
        }

        public long FillColor3
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fillcolor3;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fillcolor3, value, (v) => gfx.fillcolor3 = v);
            }
        }

        public long FillAngle
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fillangle;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fillangle, value, (v) => gfx.fillangle = v);
            }
        }

        /// <summary>
        /// Stroke type, thickness and color are copied together by CopyGraphicalSettings and by the
        /// two GraphicalStyle sync methods.
        /// </summary>
        public long StrokeType
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.stroketype;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.stroketype, value, (v) => gfx.stroketype = v);
            }
        }

        public long StrokeThickness
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.strokethickness;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.strokethickness, value, (v) => gfx.strokethickness = v);
            }
        }

        public long StrokeColor
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.strokecolor;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.strokecolor, value, (v) => gfx.strokecolor = v);
            }
        }

        /// <summary>
        /// Font size is kept as a whole number, like the other numeric style values.
        /// </summary>
        public long FontSize
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fontsize;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fontsize, value, (v) => gfx.fontsize = v);
            }
        }

        /// <summary>
        /// FontFace is the only string style value; with no row it reads as an empty string rather
        /// than null.
        /// </summary>
        public string FontFace
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? ""
                    : gfx.fontface;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fontface, value, (v) => gfx.fontface = v);
            }
        }

        public long FontColor
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.fontcolor;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.fontcolor, value, (v) => gfx.fontcolor = v);
            }
        }

        /// <summary>
        /// Opacity is stored as a long, so it holds whole numbers only.
        /// </summary>
        public long Opacity
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.opacity;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.opacity, value, (v) => gfx.opacity = v);
            }
        }

        /// <summary>
        /// Flags travels with the other style values whenever styles are copied or synced with
        /// GraphicalStyle.
        /// </summary>
        public long Flags
        {
            get
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                return gfx == null
                    ? 0
                    : gfx.flags;
            }
            set
            {
                var gfx = this.GetDataObject<scanprocessxss>();
                if (gfx == null)
                {
                    gfx = new scanprocessxss();
                    AddDataObject(gfx);
                }

                SetDataObjectProperty(gfx.flags, value, (v) => gfx.flags = v);
            }
        }

        public double Width
        {
            get { return 0; }
            set { }
        }
        public double Height
        {
            get { return 0; }
            set { }
        }
        public long ZIndex
        {
            get { return 0; }
            set { }
        }

        #endregion /Gfx Style

        /// <summary>
        /// The settings live in the item's data, looked up by their type, rather than in a column
        /// of the statusstep row. The setter is private, so outside code can change the object's
        /// contents but cannot replace it.
        /// </summary>
        public BatchDocumentStepSettings Settings
        {
            get { return this.RepositoryItemData.GetObject<BatchDocumentStepSettings>(); ; }
            private set
            {
                // Null is refused so the settings, once set, cannot be cleared; the properties
                // below dereference them without checks.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // Stores the settings under the key typeof(BatchDocumentStepSettings) in the
                // collection returned by GetAllObjects.
                this.RepositoryItemData.GetAllObjects()[typeof(BatchDocumentStepSettings)] = value;
            }
        }

        /// <summary>
        /// Returns the live list held by Settings; changes made to it directly do not pass through
        /// SetDataObjectProperty and raise no change notification by themselves.
        /// </summary>
        public List<long> ActionSettings
        {
            get { return Settings.ActionSettings; }
        }

        /// <summary>
        /// StepSettings holds the numbers of the step options that are switched on; the option
        /// properties below each test and toggle a single number in it.
        /// </summary>
        public List<long> StatusStepSettings
        {
            get { return Settings.StepSettings; }
        }

        /// <summary>
        /// Free-form settings keyed by string, taken from the same settings object.
        /// </summary>
        public SerializableDictionary<string, object> MiscSettings
        {
            get { return Settings.MiscSettings; }
        }

        /// <summary>
        /// Is the Statutus Step HL7 Visible?
        /// </summary>
        public bool IsHL7Visible
        {
            get { return false; }
            set { }
        }

        public bool IsMigrateDiskgroupSet
        {
            // Option 1 in StepSettings. Setting true on a list [3, 6] leaves [3, 6, 1]; setting
            // true again changes nothing, because the boolean comparison finds no difference and
            // SetSetting is not called.
            get { return Settings.StepSettings.Contains(1); }
            set { SetDataObjectProperty(IsMigrateDiskgroupSet, value, v => SetSetting(v, Settings.StepSettings, 1)); }
        }

        /// <summary>
        /// Is the Statutus Step Migrate Visible?
        /// </summary>
        public bool IsMigrateVisible
        {
            get { return false; }
            set { }
        }

        public bool IsHL7MessageSet
        {
            // Option 2 in StepSettings, toggled the same way as option 1.
            get { return Settings.StepSettings.Contains(2); }
            set { SetDataObjectProperty(IsHL7MessageSet, value, v => SetSetting(v, Settings.StepSettings, 2)); }
        }

        /// <summary>
        /// Is the Statutus Step Automate Visible?
        /// </summary>
        public bool IsAutomateVisible
        {
            get { return false; }
            set { }
        }

        public bool IsAutomateSet
        {
            // Option 3 in StepSettings.
            get { return Settings.StepSettings.Contains(3); }
            set { SetDataObjectProperty(IsAutomateSet, value, v => SetSetting(v, Settings.StepSettings, 3)); }
        }

        public bool IsRequiredStopSet
        {
            // Option 6 in StepSettings; IsRequiredStopVisible offers it only for manual actions.
            get { return Settings.StepSettings.Contains(6); }
            set { SetDataObjectProperty(IsRequiredStopSet, value, v => SetSetting(v, Settings.StepSettings, 6)); }
        }

        public bool IsRequiredStopVisible
        {
            // Follows IsActionManual, so it is true for Index and false for Export; assignments
            // are ignored.
            get { return this.IsActionManual(); }
            set { }
        }

        /// <summary>
        /// Subclasses may override this to disable the option; the base always allows it.
        /// </summary>
        public virtual bool IsRequiredStopEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Adds the number only when absent, which keeps the list free of duplicates, and removes
        /// it when turned off. Example: v false with [1, 2] and value 2 gives [1]; v true with [1]
        /// and value 1 leaves [1].
        /// </summary>
        protected static void SetSetting(bool v, ICollection<long> settings, long value)
        {
            if (v && !settings.Contains(value))
            {
                settings.Add(value);
            }
            else if (!v)
            {
                settings.Remove(value);
            }
        }

        /// <summary>
        /// Passes straight to the base; CallerMemberName fills in the calling member's name when
        /// none is given.
        /// </summary>
        internal override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// String overload: builds the event arguments from the caller's name and hands off to the
        /// overload that applies the given StringComparison.
        /// </summary>
        protected bool SetDataObjectProperty(string currentValue, string newValue,
                                             StringComparison comparisonType,
                                             Action<string> fnSetValue,
                                             [CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventArgs eventArgs =
                new PropertyChangedEventArgs(propertyName);

            return SetDataObjectProperty(currentValue, newValue, comparisonType, fnSetValue, eventArgs);
        }

        /// <summary>
        /// Generic overload for use inside property setters; the property name is picked up
        /// automatically from the caller.
        /// </summary>
        protected bool SetDataObjectProperty<T>(T currentValue, T newValue,
                                                      Action<T> fnSetValue,
                                                      [CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventArgs eventArgs =
                new PropertyChangedEventArgs(propertyName);

            return SetDataObjectProperty(currentValue, newValue, fnSetValue, eventArgs);
        }

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default, so passing 5 and 5 returns false with
        /// no side effects. On a difference the steps run in a fixed order: OnBeforeModified runs
        /// while the old value is still in place, the setter writes, listeners are notified, and
        /// OnModifiedAsync is started without waiting, so it may still be running when this returns
        /// true.
        /// </summary>
        protected bool SetDataObjectProperty<T>(T currentValue, T newValue,
                                                      Action<T> fnSetValue,
                                                      PropertyChangedEventArgs eventArgs)
        {
            if (!EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                this.OnBeforeModified(eventArgs.PropertyName);
                fnSetValue(newValue);
                this.OnPropertyChanged(eventArgs);

                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown,
                                                                eventArgs.PropertyName,
                                                                CancellationToken.None));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Raised when an <see cref="Evaluator"/> has been attached to this
        /// <see cref="StatusStep"/>. 
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="AttachEvaluatorAsync"/> instead.
        /// </remarks>
        public event EventHandler<EvaluatorEventArgs> EvaluatorAttached;

        /// <summary>
        /// Only raises EvaluatorAttached; the relationship itself is changed by the caller, as
        /// AttachEvaluatorAsync does before calling this.
        /// </summary>
        internal void OnEvaluatorAttached(Evaluator evaluator)
        {
            if (EvaluatorAttached != null)
            {
                EvaluatorAttached(this,
                                  new EvaluatorEventArgs(this, evaluator));
            }
        }

        /// <summary>
        /// Raised when an <see cref="Evaluator"/> has been detached from this
        /// <see cref="StatusStep"/>.
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="DetachEvaluatorAsync"/> instead.
        /// </remarks>
        public event EventHandler<EvaluatorEventArgs> EvaluatorDetached;
        /// <summary>
        /// Only raises EvaluatorDetached; nothing in the repository changes here.
        /// </summary>
        internal void OnEvaluatorDetached(Evaluator evaluator)
        {
            if (EvaluatorDetached != null)
            {
                EvaluatorDetached(this,
                                  new EvaluatorEventArgs(this, evaluator));
            }
        }

        /// <summary>
        /// Event handler for when a new <see cref="UserGroup"/> is attached to
        /// this Status Step.
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="AttachUserGroupAsync"/> instead.
        /// </remarks>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// Raises UserGroupAttached after AttachUserGroupAsync has linked the group and recorded
        /// the command.
        /// </summary>
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            if (UserGroupAttached != null)
            {
                UserGroupAttached(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
            }
        }

        /// <summary>
        /// Event handler for when a new <see cref="UserGroup"/> is detached from
        /// this Status Step.
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="DetachUserGroupAsync"/> instead.
        /// </remarks>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        /// <summary>
        /// Raises UserGroupDetached after the link is removed and the command recorded.
        /// </summary>
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            if (UserGroupDetached != null)
            {
                UserGroupDetached(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
            }
        }

        /// <summary>
        /// Raised when an <see cref="SPTimer"/> has been attached to this
        /// <see cref="StatusStep"/>.
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="AttachSPTimerAsync"/> instead.
        /// </remarks>
        public event EventHandler<SPTimerEventArgs> SPTimerAttached;
        /// <summary>
        /// Raises SPTimerAttached only; the timer link is made by AttachSPTimerAsync.
        /// </summary>
        internal void OnSPTimerAttached(SPTimer spTimer)
        {
            if (SPTimerAttached != null)
            {
                SPTimerAttached(this,
                                  new SPTimerEventArgs(this, spTimer));
            }
        }

        /// <summary>
        /// Raised when an <see cref="SPTimer"/> has been detached from this
        /// <see cref="StatusStep"/>.
        /// </summary>
        /// <remarks>
        /// To ensure persistant modifications to the repository, 
        /// use <see cref="DetachSPTimerAsync"/> instead.
        /// </remarks>
        public event EventHandler<SPTimerEventArgs> SPTimerDetached;
        /// <summary>
        /// Raises SPTimerDetached only; the link is removed by DetachSPTimerAsync.
        /// </summary>
        internal void OnSPTimerDetached(SPTimer spTimer)
        {
            if (SPTimerDetached != null)
            {
                SPTimerDetached(this,
                                  new SPTimerEventArgs(this, spTimer));
            }
        }

        /// <summary>
        /// Checks if the status step name is in use.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name,
                                                        CancellationToken cancellation)
        {
            // Searches by name among all status steps of the repository. The name counts as taken
            // when at least one match exists and either no item is ignored or some match is a
            // different item. Example: matches with IDs 5 and 7 while ignoring item 5 gives true;
            // a single match with ID 5 while ignoring item 5 gives false.
            var existingItems = await repository.TryGetItemsAsync<RepositoryItem>(name,
                                                                                  RepositoryItemType.ScanProcess_StatusStep,
                                                                                  cancellation);
            return existingItems.Length > 0 && (ignoreItem == null || existingItems.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Checks if the status step name is in use.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository,
                                                        IEnumerable<ItemID> scanProcessIDList,
                                                        RepositoryItem ignoreItem, string name,
                                                        CancellationToken cancellation)
        {
            // Same rule as the overload above, but scanProcessIDList is passed to the lookup to
            // narrow which steps are searched.
            var existingItems = await repository.TryGetItemsAsync<RepositoryItem>(name,
                                                                                  RepositoryItemType.ScanProcess_StatusStep,
                                                                                  scanProcessIDList,
                                                                                  cancellation);
            return existingItems.Length > 0 && (ignoreItem == null || existingItems.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Gets all status steps of the repository.
        /// </summary>
        public static Task<RepositoryItemList<StatusStep>> GetStatusStepsAsync(Repository repository)
        {
            // Returns every status step in the repository, across all processes.
            return repository.GetAllItemsAsync<StatusStep>(RepositoryItemType.ScanProcess_StatusStep);
        }

        /// <summary>
        /// Gets the status step with the given ID, or null if there is none.
        /// </summary>
        public static StatusStep FromID(Repository repository, ItemID id)
        {
            StatusStep statusStep;
            // Returns null instead of throwing when the repository has no item for the ID.
            if (repository.TryGetRepositoryItem(id, out statusStep))
            {
                return statusStep;
            }

            return null;
        }

        #region Attach/Detach

        /// <summary>
        /// Every change to an existing step, whatever its kind or property, is recorded as one
        /// update command for the whole item.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return this.AddUpdateItemRepositoryCommandAsync(this);
        }

        /// <summary>
        /// Attaches a <see cref="UserGroup"/> to this <see cref="StatusStep"/>. 
        /// </summary>
        /// <exception cref="ArgumentException">
        /// If this <see cref="StatusStep"/> already has an association with
        /// the provided <see cref="UserGroup"/>.
        /// </exception>
        public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // TryAddChildAsync reports false when the link already exists, which becomes an
            // ArgumentException. The order is link, then repository command, then event, so
            // listeners are told only after the change has been recorded.
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup,
                                                                           RelationshipKeys.Scanning.StatusStep.UserGroup_UserGroups,
                                                                           cancellation) == false)
            {
                throw new ArgumentException(string.Format("This status step already contains this User Group"));
            }

            await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, cancellation)
                  .ConfigureAwait(false);

            this.OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Detaches a <see cref="UserGroup"/> from this <see cref="StatusStep"/>. 
        /// </summary>
        /// <exception cref="ArgumentException">
        /// If this <see cref="StatusStep"/> does not have an association
        /// with the provided <see cref="UserGroup"/>.
        /// </exception>
        public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // RemoveChildAsync reports false when there was no link; removal, command and event
            // then follow in the same order as attaching.
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup,
                                                                           RelationshipKeys.Scanning.StatusStep.UserGroup_UserGroups,
                                                                           cancellation) == false)
            {
                throw new ArgumentException(string.Format("This status step does not contain this User Group"));
            }

            await AddRemoveUserGroupFromItemRepositoryCommandAsync(userGroup, cancellation)
                  .ConfigureAwait(false);

            this.OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Detaches the document type evaluators of this step that refer to
        /// the given <see cref="DocumentType"/>.
        /// </summary>
        internal virtual void RemoveDocumentTypeFromStep(DocumentType documentType)
        {
            // Looks only at outgoing evaluators, as the Evaluators property returns them.
            foreach (var evaluator in this.Evaluators)
            {
                // Both the positive and the negative document type tests are matched, so neither
                // form keeps a reference to the type.
                if (evaluator.EvaluatorType == EvaluatorType.DocumentType ||
                    evaluator.EvaluatorType == EvaluatorType.NotDocumentType)
                {
                    // A match is made on the database number of the document type stored in
                    // ValueID.
                    if (evaluator.ValueID == documentType.ID.DatabaseID)
                    {
                        this.Repository.RelationshipManager.RemoveChildAsync(this, evaluator,
                                                                             RelationshipKeys.Scanning.StatusStep.Evaluator,
                                                                             CancellationToken.None);
                        // Listeners are told about each evaluator removed this way, just as
                        // DetachEvaluatorAsync would tell them.
                        this.OnEvaluatorDetached(evaluator);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Evaluators that are configured to associate this status
        /// step to another status step.
        /// </summary>
        public IEnumerable<Evaluator> Evaluators
        {
            get
            {
                // Evaluators are linked to both ends of a route, so the relationship also returns
                // ones entering this step; the filter keeps only those whose SourceNodeID is this
                // step. The filter runs again each time the sequence is enumerated.
                return this.Repository.RelationshipManager
                           .GetChildren<Evaluator>(this,
                                                   RelationshipKeys.Scanning.StatusStep.Evaluator)
                           .Where(eval => eval.SourceNodeID == this.DatabaseID);
            }
        }

        /// <summary>
        /// Gets the SPTimers attached to this status step.
        /// </summary>
        public IEnumerable<SPTimer> SPTimers
        {
            get
            {
                // Unlike Evaluators, no filter is applied; every linked timer is returned.
                return this.Repository.RelationshipManager
                           .GetChildren<SPTimer>(this,
                                                   RelationshipKeys.Scanning.StatusStep.SPTimer);
            }
        }

        /// <summary>
        /// Gets the evaluators associated with this <see cref="StatusStep"/>
        /// whose source is this step.
        /// </summary>
        public async Task<IEnumerable<Evaluator>> GetEvaluatorsAsync(CancellationToken cancellation) =>
            (await this.Repository.RelationshipManager
                       .GetChildrenAsync<Evaluator>(this, RelationshipKeys.Scanning.StatusStep.Evaluator, cancellation))
            .Where(eval => eval.SourceNodeID == this.DatabaseID);

        public StatusStepGfxStyle GraphicalStyle
        {
            get
            {
                // Double-checked creation: the unlocked test avoids taking the lock once the style
                // exists, and the second test inside the lock stops two threads from both building
                // it.
                if (_graphicalStyle == null)
                {
                    lock (dgx)
                    {
                        if (_graphicalStyle == null)
                        {
                            CreateGraphicalStyle();
                        }
                    }
                }

                return _graphicalStyle;
            }
        }

        /// <summary>
        /// Copies the given number into the style's ID; ignored when the style has not been built
        /// yet.
        /// </summary>
        protected internal override void SetGraphicalStyleID(long databaseID)
        {
            if (_graphicalStyle != null)
            {
                _graphicalStyle.ID = databaseID;
            }
        }

        #endregion Attach/Detach

        /// <summary>
        /// Async counterpart of SPTimers, reading the same relationship key.
        /// </summary>
        public Task<IEnumerable<SPTimer>> GetSPTimersAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<SPTimer>(this,
                                                            RelationshipKeys.Scanning.StatusStep.SPTimer,
                                                            cancellation);
        }

        /// <summary>
        /// Attach an <see cref="Evaluator"/> to this <see cref="StatusStep"/>
        /// </summary>
        public async Task AttachEvaluatorAsync(Evaluator evaluator)
        {
            // Unlike AttachUserGroupAsync, this records no repository command and throws a plain
            // Exception when the link already exists; only the relationship and the event change.
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, evaluator,
                                                                           RelationshipKeys.Scanning.StatusStep.Evaluator,
                                                                           CancellationToken.None) == false)
            {
                throw new Exception($"Status step {Name} already contains Evaluator {evaluator.Name}");
            }

            this.OnEvaluatorAttached(evaluator);
        }

        /// <summary>
        /// Attach an <see cref="SPTimer"/> to this <see cref="StatusStep"/>
        /// </summary>
        public async Task AttachSPTimerAsync(SPTimer spTimer)
        {
            // Same pattern as AttachEvaluatorAsync, under the timer relationship key.
            if (await this.Repository.RelationshipManager.TryAddChildAsync(this, spTimer,
                                                                           RelationshipKeys.Scanning.StatusStep.SPTimer,
                                                                           CancellationToken.None) == false)
            {
                throw new Exception($"Status step {Name} already contains Timer {spTimer.Name}");
            }

            this.OnSPTimerAttached(spTimer);
        }

        /// <summary>
        /// Detach an <see cref="Evaluator"/> from this <see cref="StatusStep"/>
        /// </summary>
        public async Task DetachEvaluatorAsync(Evaluator evaluator)
        {
            // Mirrors AttachEvaluatorAsync: the link is removed, a missing link throws, then
            // EvaluatorDetached is raised.
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, evaluator,
                                                                           RelationshipKeys.Scanning.StatusStep.Evaluator,
                                                                           CancellationToken.None) == false)
            {
                throw new Exception($"Status step {Name} does not contain Evaluator {evaluator.Name}");
            }

            this.OnEvaluatorDetached(evaluator);
        }

        /// <summary>
        /// Detach an <see cref="SPTimer"/> from this <see cref="StatusStep"/>
        /// </summary>
        public async Task DetachSPTimerAsync(SPTimer spTimer)
        {
            // Mirrors AttachSPTimerAsync: a missing link throws, otherwise SPTimerDetached is
            // raised.
            if (await this.Repository.RelationshipManager.RemoveChildAsync(this, spTimer,
                                                                           RelationshipKeys.Scanning.StatusStep.SPTimer,
                                                                           CancellationToken.None) == false)
            {
                throw new Exception($"Status step {Name} does not contain Timer {spTimer.Name}");
            }

            this.OnSPTimerDetached(spTimer);
        }

        /// <summary>
        /// Creates an evaluator leading from this step to toStatusStep, numbered one past the
        /// current count of outgoing evaluators (two existing gives 3) and tied to this step's scan
        /// process. It is then attached to both steps, which is why Evaluators filters by source
        /// node.
        /// </summary>
        public async Task<Evaluator> AddEvaluatorToStatusStepAsync(StatusStep toStatusStep)
        {
            Evaluator evaluator = await Evaluator.CreateEvaluatorAsync(this.Repository, this.ID.DatabaseID, toStatusStep.ID.DatabaseID, 0, -1, "",
                                                   this.Evaluators.Count() + 1, this.ScanProcessID.DatabaseID, 0, 0);

            await AttachEvaluatorAsync(evaluator);
            await toStatusStep.AttachEvaluatorAsync(evaluator);

            return evaluator;
        }

        // Detaches and deletes the evaluators that lead to the given step.
        public async Task DeleteEvaluatorsToStatusStepAsync(StatusStep toStatusStep)
        {
            // Selects outgoing evaluators whose ToStatusStep equals the given step; each is
            // detached and deleted by Evaluator.DetachAndDeleteEvaluatorAsync.
            var evalList = this.Evaluators.Where(
                o => o.ToStatusStep == toStatusStep);

            foreach (var e in evalList)
            {
                await Evaluator.DetachAndDeleteEvaluatorAsync(e);
            }
        }

        /// <summary>
        /// Either refuses and returns flags saying why, or deletes the step with everything linked
        /// to it and returns Success. A null step returns None without doing anything.
        /// </summary>
        public static async Task<DeleteStatusStepResult> DeleteStatusStepAsync(StatusStep stepToRemove,
                                                                               Element stepDeleteInfo = null,
                                                                               bool processHasDocSets = false)
        {
            if (stepToRemove == null)
                return DeleteStatusStepResult.None;

            // The process is loaded first because it is needed for the Active check, the step list
            // and the detach below.
            var scanProcess = await stepToRemove.GetScanProcessAsync(CancellationToken.None);

            // The content checks run only for a step that already has a database number and only
            // when delete info is supplied; otherwise the step is deleted straight away.
            if (stepToRemove.StatusStepID > 0 && stepDeleteInfo != null)
            {
                bool hasContent = true;
                bool isTarget = true;
                // bool.TryParse sets its out value to false when the text does not parse, so the
                // starting true values are overwritten and an unreadable property counts as false.
                bool.TryParse(stepDeleteInfo.GetProperty("hasDocSet").ToString(), out hasContent);
                bool.TryParse(stepDeleteInfo.GetProperty("isTarget").ToString(), out isTarget);

                var containsItems = DeleteStatusStepResult.None;
                // Being a route target blocks deletion only when the process is active or has
                // document sets; the non-short-circuit | evaluates both operands. Example:
                // isTarget true, inactive process, processHasDocSets false, hasDocSet true gives
                // StepContainsItems alone.
                if (isTarget && (scanProcess.Active | processHasDocSets))
                {
                    containsItems |= DeleteStatusStepResult.StepIsTarget;
                }
                if (hasContent)
                {
                    containsItems |= DeleteStatusStepResult.StepContainsItems;
                }

                // Any flag set means the caller gets the reasons back and nothing is removed.
                if (containsItems != DeleteStatusStepResult.None)
                {
                    return containsItems;
                }
            }

            var repository = stepToRemove.Repository;

            // Both incoming and outgoing evaluators are gathered here, unlike the Evaluators
            // property, because each is linked to both its ends and would otherwise point at a
            // deleted step.
            var associatedEvals =
                (await stepToRemove.Repository.RelationshipManager
                                   .GetChildrenAsync<Evaluator>(stepToRemove,
                                       RelationshipKeys.Scanning.StatusStep.Evaluator,
                                       CancellationToken.None))
                .Where(eval => eval.SourceNodeID == stepToRemove.DatabaseID ||
                               eval.TargetNodeID == stepToRemove.DatabaseID);

            foreach (var eval in associatedEvals)
            {
                await Evaluator.DetachAndDeleteEvaluatorAsync(eval);
            }

            // Delete the SPTimers
            var timerList =
                await stepToRemove.Repository.RelationshipManager.GetChildrenAsync<SPTimer>(stepToRemove,
                    RelationshipKeys.Scanning.StatusStep.SPTimer, CancellationToken.None);

            // Each timer is deleted outright, not only detached from the step.
            foreach (var timer in timerList)
            {
                await SPTimer.DeleteSPTimerAsync(timer);
            }

            var statusStepsList = await scanProcess.GetStatusStepsAsync(CancellationToken.None);

            // The step is detached only when the process lists it; a step already missing from the
            // list is still removed from the repository.
            if (statusStepsList.Contains(stepToRemove))
            {
                await scanProcess.DetachStatusStepAsync(stepToRemove);
            }

            // The step leaves the repository first, then the delete command is recorded.
            await repository.RemoveRepositoryItemAsync(stepToRemove);
            await stepToRemove.AddDeleteItemRepositoryCommandAsync(null);

            // statusStepsList was read before the step was detached. If it still holds this step,
            // finding at least two ClassificationVerification steps there means another remains;
            // with only this one, classification training in indexing is switched on.
            if (stepToRemove.Action == BatchDocumentAction.ClassificationVerification)
            {
                if (!statusStepsList.HasAtLeast(2, classStep => classStep.Action == BatchDocumentAction.ClassificationVerification))
                    stepToRemove.ScanProcess.SetClassificationTrainingInIndexing(true);
            }

            return DeleteStatusStepResult.Success;
        }

        protected override async Task<IValidationResult> ValidateOverrideAsync(
            IValidateSettings settings,
            CancellationToken cancellation)
        {
            // Started before the synchronous checks so building the route container overlaps with
            // them; it is awaited only once routes are needed.
            var routeContainerTask = RouteContainer.CreateAsync(this.ScanProcess, cancellation);
            IValidationResult result = new ValidationResultImpl();

            // Issues queued during initialization, such as missing settings, go into the result
            // first.
            foreach (var issue in this._pendingValidationIssues)
            {
                result.AddIssue(issue);
            }

            // Names shorter than three characters are reported without an explicit severity,
            // unlike the errors below.
            if (this.StatusName.Length < 3)
            {
                result.AddIssue(
                    ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_STEP_NAME_VERY_SHORT"));
            }

            // An image quality review step needs at least one outgoing evaluator whose target is a
            // Rescan step.
            if (this.Action == BatchDocumentAction.ImageQualityReview)
            {
                if (!this.Evaluators.Any(eval => eval.ToStatusStep.Action == BatchDocumentAction.Rescan))
                {
                    result.AddIssue(
                        ValidationCategories.ScanProcessConfigurationIssue,
                        Strings.GetString("STR_OS_REVIEW_STEP_NO_RESCAN_STEP"),
                        ValidationIssueSeverity.Error);
                }
            }

            // At most one Default evaluator may leave a step; two or more is an error.
            if (this.Evaluators.Where(eval => eval.EvaluatorType == EvaluatorType.Default).Count() > 1)
            {
                result.AddIssue(
                    ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_STEP_MULTIPLE_DEFAULT_EVALUATORS"),
                    ValidationIssueSeverity.Error);
            }

            // Cancellation is checked between the route stages so a cancelled run stops before the
            // next set of routes is built.
            cancellation.ThrowIfCancellationRequested();

            // Awaiting here rethrows any failure from building the route container.
            var routeContainer = await routeContainerTask.ConfigureAwait(false);

            // Routes from the container's source steps to this step; an empty result means nothing
            // starting at a source can reach it.
            var fromImportRoutes = RouteBuilder.BuildRoutes(routeContainer.SourceSteps,
                                                            new StatusStep[] { this },
                                                            routeContainer.StatusSteps,
                                                            routeContainer.Evaluators);
            if (!fromImportRoutes.Any())
            {
                result.AddIssue(
                    ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_STEP_NO_ROUTE_FROM_IMPORT"),
                    ValidationIssueSeverity.Error);
            }

            cancellation.ThrowIfCancellationRequested();

            // Routes from this step to the container's target steps; an empty result means work
            // here can never reach a target.
            var toCommitExportRoutes = RouteBuilder.BuildRoutes(this,
                                                                routeContainer.TargetSteps,
                                                                routeContainer.StatusSteps,
                                                                routeContainer.Evaluators);
            if (!toCommitExportRoutes.Any())
            {
                result.AddIssue(
                    ValidationCategories.ScanProcessConfigurationIssue,
                    Strings.GetString("STR_OS_STEP_NO_ROUTE_TO_COMMIT_EXPORT"),
                    ValidationIssueSeverity.Error);
            }
            cancellation.ThrowIfCancellationRequested();

            if (this.Action == BatchDocumentAction.ICAP || this.Action == BatchDocumentAction.ICEOB)
            {
                // For ICAP and ICEOB steps, at least one onward route must pass through a
                // Verification step; the message names which of the two actions is missing it.
                if (!toCommitExportRoutes.Any(route => route.Items.Any(
                                                  processItem => processItem is StatusStep &&
                                                  (processItem as StatusStep).Action == BatchDocumentAction.Verification)))
                {
                    string actionString = this.Action == BatchDocumentAction.ICAP
                                            ? Strings.GetString("STR_OS_ICAP")
                                            : Strings.GetString("STR_OS_IEOB");
                    result.AddIssue(
                        ValidationCategories.ScanProcessConfigurationIssue,
                        Strings.GetString("STR_OS_NO_VERIFICATION_STEP", actionString),
                        ValidationIssueSeverity.Error);
                }
            }
            cancellation.ThrowIfCancellationRequested();

            // A Classification step must be able to reach a ClassificationVerification step.
            if (this.Action == BatchDocumentAction.Classification)
            {
                var verificationTargetActions = new[]
                                                {
                                                    BatchDocumentAction.ClassificationVerification
                                                };

                // The route targets are the process steps whose action appears in
                // verificationTargetActions.
                var validStatusSteps = routeContainer.StatusSteps
                                                     .Where(step => verificationTargetActions.Contains(step.Action))
                                                     .ToList();
                var toVerificationStepsRoutes = RouteBuilder.BuildRoutes(new[] { this },
                                                                         validStatusSteps,
                                                                         routeContainer.StatusSteps,
                                                                         routeContainer.Evaluators);
                if (!toVerificationStepsRoutes.Any())
                {
                    result.AddIssue(
                        ValidationCategories.ScanProcessConfigurationIssue,
                        Strings.GetString("STR_OS_NO_CLASSIFICATION_VERIFICATION_STEP"),
                        ValidationIssueSeverity.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Deep-clones the settings so the copy's lists are not shared with this step, then creates
        /// the step in the given process with the same name, action and position.
        /// </summary>
        public async Task<StatusStep> CreateStepCopyForSpecifiedScanProcessAsync(ScanProcess scanProcess,
                                                                                  CancellationToken cancellation)
        {
            var settings = this.Settings.DeepClone();
            var newStep = await StatusStep.CreateAsync(scanProcess, this.Name,
                                                        this.Action,
                                                        this.X,
                                                        this.Y,
                                                        settings,
                                                        cancellation)
                                          .ConfigureAwait(false);
            // Style values are copied after creation because CreateAsync places the step but gives
            // it no style values.
            newStep.CopyGraphicalSettings(this);

            // For custom process steps, a temporary CustomProcessStatusStep wrapper of this step
            // supplies the settings to copy; building it runs initialization synchronously.
            if (newStep is CustomProcessStatusStep customProcessStep)
            {
                customProcessStep.CopyCustomProcessSettingsOfSpecifiedStep(
                    new CustomProcessStatusStep(this));
            }

            return newStep;
        }



        #region Create

        /// <summary>
        /// Creates a new Status Step in a given Scan Process.
        /// </summary>
        /// <param name="scanProcess">The scan process that contains this
        /// status step.</param>
        /// <param name="name">Name of the status step</param>
        /// <param name="action">Action of the status step</param>
        /// <param name="xLocation">Graphical configuration: X Location</param>
        /// <param name="yLocation">Graphical configuration: Y Location</param>
        /// <param name="settings">The <see cref="BatchDocumentStepSettings"/>
        /// for this status step. If not provided, the default settings for the
        /// provided Scan Queue and Action will be applied.</param>
        public static async Task<StatusStep> CreateAsync(
            ScanProcess scanProcess, string name, BatchDocumentAction action,
            double xLocation = 0, double yLocation = 0,
            BatchDocumentStepSettings settings = null,
            CancellationToken cancellation = default(CancellationToken))
        {
            // A missing process throws ArgumentNullException before any data is built.
            if (scanProcess == null)
                throw new ArgumentNullException("scanProcess", "Capture Process cannot be null for a Status Step");

            var repository = scanProcess.Repository;

            // Same defaults as PostInitializeAsync: the scan queue's defaults for the action, else
            // bare settings carrying only the action.
            if (settings == null)
            {
                var scanQueue = await scanProcess.GetScanQueueAsync(cancellation).ConfigureAwait(false);
                settings = scanQueue?.GetDefaultStepSettings(action) ??
                    new BatchDocumentStepSettings { Action = action };
            }

            // Create Data Objects
            RepositoryItemData repoItemData = new RepositoryItemData();
            // A new number is allocated for the step, the row is tied to the process by ProcessID,
            // and statusnum starts at 0.
            repoItemData.AddDataObject(new statusstep
                {
                    statusstepnum = repository.AllocateNewID(RepositoryItemType.ScanProcess_StatusStep),
                    statusname = name,
                    scanprocessxsqnum = scanProcess.ProcessID,
                    statusnum = 0,
                    actionnum = (long)action
                }, "");

            // The factory builds the plain StatusStep from this data; settings are attached
            // afterwards through the private setter.
            var status = await RepositoryItemFactory.CreateAsync<StatusStep>(repository,
                                                                 RepositoryItemType.ScanProcess_StatusStep,
                                                                 repoItemData,
                                                                 cancellation)
                                 .ConfigureAwait(false);

            // The setter refuses null, and settings were filled in above when none were passed.
            status.Settings = settings;

            StatusStep specificStatus = null;

            if (status != null)
            {
                // The wrapper, not the plain item, receives the graphics row, the user groups and
                // the repository registration, and is what the method returns.
                specificStatus = BuildSpecificStatusStep(status);

                // Position is converted to the stored unit, so x 96.0 becomes xpos 1248; the row
                // links the step and its process by their database numbers.
                specificStatus.AddDataObject(new scanprocessxss()
                {
                    xpos = ConvertWPF2TCGraphicalUnits(xLocation),
                    ypos = ConvertWPF2TCGraphicalUnits(yLocation),
                    statusstepnum = specificStatus.DatabaseID,
                    scanprocessxsqnum = specificStatus.ScanProcess.DatabaseID
                });

                // Grants the new step every user group that has access to its process.
                await AttachAllScanQueueUserGroupsToStatusStepAsync(specificStatus, cancellation)
                      .ConfigureAwait(false);

                specificStatus.OnCreated();

                // The item is registered in the repository before its create command is recorded.
                await repository.AddRepositoryItemAsync(specificStatus).ConfigureAwait(false);
                await specificStatus.AddCreateItemRepositoryCommandAsync(null).ConfigureAwait(false);

                // Update pocess to include classification (training) screening
                // step(s).
                switch (action)
                {
                    // Adding a ClassificationVerification step switches classification training in
                    // indexing off.
                    case BatchDocumentAction.ClassificationVerification:
                        scanProcess.SetClassificationTrainingInIndexing(
                            on: false);
                        break;

                    // For Classification, training in indexing is on only when no
                    // ClassificationVerification step exists. For Index, the new step trains
                    // classification when a Classification step exists and no
                    // ClassificationVerification step does. Example: a process with only a
                    // Classification step gets an Index step with IsTrainClassificationSet true.
                    case BatchDocumentAction.Classification:
                    case BatchDocumentAction.Index:
                        bool hasClassificationVerification = scanProcess.StatusSteps
                            .Any(classStep => classStep.Action == BatchDocumentAction.ClassificationVerification);

                        if (action == BatchDocumentAction.Classification)
                        {
                            scanProcess.SetClassificationTrainingInIndexing(!hasClassificationVerification);
                        }
                        else
                        {
                            ((IndexStatusStep)specificStatus).IsTrainClassificationSet =
                                !hasClassificationVerification &&
                                scanProcess.StatusSteps.Any(classStep => classStep.Action == BatchDocumentAction.Classification);
                        }
                        break;
                }
            }


            // Null only when the factory returned null.
            return specificStatus;
        }

        #endregion /CreateAsync

        /// <summary>
        /// Reads the step's process; a missing process or a null group list leaves the step without
        /// groups. Each group goes through AttachUserGroupAsync, so a group that is already linked
        /// would raise ArgumentException.
        /// </summary>
        private static async Task AttachAllScanQueueUserGroupsToStatusStepAsync(StatusStep statusStep, CancellationToken cancellation)
        {
            var scanProcess = await statusStep.GetScanProcessAsync(cancellation)
                                              .ConfigureAwait(false);

            if (scanProcess == null)
            {
                return;
            }

            var usersInUserGroupsTask = scanProcess.GetUserGroupsWithAccessAsync(cancellation);

            var allUserGroupIdsForScanQueue = await usersInUserGroupsTask;

            if (allUserGroupIdsForScanQueue == null)
            {
                return;
            }

            foreach (var userAndDocTypeGroup in allUserGroupIdsForScanQueue)
            {
                await statusStep.AttachUserGroupAsync(userAndDocTypeGroup, cancellation)
                                .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Scales by 1248 / 96, which is 13, and truncates toward zero: 100 gives 1300, 10.05 gives
        /// 130, and -0.5 gives -6.
        /// </summary>
        private static long ConvertWPF2TCGraphicalUnits(double wpfUnits)
        {
            var twips = wpfUnits / 96.0 * 1248.0;

            return (long)twips;
        }

        /// <summary>
        /// Inverse scaling with no rounding: 1300 gives 100.0 and 130 gives 10.0.
        /// </summary>
        private static double ConvertTC2WPFGraphicalUnits(long thickClientUnits)
        {
            var inches = thickClientUnits / 1248.0;
            return inches * 96.0;
        }

        /// <summary>
        /// Builds a new scanprocessxss row, attaches it to the item, fills its style columns from
        /// the step's style properties and wraps it in a StatusStepGfxStyle; position columns are
        /// not set.
        /// </summary>
        private void PopulateGraphicStyleFromScanProcessXSS()
        {
            scanprocessxss scanProcessxss = new scanprocessxss();
            AddDataObject(scanProcessxss);

            scanProcessxss.hdrfilltype = HDRFillType;
            scanProcessxss.hdrfillcolor1 = HDRFillColor1;
            scanProcessxss.hdrfillcolor2 = HDRFillColor2;
            scanProcessxss.hdrfillcolor3 = HDRFillColor3;
            scanProcessxss.hdrfillangle = HDRFillAngle;

            scanProcessxss.filltype = FillType;
            scanProcessxss.fillcolor1 = FillColor1;
            scanProcessxss.fillcolor2 = FillColor2;
            scanProcessxss.fillcolor3 = FillColor3;
            scanProcessxss.fillangle = FillAngle;
            scanProcessxss.strokecolor = StrokeColor;
            scanProcessxss.strokethickness = StrokeThickness;
            scanProcessxss.fontcolor = FontColor;
            scanProcessxss.fontface = FontFace;
            scanProcessxss.fontsize = FontSize;
            scanProcessxss.flags = Flags;

            _graphicalStyle = new StatusStepGfxStyle(scanProcessxss);
        }

        /// <summary>
        /// Pushes each value from the style object back through the step's style setters, which
        /// write only columns that differ and raise a notification for each change.
        /// </summary>
        private void SaveGraphicStyleToScanProcessXSS()
        {
            /* Database -scanprocxss section-*/
            HDRFillType = GraphicalStyle.DataObject.hdrfilltype;
            HDRFillColor1 = GraphicalStyle.DataObject.hdrfillcolor1;
            HDRFillColor2 = GraphicalStyle.DataObject.hdrfillcolor2;
            HDRFillColor3 = GraphicalStyle.DataObject.hdrfillcolor3;
            HDRFillAngle = GraphicalStyle.DataObject.hdrfillangle;

            FillType = GraphicalStyle.DataObject.filltype;
            FillColor1 = GraphicalStyle.DataObject.fillcolor1;
            FillColor2 = GraphicalStyle.DataObject.fillcolor2;
            FillColor3 = GraphicalStyle.DataObject.fillcolor3;
            FillAngle = GraphicalStyle.DataObject.fillangle;

            StrokeColor = GraphicalStyle.DataObject.strokecolor;
            StrokeThickness = GraphicalStyle.DataObject.strokethickness;
            FontColor = GraphicalStyle.DataObject.fontcolor;
            FontFace = GraphicalStyle.DataObject.fontface;
            FontSize = GraphicalStyle.DataObject.fontsize;
            Flags = GraphicalStyle.DataObject.flags;
        }

        /// <summary>
        /// Wraps the first scanprocessxss row when one exists; otherwise builds one from the
        /// current style values.
        /// </summary>
        private void CreateGraphicalStyle()
        {
            //Select the first of the scanprocessxss data objects
            scanprocessxss dataObject = this.GetDataObjects<scanprocessxss>().FirstOrDefault();

            if (dataObject == null)
            {
                // From ScanProcessXSS
                PopulateGraphicStyleFromScanProcessXSS();

                // GraphicalStyle was not in ScanProcessXSS either
                if (_graphicalStyle.DataObject == null)
                {
                    // Reached when the style built above has no data object; a fresh empty row is
                    // attached and wrapped instead.
                    dataObject = new scanprocessxss();
                    AddDataObject(dataObject);
                    _graphicalStyle = new StatusStepGfxStyle(dataObject);
                }
            }
            else
            {
                _graphicalStyle = new StatusStepGfxStyle(dataObject);
            }

            // The handler is attached once, when the style is first built. Each style change
            // queues a graphical-style command and marks the item modified in the background, then
            // synchronously copies the values into the step's style columns.
            _graphicalStyle.StyleChanged += (s, a) =>
            {
                var command = new AddOrUpdateStatusStepGraphicalStyleCommand(this, _graphicalStyle);

                AsyncUtils.RunAndDontWait(async () =>
                {
                    await this.Repository.ExecuteCommandAsync(command, CancellationToken.None);
                    await this.OnModifiedAsync(ChangeType.Unknown, null, CancellationToken.None);
                });

                this.SaveGraphicStyleToScanProcessXSS();
            };
        }

        /// <summary>
        /// Copies header, fill, stroke, font and flag values through this step's setters, each
        /// notifying only on a change; position is left to the caller.
        /// </summary>
        private void CopyGraphicalSettings(StatusStep originalStep)
        {
            HDRFillType = originalStep.GraphicalStyle.FillType;
            HDRFillColor1 = originalStep.HDRFillColor1;
            HDRFillColor2 = originalStep.HDRFillColor2;
            HDRFillColor3 = originalStep.HDRFillColor3;
            HDRFillAngle = originalStep.HDRFillAngle;

            FillType = originalStep.FillType;
            FillColor1 = originalStep.FillColor1;
            FillColor2 = originalStep.FillColor2;
            FillColor3 = originalStep.FillColor3;
            FillAngle = originalStep.FillAngle;
            StrokeColor = originalStep.StrokeColor;
            StrokeThickness = originalStep.StrokeThickness;

            FontColor = originalStep.FontColor;
            FontFace = originalStep.FontFace;
            FontSize = originalStep.FontSize;
            Flags = originalStep.Flags;
        }

        /// <summary>
        /// Determines whether the <see cref="BatchDocumentAction"/> of this
        /// step is considered manual.
        /// </summary>
        public bool IsActionManual()
        {
            // Eight actions count as manual; any other action, such as Export or OCR, is treated
            // as not manual here.
            return this.Action == BatchDocumentAction.Index ||
                   this.Action == BatchDocumentAction.Verification ||
                   this.Action == BatchDocumentAction.ImageQualityReview ||
                   this.Action == BatchDocumentAction.Rescan ||
                   this.Action == BatchDocumentAction.DocSeparation ||
                   this.Action == BatchDocumentAction.ClassificationVerification ||
                   this.Action == BatchDocumentAction.APAutomation ||
                   this.Action == BatchDocumentAction.Prepare;
        }
    }
}
