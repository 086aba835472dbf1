/*
 * Represents a workflow generator configuration item backed by a wfgenerator row, exposing its
 * columns and packed flag bits as properties that report changes. CreateAsync fills a new
 * wfgenerator from a GeneratorInfo and encodes the entry date type, the immediate-run option and
 * the lifecycle attach location as flag bits. It then creates the item through
 * RepositoryItemFactory and attaches document or WorkView sub-rows before adding the item to the
 * repository. Enum-valued properties are decoded from flag bits in a fixed order of precedence,
 * and their setters rewrite every related bit. Document and WorkView sub-generators are built
 * lazily under a lock and discarded on refresh. VerifyLicensing maps the generator type to a
 * product check and returns a localized message when the check fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Tags the class with the Generator repository type, the same type the constructor always
    /// passes to the base, whatever itemType argument it receives.
    /// </summary>
    [RepositoryItem(RepositoryItemType.Generator)]
    public class ItemGenerator : RepositoryItem<wfgenerator>
    {
        #region Property Helper Methods

        /// <summary>
        /// Accessors handed to the base constructor so it can read and write the item ID and name
        /// through the wfgeneratornum and generatorname columns.
        /// </summary>
        private static readonly Func<wfgenerator, long> fnGetID = o => o.wfgeneratornum;
        private static readonly Action<wfgenerator, long> fnSetID = (o, v) => o.wfgeneratornum = v;
        private static readonly Func<wfgenerator, string> fnGetName = o => o.generatorname;
        private static readonly Action<wfgenerator, string> fnSetName = (o, v) => o.generatorname = v;

        #endregion

        /// <summary>
        /// Input for CreateAsync. The document fields (DocumentTypeID, UnityFormID, ContentType,
        /// DocumentContents, DocumentHandle, IsUnityForm and both lists) are copied only when Type
        /// is Onbase. ApplicationID, ClassID and AttributeConfigList are copied only when Type is
        /// WorkView.
        /// </summary>
        public class GeneratorInfo
        {
            public string Name { set; get; }
            public string Description { get; set; }

            public ItemGeneratorType Type { get; set; }

            public ItemID LifeCycleID { get; set; }

            public ItemID StateID { get; set; }

            public long DocumentCount { get; set; }

            /// <summary>
            /// Start date, or the single date. CreateAsync replaces it with the current time when
            /// EntryDateType is WorkflowWhenModifiedDate.
            /// </summary>
            public DateTime EntryToQueueDate { get; set; }

            /// <summary>
            /// End of the entry date range. CreateAsync replaces it with the current time unless
            /// EntryDateType is WorkflowEntryDateRange.
            /// </summary>
            public DateTime EntryToQueueDate2 { get; set; }

            public GeneratorWorkflowEntryDateType EntryDateType { get; set; }

            public bool ExecuteSystemWork { get; set; }

            /// <summary>
            /// Root and Destination each set one attach flag; any other value clears both.
            /// </summary>
            public GeneratorWorkflowLifeCycleLocation AddLifeCycles { get; set; }

            public ItemID DocumentTypeID { get; set; }

            public ItemID UnityFormID { get; set; }

            public GeneratorContentType ContentType { get; set; }

            public string DocumentContents { get; set; }

            public long DocumentHandle { get; set; }

            public bool IsUnityForm { get; set; }

            /// <summary>
            /// Must be non-null for Onbase generators, because SetDocumentItemData calls Select on
            /// this list and on FieldConfigList, and Select throws ArgumentNullException on null.
            /// </summary>
            public List<DocumentItemGenerator.KeywordConfiguration> KeywordConfigList { get; set; }
            public List<DocumentItemGenerator.FieldConfiguration> FieldConfigList { get; set; }

            public ItemID ApplicationID { get; set; }

            public ItemID ClassID { get; set; }
            /// <summary>
            /// Must be non-null for WorkView generators, because SetWorkviewItemData calls Select
            /// on it.
            /// </summary>
            public List<WVItemGenerator.AttributeConfiguration> AttributeConfigList { get; set; }
        }

        #region Binding Event Args

        /// <summary>
        /// Defines events raised upon change of an <see cref="ItemGenerator"/> property.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            #region Properties

            /// <summary>
            /// Shared change-notification arguments built from property expressions; the setters
            /// below pass these instances to SetDataObjectProperty or SetDataObjectFlagsProperty.
            /// </summary>
            public static readonly PropertyChangedEventArgs GeneratorDescription =
                PropertyHelper.CreateEventArg<ItemGenerator, string>(o => o.GeneratorDescription);

            public static readonly PropertyChangedEventArgs Type =
                PropertyHelper.CreateEventArg<ItemGenerator, ItemGeneratorType>(o => o.Type);

            public static readonly PropertyChangedEventArgs LifeCycleID =
                PropertyHelper.CreateEventArg<ItemGenerator, ItemID>(o => o.LifeCycleID);

            public static readonly PropertyChangedEventArgs StateID =
                PropertyHelper.CreateEventArg<ItemGenerator, ItemID>(o => o.StateID);

            public static readonly PropertyChangedEventArgs DocumentCount =
                PropertyHelper.CreateEventArg<ItemGenerator, long>(o => o.DocumentCount);

            public static readonly PropertyChangedEventArgs EntryToQueueDate =
                PropertyHelper.CreateEventArg<ItemGenerator, DateTime>(o => o.EntryToQueueDate);

            /// <summary>
            /// EntryToQueueDate and EntryToQueueDateRangeStart have separate arguments even though
            /// both properties write the entrytoqueuedate column.
            /// </summary>
            public static readonly PropertyChangedEventArgs EntryToQueueDateRangeStart =
                PropertyHelper.CreateEventArg<ItemGenerator, DateTime>(o => o.EntryToQueueDateRangeStart);

            public static readonly PropertyChangedEventArgs EntryToQueueDateRangeEnd =
                PropertyHelper.CreateEventArg<ItemGenerator, DateTime>(o => o.EntryToQueueDateRangeEnd);

            /// <summary>
            /// Used by all three flag writes in the GeneratorWorkflowEntryDateType setter.
            /// </summary>
            public static readonly PropertyChangedEventArgs GeneratorWorkflowEntryDateType =
                PropertyHelper.CreateEventArg<ItemGenerator, Meldanix.Common.Core.Workflow.Enumerations.GeneratorWorkflowEntryDateType>(o => o.GeneratorWorkflowEntryDateType);

            public static readonly PropertyChangedEventArgs UseEntryToQueueDate =
                PropertyHelper.CreateEventArg<ItemGenerator, bool>(o => o.UseEntryToQueueDate);

            public static readonly PropertyChangedEventArgs ExecuteSystemWork =
                PropertyHelper.CreateEventArg<ItemGenerator, bool>(o => o.ExecuteSystemWork);

            /// <summary>
            /// Used by both flag writes in every branch of the WorkflowAddLocation setter.
            /// </summary>
            public static readonly PropertyChangedEventArgs WorkflowAddLocation =
                PropertyHelper.CreateEventArg<ItemGenerator, GeneratorWorkflowLifeCycleLocation>(o => o.WorkflowAddLocation);
            #endregion
        }

        #endregion

        #region ItemGenerator Item

        /// <summary>
        /// This constructor is only to be used within this class.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public ItemGenerator(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, RepositoryItemType.Generator, itemData, wfgenerator.Columns.WFGENERATORNUM,
            wfgenerator.Columns.GENERATORNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        /// <summary>
        /// Asynchronously gets all <see cref="ItemGenerator"/> items.
        /// </summary>
        /// <param name="repository">The repository to get the items from.</param>
        /// <returns>All <see cref="ItemGenerator"/> configuration items.</returns>
        public static Task<RepositoryItemList<ItemGenerator>> GetItemGeneratorsAsync(
            Repository repository)
        {
            // Asks the repository for every item of the Generator type, returned as ItemGenerator
            // instances.
            return repository.GetAllItemsAsync<ItemGenerator>(RepositoryItemType.Generator);
        }

        /// <summary>
        /// Asynchronously creates an <see cref="ItemGenerator"/> item, and if successful, adds it to the repository.
        /// </summary>
        internal static async Task<ItemGenerator> CreateAsync(
            Repository repository,
            GeneratorInfo info,
            CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();

            var dataObject = new wfgenerator();
            // The ID is allocated before the item exists so that the sub-rows added later can
            // reference it through ID.DatabaseID.
            dataObject.wfgeneratornum = repository.AllocateNewID(RepositoryItemType.Generator);
            dataObject.generatorname = info.Name;
            dataObject.generatordesc = info.Description;
            // The enum is stored as its long value, and the Type getter casts it back.
            dataObject.generatortype = (long)info.Type;
            dataObject.lcnum = info.LifeCycleID.DatabaseID;
            dataObject.statenum = info.StateID.DatabaseID;
            dataObject.generatorcount = info.DocumentCount;
            dataObject.entrytoqueuedate = info.EntryToQueueDate;
            dataObject.entrytoqueuedate2 = info.EntryToQueueDate2;
            // Each SetFlag call takes the result of the previous one, so the chain accumulates
            // bits. The three entry-date bits are set exclusively: for example,
            // WorkflowEntryDateRange makes UseDateRangeForOnBase true and the other two false. An
            // EntryDateType outside the three values leaves all three false.
            dataObject.flags =
                //entry date type
                FlagUtility.SetFlag(
                    (long)dataObject.flags,
                    WFGeneratorFlags.UseEntryToQueueDateForOnBase,
                    info.EntryDateType == GeneratorWorkflowEntryDateType.WorkflowEntryDate);
            dataObject.flags =
                FlagUtility.SetFlag(
                    (long)dataObject.flags,
                    WFGeneratorFlags.UseDateRangeForOnBase,
                    info.EntryDateType == GeneratorWorkflowEntryDateType.WorkflowEntryDateRange);
            dataObject.flags =
                FlagUtility.SetFlag(
                    (long)dataObject.flags,
                    WFGeneratorFlags.GeneratorIndexWFWhenModifiedStateCreated,
                    info.EntryDateType == GeneratorWorkflowEntryDateType.WorkflowWhenModifiedDate);
            // ExecuteSystemWork is stored in the RunWholeProcessImmediately bit, the same bit the
            // ExecuteSystemWork property reads back.
            dataObject.flags =
                FlagUtility.SetFlag(
                    (long)dataObject.flags,
                    WFGeneratorFlags.RunWholeProcessImmediately,
                    info.ExecuteSystemWork);

            // Root sets only the initial-state attach bit, and Destination sets only the
            // destination bit. Because the WorkflowAddLocation getter tests Root first, this keeps
            // the value consistent when read back. Any other location clears both bits, which the
            // getter reports as Until.
            if (info.AddLifeCycles == GeneratorWorkflowLifeCycleLocation.Root)
            {
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToInitialState,
                        true);
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                        false);
            }
            else if (info.AddLifeCycles == GeneratorWorkflowLifeCycleLocation.Destination)
            {
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToInitialState,
                        false);
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                        true);
            }
            else
            {
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToInitialState,
                        false);
                dataObject.flags =
                    FlagUtility.SetFlag(
                        (long)dataObject.flags,
                        WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                        false);
            }

            // if we're not using two dates, use the second date as default
            if (info.EntryDateType != GeneratorWorkflowEntryDateType.WorkflowEntryDateRange)
                dataObject.entrytoqueuedate2 = DateTime.Now;
            // if we're using the when-modified date, use the first as default
            if (info.EntryDateType == GeneratorWorkflowEntryDateType.WorkflowWhenModifiedDate)
                dataObject.entrytoqueuedate = DateTime.Now;

            // By this point the dates are final. For WorkflowEntryDate only entrytoqueuedate keeps
            // the caller's value. For WorkflowWhenModifiedDate both dates become DateTime.Now. For
            // WorkflowEntryDateRange both of the caller's dates are kept.
            itemData.AddDataObject(dataObject);

            // Create stub entry from data we just added
            var item =
                await RepositoryItemFactory.CreateAsync<ItemGenerator>(
                    repository, RepositoryItemType.Generator, itemData, cancellation)
                    .ConfigureAwait(false);

            //Create the type/config item
            if (item.Type == ItemGeneratorType.Onbase)
                item.SetDocumentItemData(info);
            else if (item.Type == ItemGeneratorType.WorkView)
                item.SetWorkviewItemData(info);

            // The item is added only after its type-specific sub-rows are attached. A Type other
            // than Onbase or WorkView attaches no sub-rows. If the factory call or a SetXxx call
            // throws, this line is never reached.
            await repository.AddRepositoryItemAsync(item).ConfigureAwait(false);
            return item;
        }

        /// <summary>
        /// Attaches the wfgeneratordoc row plus the keyword and field configuration rows for an
        /// Onbase generator. It reads ID, so CreateAsync calls it only on the item it has just
        /// created.
        /// </summary>
        private void SetDocumentItemData(GeneratorInfo info)
        {
            var doc = new wfgeneratordoc();
            doc.wfgeneratornum = ID.DatabaseID;
            doc.itemtypenum = info.DocumentTypeID.DatabaseID;
            doc.ufformnum = info.UnityFormID.DatabaseID;
            doc.itemcontent = info.DocumentContents;
            doc.itemnum = info.DocumentHandle;
            // IsUnityForm is stored as a bit in the doc flags rather than in its own column.
            doc.flags = FlagUtility.SetFlag(
                (long)doc.flags,
                WFGeneratorDocFlags.IsUnityForm,
                info.IsUnityForm);

            // Create sets GenDocFromForm and Copy sets GenDocFromDoc. Any other ContentType leaves
            // both bits as the new wfgeneratordoc holds them.
            if (info.ContentType == GeneratorContentType.Create)
            {
                doc.flags = FlagUtility.SetFlag(
                    (long)doc.flags,
                    WFGeneratorDocFlags.GenDocFromForm,
                    true);
            }
            else if (info.ContentType == GeneratorContentType.Copy)
            {
                doc.flags = FlagUtility.SetFlag(
                    (long)doc.flags,
                    WFGeneratorDocFlags.GenDocFromDoc,
                    true);
            }
            RepositoryItemData.AddDataObject(doc);

            // Only each configuration's DataObject is attached to this item's data, one row per
            // list entry.
            RepositoryItemData.AddDataObjects(
                info.KeywordConfigList.Select(o => o.DataObject));
            RepositoryItemData.AddDataObjects(
                info.FieldConfigList.Select(o => o.DataObject));
        }

        /// <summary>
        /// WorkView counterpart of SetDocumentItemData: one wfgeneratorwvobj row keyed by this
        /// item's ID, plus one row per attribute configuration.
        /// </summary>
        private void SetWorkviewItemData(GeneratorInfo info)
        {
            var wvObj = new wfgeneratorwvobj();
            wvObj.wfgeneratornum = ID.DatabaseID;
            wvObj.rmapplicationid = info.ApplicationID.DatabaseID;
            wvObj.classid = info.ClassID.DatabaseID;
            RepositoryItemData.AddDataObject(wvObj);

            RepositoryItemData.AddDataObjects(
                info.AttributeConfigList.Select(o => o.DataObject));
        }

        #endregion

        #region Item Properties

        /// <summary>
        /// Gets the DocumentGenerator item for this generator.
        /// </summary>
        private DocumentItemGenerator _documentGenerator;
        /// <summary>
        /// Built on first access with double-checked locking on dgx, so concurrent readers share
        /// one instance. RefreshDataObjectImpl resets the field, so the next read after a refresh
        /// builds a new instance.
        /// </summary>
        public DocumentItemGenerator DocumentGenerator
        {
            get
            {
                if (_documentGenerator == null)
                {
                    // The second null check inside the lock stops a thread that waited on dgx from
                    // replacing an instance another thread has just created.
                    lock (dgx)
                    {
                        if (_documentGenerator == null)
                        {
                            _documentGenerator = new DocumentItemGenerator(this);
                        }
                    }
                }
                return _documentGenerator;
            }
        }

        /// <summary>
        /// Gets the WVItemGenerator item for this generator.
        /// </summary>
        private WVItemGenerator _workviewGenerator;
        /// <summary>
        /// Uses the same lazy pattern and the same lock object as DocumentGenerator; both fields
        /// are reset together on refresh.
        /// </summary>
        public WVItemGenerator WorkviewGenerator
        {
            get
            {
                if (_workviewGenerator == null)
                {
                    lock (dgx)
                    {
                        if (_workviewGenerator == null)
                        {
                            _workviewGenerator = new WVItemGenerator(this);
                        }
                    }
                }
                return _workviewGenerator;
            }
        }

        /// <summary>
        /// Gets or sets the description of the item generator
        /// </summary>
        public string GeneratorDescription
        {
            get { return dataObject.generatordesc; }
            set
            {
                // The description is compared using current-culture rules, which are passed along
                // with the write-back delegate and the event argument.
                SetDataObjectProperty(dataObject.generatordesc,
                                      value,
                                      StringComparison.CurrentCulture,
                                      v => { dataObject.generatordesc = v; },
                                      ItemGenerator.BindingEventArgs.GeneratorDescription);
            }
        }

        /// <summary>
        /// Gets or sets the item generator type.
        /// </summary>
        public ItemGeneratorType Type
        {
            // Any stored value casts here without error. GetItemType, however, throws
            // ArgumentException for anything other than Onbase or WorkView.
            get { return (ItemGeneratorType)dataObject.generatortype; }
            set
            {
                SetDataObjectProperty(dataObject.generatortype,
                                      (long)value,
                                      v => { dataObject.generatortype = v; },
                                      ItemGenerator.BindingEventArgs.Type);
            }
        }

        /// <summary>
        /// Gets or sets the lifecycle id.
        /// </summary>
        public ItemID LifeCycleID
        {
            // The raw lcnum is wrapped as an ItemID of the LifeCycle type; the setter receives an
            // ItemID and passes it with the current column value.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.LifeCycle, dataObject.lcnum); }
            set
            {
                SetDataObjectProperty(dataObject.lcnum,
                                      value,
                                      v => dataObject.lcnum = v,
                                      ItemGenerator.BindingEventArgs.LifeCycleID);
            }
        }

        /// <summary>
        /// Gets or sets the state id.
        /// </summary>
        public ItemID StateID
        {
            // Same as LifeCycleID, but statenum is wrapped as an ItemID of the State type.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.State, dataObject.statenum); }
            set
            {
                SetDataObjectProperty(dataObject.statenum,
                                      value,
                                      v => dataObject.statenum = v,
                                      ItemGenerator.BindingEventArgs.StateID);
            }
        }

        /// <summary>
        /// Gets or sets the document count.
        /// </summary>
        public long DocumentCount
        {
            get { return dataObject.generatorcount; }
            set
            {
                SetDataObjectProperty(dataObject.generatorcount,
                                      value,
                                      v => dataObject.generatorcount = v,
                                      ItemGenerator.BindingEventArgs.DocumentCount);
            }
        }

        /// <summary>
        /// Gets or sets the entry to queue date.
        /// </summary>
        public DateTime EntryToQueueDate
        {
            // Reads and writes the same entrytoqueuedate column as EntryToQueueDateRangeStart, but
            // each property raises its own event argument.
            get { return dataObject.entrytoqueuedate; }
            set
            {
                SetDataObjectProperty(dataObject.entrytoqueuedate,
                                      value,
                                      v => dataObject.entrytoqueuedate = v,
                                      ItemGenerator.BindingEventArgs.EntryToQueueDate);
            }
        }

        /// <summary>
        /// Gets or sets whether to use the date the form arrives in a lifecycle state for when the workflow is triggered.
        /// </summary>
        public bool UseEntryToQueueDate
        {
            get
            {
                // UseEntryToQueueDate is a separate bit from UseEntryToQueueDateForOnBase, which
                // the GeneratorWorkflowEntryDateType setter writes.
                return FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.UseEntryToQueueDate);
            }
            set
            {
                this.SetDataObjectFlagsProperty(
                                  dataObject.flags,
                                  WFGeneratorFlags.UseEntryToQueueDate,
                                  value,
                                  v => dataObject.flags = v,
                                  ItemGenerator.BindingEventArgs.UseEntryToQueueDate);
            }
        }

        /// <summary>
        /// Gets or sets the generator's workflow entry date type.
        /// </summary>
        public Meldanix.Common.Core.Workflow.Enumerations.GeneratorWorkflowEntryDateType GeneratorWorkflowEntryDateType
        {
            get
            {
                // The when-modified bit takes precedence over the range bit. With neither set the
                // result is WorkflowEntryDate, even when UseEntryToQueueDateForOnBase is clear.
                if (FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.GeneratorIndexWFWhenModifiedStateCreated))
                    return GeneratorWorkflowEntryDateType.WorkflowWhenModifiedDate;
                else if (FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.UseDateRangeForOnBase))
                    return GeneratorWorkflowEntryDateType.WorkflowEntryDateRange;
                else
                    return GeneratorWorkflowEntryDateType.WorkflowEntryDate;
            }
            set
            {
                // For each listed value exactly one of these booleans is true. All three bits are
                // written so that a bit left from an earlier type is cleared. Each call re-reads
                // dataObject.flags as its argument.
                bool useSpecificDate = value == GeneratorWorkflowEntryDateType.WorkflowEntryDate;
                bool useDateRange = value == GeneratorWorkflowEntryDateType.WorkflowEntryDateRange;
                bool useWhenModifiedDate = value == GeneratorWorkflowEntryDateType.WorkflowWhenModifiedDate;

                this.SetDataObjectFlagsProperty(
                        dataObject.flags,
                        WFGeneratorFlags.UseEntryToQueueDateForOnBase,
                        useSpecificDate,
                        v => dataObject.flags = v,
                        BindingEventArgs.GeneratorWorkflowEntryDateType);
                this.SetDataObjectFlagsProperty(
                        dataObject.flags,
                        WFGeneratorFlags.UseDateRangeForOnBase,
                        useDateRange,
                        v => dataObject.flags = v,
                        BindingEventArgs.GeneratorWorkflowEntryDateType);
                this.SetDataObjectFlagsProperty(
                        dataObject.flags,
                        WFGeneratorFlags.GeneratorIndexWFWhenModifiedStateCreated,
                        useWhenModifiedDate,
                        v => dataObject.flags = v,
                        BindingEventArgs.GeneratorWorkflowEntryDateType);
            }
        }

        /// <summary>
        /// Gets or sets the entry to queue date's start date.
        /// </summary>
        public DateTime EntryToQueueDateRangeStart
        {
            get { return dataObject.entrytoqueuedate; }
            set
            {
                SetDataObjectProperty(dataObject.entrytoqueuedate,
                                      value,
                                      v => dataObject.entrytoqueuedate = v,
                                      ItemGenerator.BindingEventArgs.EntryToQueueDateRangeStart);
            }
        }

        /// <summary>
        /// Gets or sets the entry to queue date's end date.
        /// </summary>
        public DateTime EntryToQueueDateRangeEnd
        {
            // The end of the range maps to entrytoqueuedate2, the column CreateAsync overwrites
            // with the current time unless the range type is chosen.
            get { return dataObject.entrytoqueuedate2; }
            set
            {
                SetDataObjectProperty(dataObject.entrytoqueuedate2,
                                      value,
                                      v => dataObject.entrytoqueuedate2 = v,
                                      ItemGenerator.BindingEventArgs.EntryToQueueDateRangeEnd);
            }
        }

        /// <summary>
        /// Gets or sets whether to run the whole process immediately.
        /// </summary>
        public bool ExecuteSystemWork
        {
            get
            {
                return FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.RunWholeProcessImmediately);
            }
            set
            {
                this.SetDataObjectFlagsProperty(
                                  dataObject.flags,
                                  WFGeneratorFlags.RunWholeProcessImmediately,
                                  value,
                                  v => dataObject.flags = v,
                                  ItemGenerator.BindingEventArgs.ExecuteSystemWork);
            }
        }

        /// <summary>
        /// Gets or sets the generator's add location for new lifecycles.
        /// </summary>
        public Meldanix.Common.Core.Workflow.Enumerations.GeneratorWorkflowLifeCycleLocation WorkflowAddLocation
        {
            get
            {
                // Root is tested before Destination, so if both bits are set the result is Root;
                // with neither set it reads as Until.
                if (FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.GeneratorAttachLCToInitialState))
                    return GeneratorWorkflowLifeCycleLocation.Root;
                else if (FlagUtility.IsFlagSet((long)dataObject.flags, WFGeneratorFlags.GeneratorAttachLCToDestinationState))
                    return GeneratorWorkflowLifeCycleLocation.Destination;
                else
                    return GeneratorWorkflowLifeCycleLocation.Until;
            }
            set
            {
                // Both bits are written in every branch, leaving exactly one set for Root or
                // Destination and none for Until or any other value.
                if (value == GeneratorWorkflowLifeCycleLocation.Root)
                {
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToInitialState,
                                true,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                                false,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                }
                else if (value == GeneratorWorkflowLifeCycleLocation.Destination)
                {
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToInitialState,
                                false,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                                true,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                }
                else
                {
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToInitialState,
                                false,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                    this.SetDataObjectFlagsProperty(
                                dataObject.flags,
                                WFGeneratorFlags.GeneratorAttachLCToDestinationState,
                                false,
                                v => dataObject.flags = v,
                                BindingEventArgs.WorkflowAddLocation);
                }
            }
        }

        #endregion

        #region Misc. Properties

        /// <summary>
        /// gets if the current item generator should be licensed
        /// </summary>
        public bool VerifyLicensing()
        {
            string messageContent;
            // Discards the message for callers that only need the result.
            return VerifyLicensing(out messageContent);
        }

        public bool VerifyLicensing(out string messageContent)
        {
            // Stays empty on success and is set to a localized string only when a check fails.
            messageContent = "";
            Repository repo = this.Repository;

            // GetItemType throws ArgumentException for an unknown generator type, and that
            // exception propagates from here.
            switch (GetItemType())
            {
                case SelectedItemType.Unity:
                    if (repo.IsProductLicensed(ProductType.MeldanixUnityForm))
                    {
                        return true;
                    }
                    else
                    {
                        messageContent = Strings.GetString("STR_OS_ITEM_GEN_HASUF_NO_LIC");
                        return false;
                    }
                case SelectedItemType.Workview:
                    // WorkView needs both a license and enablement; the license is checked first,
                    // and each failure has its own message.
                    if (repo.WorkViewGlobals.IsWorkViewLicensed)
                    {
                        if (repo.WorkViewGlobals.IsWorkViewEnabled)
                        {
                            return true;
                        }
                        else
                        {
                            messageContent = Strings.GetString("STR_OS_ITEM_GEN_HASWV_NO_CONFRIGHTS");
                            return false;
                        }

                    }
                    else
                    {
                        messageContent = Strings.GetString("STR_OS_ITEM_GEN_HASWV_NO_LIC");
                        return false;
                    }
                // Plain documents, and any other SelectedItemType value, need no license check.
                case SelectedItemType.Document:
                default:
                    return true;
            }
        }

        public SelectedItemType GetItemType()
        {
            switch (this.Type)
            {
                // Onbase generators are split by whether the document generator reports a Unity
                // form. Reading it creates DocumentGenerator if it does not exist yet.
                case ItemGeneratorType.Onbase:
                    //distinguish if we need to license as a unity form document
                    if (this.DocumentGenerator.DocumentIsUnityForm)
                        return SelectedItemType.Unity;
                    else
                        return SelectedItemType.Document;
                case ItemGeneratorType.WorkView:
                    return SelectedItemType.Workview;
                default:
                    throw new ArgumentException(string.Format("Invalid item type [{0}]", this.Type));
            }
        }


        #endregion

        /// <summary>
        /// Drops both cached sub-generators before the base reload, so the next access to
        /// DocumentGenerator or WorkviewGenerator constructs a new instance after the refresh.
        /// </summary>
        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            _documentGenerator = null;
            _workviewGenerator = null;
            base.RefreshDataObjectImpl(itemData);
        }
    }
}
