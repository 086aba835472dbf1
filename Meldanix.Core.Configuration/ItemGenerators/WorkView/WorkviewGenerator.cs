/*
 * Generates WorkView objects in bulk from a stored generator configuration and, depending on the
 * generator flags, adds each one to workflow queues. Construction loads the WorkView class
 * settings and the per-attribute value rules. ExecuteGenerator then creates Count objects, builds
 * each object's attribute values from those rules with one per-instance Random, and records every
 * object against a batch. Object creation and data set lookups go through a single lazily created
 * helper shared by all instances. Attribute values are constants, stepped numbers or dates, random
 * numbers or dates, or random picks from an attribute's data set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Configuration.ItemGenerators.DataAccess;
using Meldanix.Core.Configuration.ItemGenerators.Exceptions;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.Configuration.ItemGenerators.WorkView
{
    /// <summary>
    /// Concrete generator for the WorkView type, created by ItemGenerator.FromID.
    /// </summary>
    internal class WorkviewGenerator : ItemGenerator
    {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IQueueProvider _queueProvider;

        #region Private Variables

        /// <summary>
        /// Shared by all instances and created on first use by GetWFItemGeneratorHelper under
        /// _slock.
        /// </summary>
        private static IItemGeneratorHelper _itemGeneratorHelper;
        private wfgeneratorwvobj _workviewGenerator;
        private WorkviewAttributeConfigList _attributeConfigList;
        /// <summary>
        /// One per instance; every random number, date and data set pick during a run is drawn from
        /// it in sequence.
        /// </summary>
        private Random _random = new Random();

        #endregion

        #region Public Constructors

        /// <summary>
        /// Resolves the life cycle and queue providers from the service provider, then calls
        /// Initialize, which reads ID and so must run after the row is stored.
        /// </summary>
        internal WorkviewGenerator(string dsn, wfgenerator generator) : base(dsn, generator)
        {
            this.DataSourceName = dsn;
            this.dataObject = generator;
            this._lifeCycleProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            this._queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>();

            Initialize();
        }

        #endregion

        #region Public Properties

        public long ApplicationID
        {
            get 
            {
                return _workviewGenerator.rmapplicationid;
            }
        }

        public long ClassID
        {
            get 
            {
                return _workviewGenerator.classid;
            }
        }

        public WorkviewAttributeConfigList AttributeConfig
        {
            get
            {
                return _attributeConfigList;
            }
        }

        #endregion

        /// <summary>
        /// Loads the WorkView-specific row (application and class) and the attribute rules for this
        /// generator's ID; ApplicationID, ClassID and AttributeConfig read from these two fields.
        /// </summary>
        internal void Initialize()
        {
            var id = new ItemGeneratorDataAccess(DataSourceName);
            _workviewGenerator = id.GetWorkviewGeneratorByID(this.ID);
            _attributeConfigList = id.GetWVGenAttributeConfig(this.ID);
        }
        
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the helper exists, and
        /// the inner test stops two threads that both passed the outer test from each creating a
        /// helper.
        /// </summary>
        internal static IItemGeneratorHelper GetWFItemGeneratorHelper()
        {
            if (_itemGeneratorHelper == null)
            {
                lock (_slock)
                {
                    if (_itemGeneratorHelper == null)
                    {
                        _itemGeneratorHelper = new WorkViewItemGeneratorHelper();
                    }
                }
            }
            return _itemGeneratorHelper;
        }

        /// <summary>
        /// Looks for the WorkView core assembly first in the application base directory, adding a
        /// backslash separator when the base path lacks one, then in each semicolon-separated
        /// private probing folder resolved against the base directory. Returns true with the first
        /// path that exists, or false with a null path.
        /// </summary>
        internal static bool TryGetWorkviewModuleFullPath(out string fullPath)
        {
            fullPath = null;

            // Check the base directory
            string fileName = String.Format(@"{0}{1}" + "Meldanix.Core.Workview.dll",
                AppDomain.CurrentDomain.BaseDirectory,
                AppDomain.CurrentDomain.BaseDirectory.EndsWith(@"\") ? "" : @"\");

            if (File.Exists(fileName))
            {
                fullPath = fileName;
                return true;
            }

            // Check the probing folders
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string probingFolders = AppDomain.CurrentDomain.RelativeSearchPath;

            if (String.IsNullOrEmpty(probingFolders) == false)
            {
                string[] folders = probingFolders.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string probePath in folders)
                {
                    fileName = Path.Combine(baseDir, probePath);
                    fileName = Path.Combine(fileName, "Meldanix.Core.Workview.dll");

                    if (File.Exists(fileName))
                    {
                        fullPath = fileName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// documentNumber is the zero-based index of the object in the current run. Data set rules
        /// pick a random value from the attribute's data set; all other rules go through
        /// CreateConfiguredValue. A null value, which the helper returns for an empty data set,
        /// leaves that attribute out, while CreateConfiguredValue returns an empty string rather
        /// than null, so those attributes are always included.
        /// </summary>
        private List<Tuple<long, object>> CreateAttributeTupleList(Session session, long documentNumber, WorkviewAttributeConfigList configList)
        {
            List<Tuple<long, object>> tupleList = new List<Tuple<long, object>>();

            foreach (WorkviewAttributeConfig config in configList)
            {
                object value;
                if (config.ValueType == GeneratorValueTypes.SelectByRandomValueFromDataSet)
                {
                    value = CreateDataSetValue(config, config.AttributeID, session);
                }
                else
                {
                    value = CreateConfiguredValue(config, documentNumber, session);
                }

                if (value != null)
                    tupleList.Add(new Tuple<long, object>(config.AttributeID, value));
            }
            return tupleList;
        }

        private object CreateDataSetValue(WorkviewAttributeConfig config, long attributeID, Session session)
        {
            // _random.Next() is a non-negative int that the helper reduces modulo the data set
            // size, so with 5 values a draw of 12 picks index 2.
            return GetWFItemGeneratorHelper().CreateDataSetValue(session, attributeID, _random.Next());
        }


        /// <summary>
        /// Dates are formatted with the current culture, using "G" (date and time) when the rule
        /// uses time and "d" (short date) otherwise. A value type not handled below yields an empty
        /// string.
        /// </summary>
        private string CreateConfiguredValue(WorkviewAttributeConfig config, long documentNumber, Session session)
        {
            string value = String.Empty;
            DateTime newDate;
            long longValue;
            string timePart;

            if (config.UseTime)
            {
                timePart = "G";
            }
            else
            {
                timePart = "d";
            }

            switch (config.ValueType)
            {
                case GeneratorValueTypes.Constant:
                    if (config.PrefixSet)
                        value = config.Prefix + config.ConstantValue;
                    else
                        value = config.ConstantValue;
                    break;
                case GeneratorValueTypes.Consecutive:
                    // RangeEnd serves as the step and the document number as the multiplier: start
                    // 100, step 5 and the fourth object (index 3) give 100 + 5 × 3 = 115.
                    longValue = config.RangeStart + (config.RangeEnd * documentNumber);
                    if (config.PrefixSet)
                        value = config.Prefix + longValue;
                    else
                        value = Convert.ToString(longValue);
                    break;
                case GeneratorValueTypes.DateRange:
                    {
                        long dateRangeEndLong = config.RangeEnd;
                        // Steps whole days from DateRangeStart in the same way: a step of 2 at
                        // index 3 gives DateRangeStart plus 6 days.
                        newDate = config.DateRangeStart.AddDays(dateRangeEndLong * documentNumber);

                        string dateText = newDate.ToString(timePart, CultureInfo.CurrentCulture);

                        if (config.PrefixSet)
                            value = config.Prefix + dateText;
                        else
                            value = dateText;
                    }
                    break;
                case GeneratorValueTypes.NumericalRandom:
                    // Random.Next excludes the upper bound, so a start of 1 and an end of 10 yield
                    // 1 to 9; both bounds are cast to int first.
                    longValue = _random.Next((int)config.RangeStart, (int)config.RangeEnd);
                    if (config.PrefixSet)
                        value = config.Prefix + longValue;
                    else
                        value = Convert.ToString(longValue);
                    break;
                case GeneratorValueTypes.RandomDate:
                    newDate = CreateRandomDate(config.DateRangeStart, config.DateRangeEnd);

                    string randDateText = newDate.ToString(timePart, CultureInfo.CurrentCulture);

                    if (config.PrefixSet)
                        value = config.Prefix + randDateText;
                    else
                        value = randDateText;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Flags are tested in the order current, constant, range, and with none set the current
        /// time is used. It is called once per queue insertion, so under a date range each queue
        /// entry gets its own random date.
        /// </summary>
        private DateTime CreateEntryDate()
        {
            if (UseCurrentDate)
                return DateTime.Now;
            else if (UseConstantDate)
                return EntryToQueueDateRangeStart;
            else if (UseDateRange)
                return CreateRandomDate(EntryToQueueDateRangeStart, EntryToQueueDateRangeEnd);
            else
                return DateTime.Now;
        }

        /// <summary>
        /// Bounds given in reverse are swapped first. The span in whole seconds becomes the modulus
        /// for a random 64-bit number, so the offset runs from 0 up to one less than the span: a
        /// one-day range gives 0 to 86,399 seconds. A span that converts to 0 seconds returns
        /// rangeStart, which also avoids a modulo by zero.
        /// </summary>
        private DateTime CreateRandomDate(DateTime rangeStart, DateTime rangeEnd)
        {
            if (rangeEnd < rangeStart)
            {
                DateTime switchDate = rangeStart;
                rangeStart = rangeEnd;
                rangeEnd = switchDate;
            }

            ulong rangeSeconds = (ulong)MeldanixConvert.ConvertToInt64InvariantCulture((rangeEnd - rangeStart).TotalSeconds);

            if (rangeSeconds == 0)
            {
                return rangeStart;
            }

            ulong randomNumberInRange = CreateRandomULong() % rangeSeconds;

            return rangeStart.AddSeconds(randomNumberInRange);
        }

        /// <summary>
        /// Fills 8 bytes from _random, reads them as an Int64 and casts the result to ulong so it
        /// can be reduced modulo the span.
        /// </summary>
        private ulong CreateRandomULong()
        {
            byte[] randomBytes = new byte[8];
            _random.NextBytes(randomBytes);
            return (ulong)BitConverter.ToInt64(randomBytes, 0);
        }

        private static object _slock = new object();

        #region Public Methods

        public override bool ExecuteGenerator(Session session,
                                              System.Threading.CancellationToken cancellation,
                                              IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            // A set ID of 0 and a batch of 0 tell the internal overload that this is a run on its
            // own, which must create its own batch.
            return ExecuteGenerator(session, 0, 0, cancellation, progress);
        }
        
        /// <summary>
        /// Reports progress before validation and before each object, giving the zero-based count
        /// of objects done so far out of Count. With the selected-state option the configured life
        /// cycle and queue must resolve, or it throws before anything is created. Returns true
        /// whenever it completes; failures, including cancellation between objects, surface as
        /// exceptions.
        /// </summary>
        internal override bool ExecuteGenerator(Session session,
                                                long generatorSetID,
                                                long batchNum,
                                                System.Threading.CancellationToken cancellation,
                                                IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            cancellation.ThrowIfCancellationRequested();

            if (progress != null)
            {
                progress.Report(new ItemGeneratorExecuteProgressInfo(0, Count, this.Name));
            }
            
            IItemGeneratorHelper helper = GetWFItemGeneratorHelper();
            if (this.AddLifeCycles == GeneratorWorkflowLifeCycleLocation.AddToSelectedState)
            {
                if (this._lifeCycleProvider.GetLifeCycle(session.DataSourceName, this.LifeCycleID) == null)
                    throw new ItemGenExecReqAppPoolRecycleException(this.Name);

                if (this._queueProvider.GetQueue(session.DataSourceName, this.StateID) == null)
                    throw new ItemGenExecReqAppPoolRecycleException(this.Name);
            }

            ItemGeneratorDataAccess itemGeneratorDataAccess = new ItemGeneratorDataAccess(session.DataSourceName);

            // Grab the count of docs to be created
            long createCount = this.Count;
            
            // A run on its own creates and records its own batch with this generator's ID and a
            // set ID of 0; in a set run the caller's batch number is used as passed.
            if (generatorSetID == 0)
            {
                batchNum = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.Wfitemgenbatch);
                itemGeneratorDataAccess.AddItemGeneratorBatch(batchNum, generatorSetID, this.ID, DateTime.Now, session.User.ID);
            }

            // Setup the queues if we are using them.  No need to retrieve this for every generator created
            List<IQueue> queueList = new List<IQueue>();

            var workItemService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkItemService>();
            // Queues are resolved once per run: the initial queues for the WorkView class when
            // adding to the first state, each of which must also resolve through the queue
            // provider, or the single configured queue for the selected state. With DoNotStart the
            // list stays empty and objects are created without being queued.
            if (AddLifeCycles == GeneratorWorkflowLifeCycleLocation.AddToFirstState)
            {
                queueList.AddRange(workItemService.GetInitialQueuesForWorkItemType(session.DataSourceName,
                    WorkItemType.Workview, _workviewGenerator.classid));

                foreach (var item in queueList)
                {
                    if (_queueProvider.GetQueue(session.DataSourceName, item.ID) == null)
                        throw new ItemGenExecReqAppPoolRecycleException(Name);
                }
            }
            else if (AddLifeCycles == GeneratorWorkflowLifeCycleLocation.AddToSelectedState)
            {
                queueList.Add(_queueProvider.GetQueue(session.DataSourceName, this.StateID));
            }

            // Ready to generate...
            for (int createNum = 0; createNum < createCount; createNum++)
            {
                cancellation.ThrowIfCancellationRequested();

                if (progress != null)
                {
                    progress.Report(new ItemGeneratorExecuteProgressInfo(createNum, Count, this.Name));
                }

                List<Tuple<long, object>> tuples = CreateAttributeTupleList(session, createNum, this.AttributeConfig);
                // The helper stores the object with work item processing enabled and wraps it as a
                // workflow work item.
                IWorkItem theWorkItem = helper.CreateObject(session, _workviewGenerator.classid, tuples);

                // Records the object against the batch before it is queued, so it belongs to the
                // batch even if queuing then throws.
                itemGeneratorDataAccess.InsertBatchNumberForWV(batchNum, _workviewGenerator.rmapplicationid, _workviewGenerator.classid, theWorkItem.ID, 0);

                foreach (IQueue queue in queueList)
                {
                    queue.AddWorkItem(session, theWorkItem, new AddWorkItemSettings {
                        ExecuteSystemWork = this.ExecuteSystemWork,
                        EntryDateTime = this.CreateEntryDate(),
                        AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>()
                    });
                }
            }
            return true;
        }


        #endregion
    }
}
