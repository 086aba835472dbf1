/*
 * Wraps the stored generator, generator set and generator batch records, exposing their columns
 * and flag bits as read-only properties. ItemGenerator.FromID loads a generator row and picks the
 * concrete subclass from its type column. A set runs each of its generators in turn against one
 * shared batch, while a generator run on its own creates its own batch. A batch records whether it
 * came from a set or a single generator, and that choice drives its display name. PurgeBatch
 * removes the documents and WorkView objects of a batch before deleting the batch row itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Configuration.ItemGenerators.DataAccess;
using Meldanix.Core.Configuration.ItemGenerators.WorkView;
using Meldanix.Core.Configuration.ItemGenerators.Workflow;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.ItemGenerators
{
    /// <summary>
    /// Base for the concrete generators: each subclass implements both ExecuteGenerator overloads,
    /// the public one for a run on its own and the internal one that ItemGeneratorSet calls with
    /// its set ID and an existing batch number.
    /// </summary>
    public abstract class ItemGenerator : CoreDataObjectContainerDataSourceBased<wfgenerator>
        {
        // Abstract methods
        public abstract bool ExecuteGenerator(Session session,
                                              CancellationToken cancellation,
                                              IProgress<ItemGeneratorExecuteProgressInfo> progress);

        /// <summary>
        /// Called by ExecuteGeneratorSet with the set ID and the batch number it created; returning
        /// false makes the set stop before its remaining generators.
        /// </summary>
        internal abstract bool ExecuteGenerator(Session session,
                                                long generatorSetID,
                                                long batchNum,
                                                CancellationToken cancellation,
                                                IProgress<ItemGeneratorExecuteProgressInfo> progress);

        /// <summary>
        /// Stores the data source name and the row; every property below dereferences this row.
        /// </summary>
        internal ItemGenerator(string dsn, wfgenerator generator)
        {
            this.DataSourceName = dsn;
            this.dataObject = generator;
        }


        #region Properties

        public long ID
        {
            get { return this.dataObject.wfgeneratornum; }
        }

        public string Name
        {
            get { return this.dataObject.generatorname; }
        }

        public string Description
        {
            get { return this.dataObject.generatordesc; }
        }

        /// <summary>
        /// The raw generatortype column is cast to the enum without a range check; FromID and
        /// GetItemType throw on values they do not handle.
        /// </summary>
        public ItemGeneratorType Type
        {
            get { return (ItemGeneratorType)this.dataObject.generatortype; }
        }

        public long LifeCycleID
        {
            get { return this.dataObject.lcnum; }
        }

        public long StateID
        {
            get { return this.dataObject.statenum; }
        }

        public long Count
        {
            get { return this.dataObject.generatorcount; }
        }

        public DateTime EntryToQueueDateRangeStart
        {
            get { return this.dataObject.entrytoqueuedate; }
        }

        public DateTime EntryToQueueDateRangeEnd
        {
            get { return this.dataObject.entrytoqueuedate2; }
        }

        public bool UseCurrentDate
        {
            // Each of these flag properties tests one bit of the same flags column, so several can
            // be true at once; CreateEntryDate in the WorkView generator resolves that by testing
            // them in a fixed order.
            get { return this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.UseCurrentDate); }
        }

        public bool UseConstantDate
        {
            get { return this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.UseConstantDate); }
        }

        public bool UseDateRange
        {
            get { return this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.UseDateRange); }
        }

        public bool ExecuteSystemWork
        {
            get { return this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.ExecSystemWork); }
        }

        /// <summary>
        /// Flags are tested in a fixed order: if both AddToFirstState and AddToSelectedState are
        /// set, AddToFirstState wins, and with neither set DoNotStart is returned.
        /// </summary>
        public GeneratorWorkflowLifeCycleLocation AddLifeCycles
        {
            get
            {
                if (this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.AddToFirstState))
                    return GeneratorWorkflowLifeCycleLocation.AddToFirstState;
                else if (this.dataObject.flags.IsFlagSet(Common.Core.Workflow.Enumerations.WFGeneratorFlags.AddToSelectedState))
                    return GeneratorWorkflowLifeCycleLocation.AddToSelectedState;
                else
                    return GeneratorWorkflowLifeCycleLocation.DoNotStart;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when no row matches the ID, and throws for any type other than Workflow or
        /// WorkView.
        /// </summary>
        public static ItemGenerator FromID(string dataSourceName, long id)
        {
            var id_ = new ItemGeneratorDataAccess(dataSourceName);
            wfgenerator generator = id_.GetItemGeneratorByID(id);

            if(generator != null)
            {
                ItemGenerator generatorObject;
                switch((ItemGeneratorType)generator.generatortype)
                {
                    // Workflow rows become DocumentGenerator; WorkView rows become
                    // WorkviewGenerator, whose constructor also loads the WorkView-specific row
                    // and the attribute configuration.
                    case ItemGeneratorType.Workflow:
                        generatorObject = new DocumentGenerator(dataSourceName, generator);
                        break;
                    case ItemGeneratorType.WorkView:
                        generatorObject = new WorkviewGenerator(dataSourceName, generator);
                        break;
                    default:
                        throw new Exception("Unknown generator type.");
                }
                return generatorObject;
            }
            return null;
        }


        /// <summary>
        /// Workflow generators are cast to DocumentGenerator to tell Unity Form generators apart
        /// from plain document generators.
        /// </summary>
        public SelectedItemType GetItemType()
        {
            switch (this.Type)
            {
                case ItemGeneratorType.Workflow:
                    return (this as DocumentGenerator).IsUnityForm ? SelectedItemType.UnityForm : SelectedItemType.Document;
                case ItemGeneratorType.WorkView:
                    return SelectedItemType.WorkviewObject;  
                default:
                    throw new ArgumentException(string.Format("Invalid item type [{0}]", this.Type));
            }
        }
        
        #endregion
    }

    public class ItemGeneratorList : List<ItemGenerator>
    {
        public ItemGeneratorList() : base()
        {
        }
    }

    /// <summary>
    /// Read-only view of one batch row: a batch groups everything created by one run, either of a
    /// single generator or of a whole set.
    /// </summary>
    public class ItemGeneratorBatch : CoreDataObjectContainerDataSourceBased<wfitemgenbatch>
    {
        /// <summary>
        /// Marked obsolete as an error, so any code that calls it does not compile.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ItemGeneratorBatch() { }

        public ItemGeneratorBatch(string dataSourceName, wfitemgenbatch generator)
        {
            this.DataSourceName = dataSourceName;
            this.dataObject = generator;
        }

        #region Properties

        public long BatchID
        {
            get { return this.dataObject.wfgenbatchnum; }
        }

        public long GeneratorSetID
        {
            get { return this.dataObject.wfgeneratorsetnum; }
        }

        public long GeneratorID
        {
            get { return dataObject.wfgeneratornum; }
        }

        public DateTime BatchCreatedDateTime
        {
            get { return this.dataObject.batchdate; }
        }

        public long CreatedByUserID
        {
            get { return this.dataObject.createdbyuser; }
        }

        #endregion

        /// <summary>
        /// A set ID of 0 marks a batch from a generator run on its own, so the name comes from that
        /// generator; otherwise it is the set name. Returns an empty string when the referenced
        /// generator or set does not load.
        /// </summary>
        public string BatchName(Session session)
        {
            string batchName = string.Empty;

            if(GeneratorSetID == 0)
            {
                ItemGenerator generator = ItemGenerator.FromID(session.DataSourceName, GeneratorID);
                if(generator != null)
                {
                    batchName = generator.Name;
                }
            }
            else
            {
                ItemGeneratorSet generatorSet = ItemGeneratorSet.FromID(session, GeneratorSetID);
                if(generatorSet != null)
                {
                    batchName = generatorSet.Name;
                }
            }

            return batchName;
        }

        /// <summary>
        /// Resolves the creator through the cached user info for the session's data source instead
        /// of a separate query.
        /// </summary>
        public string UserName(Session session)
        {
            CachedUserInfoProvider cachedUserInfoProvider =
                CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
            return cachedUserInfoProvider.Find(this.CreatedByUserID).Name;
        }

        public static ItemGeneratorBatchList GetAllBatches(string dataSource)
        {
            ItemGeneratorDataAccess itemGeneratorDataAccess = new ItemGeneratorDataAccess(dataSource);

            return itemGeneratorDataAccess.GetItemGeneratorBatchList();
        }

        /// <summary>
        /// The reporting history and assignment privilege overrides span the whole purge, while the
        /// keyword and document query security overrides cover only the document search and purge.
        /// Documents in the batch are purged first, then the WorkView objects of the batch, and
        /// only then the batch row, so an exception part way leaves the batch record in place.
        /// </summary>
        public static void PurgeBatch(Session session, long batchID)
        {
            List<ClientPrivilege> privsToOverride = new List<ClientPrivilege>();
            privsToOverride.Add(ClientPrivilege.ReportingHistory);
            privsToOverride.Add(ClientPrivilege.Assignment);

            WorkviewGenerator.GetWFItemGeneratorHelper();

            using(session.Security.OverrideClientPrivilegeChecks(privsToOverride))
            {
                ItemGeneratorDataAccess itemGeneratorDataAccess = new ItemGeneratorDataAccess(session.DataSourceName);
                using(session.Security.OverrideKeywordSecurityChecks())
                {
                    using(session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        DocumentQuery docQuery = new DocumentQuery(session);
                        docQuery.AddBatch(batchID);
                        // The results are disposed when the loop ends, even if a purge throws.
                        using(DocumentResults docResults = docQuery.Execute())
                        {
                            foreach (Document theDoc in docResults)
                            {
                                Document.Purge(session, theDoc);
                            }
                        }
                    }
                }
                Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IPurgeObjectDataAccess>().PurgeBatchObjects(session.DataSourceName, batchID);
                itemGeneratorDataAccess.DeleteItemGeneratorBatch(batchID);
            }
        }
    }

    public class ItemGeneratorBatchList : DataObjectList<ItemGeneratorBatch>
    {
        public ItemGeneratorBatchList()
        {

        }
    }


    /// <summary>
    /// Named group of generators; running it executes each member generator under one shared batch.
    /// </summary>
    public class ItemGeneratorSet : CoreDataObjectContainerDataSourceBased<wfgeneratorset>
    {
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ItemGeneratorSet() { }

        internal ItemGeneratorSet(string dataSource, wfgeneratorset generatorSet)
        {
            this.DataSourceName = dataSource;
            this.dataObject = generatorSet;
        }

        #region Properties

        public long ID
        {
            get { return this.dataObject.wfgeneratorsetnum; }
        }

        public string Name
        {
            get { return this.dataObject.generatorsetname; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whatever the data access layer gives for the ID, which is why BatchName checks
        /// for null.
        /// </summary>
        public static ItemGeneratorSet FromID(Session session, long id)
        {
            ItemGeneratorDataAccess itemGeneratorDataAccess = new ItemGeneratorDataAccess(session.DataSourceName);
            return itemGeneratorDataAccess.GetItemGeneratorSetByID(id);
        }

        /// <summary>
        /// Builds each entry through ItemGenerator.FromID, so every entry is its concrete subclass;
        /// an ID whose row does not load adds a null entry.
        /// </summary>
        public ItemGeneratorList GetAllItemGenerators(Session session)
        {
            ItemGeneratorDataAccess itemGeneratorDataAccess = new ItemGeneratorDataAccess(session.DataSourceName);
            ItemGeneratorList itemGeneratorList = new ItemGeneratorList();

            IEnumerable<long> generatorIDs = itemGeneratorDataAccess.GetItemGeneratorListBySetID(this.ID);
            foreach (long longItem in generatorIDs)
            {
                itemGeneratorList.Add(ItemGenerator.FromID(session.DataSourceName, longItem));
            }
            return itemGeneratorList;
        }

        /// <summary>
        /// One batch is created for the whole set, recorded with the set ID and a generator ID of
        /// 0, and its number is passed to every generator so they add to it instead of creating
        /// their own. Generators run in the order the data access returns their IDs, and IDs that
        /// do not load are skipped. The first generator that returns false stops the run and makes
        /// the method return false; a set with no generators returns true.
        /// </summary>
        public bool ExecuteGeneratorSet(Session session,
                                        CancellationToken cancellation,
                                        IProgress<ItemGeneratorExecuteProgressInfo> progress)
        {
            var batchNum = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.Wfitemgenbatch);
            var id = new ItemGeneratorDataAccess(session.DataSourceName);
            id.AddItemGeneratorBatch(batchNum, this.ID, 0, DateTime.Now, session.User.ID);

            IEnumerable<long> generatorIDs = id.GetItemGeneratorListBySetID(this.ID);
            var success = true;

            foreach (long generatorID in generatorIDs)
            {
                // Cancellation is checked between generators, and the token is also passed into
                // each generator.
                cancellation.ThrowIfCancellationRequested();

                ItemGenerator itemGenerator = ItemGenerator.FromID(session.DataSourceName, generatorID);
                if (itemGenerator != null)
                {
                    success = itemGenerator.ExecuteGenerator(session, this.ID, batchNum, cancellation, progress);
                    if (!success)
                    {
                        break;
                    }
                }
            }
            return success;
        }

        #endregion
    }
}
