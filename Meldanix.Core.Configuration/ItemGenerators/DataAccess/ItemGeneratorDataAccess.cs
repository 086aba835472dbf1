/*
 * Provides data access for the item generator tables: generators, generator sets, per-generator
 * keyword, field and WorkView attribute configuration, and generator batches. The queries are
 * built once as static fields and run with positional values. Each method opens a new database
 * context from the stored data source name, so calls share no context. Single-row lookups return
 * the first matching row or null. List lookups wrap each row in a configuration or batch object,
 * and the three configuration lists run AdjustPrefix on every entry after loading. Batch methods
 * add and remove the rows that link documents and WorkView objects to a batch number.
 */
using Meldanix.Core.Configuration.ItemGenerators.Workflow;
using Meldanix.Core.Configuration.ItemGenerators.WorkView;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Configuration.ItemGenerators.DataAccess
{
    internal class ItemGeneratorDataAccess : DataAccessBase
    {
        /// <summary>
        /// Only the name is stored, and every method creates its own context from it, so there is
        /// no open context to dispose between calls.
        /// </summary>
        private readonly string _dataSourceName;

        internal ItemGeneratorDataAccess(String dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        #region Queries

        /// <summary>
        /// Each Value placeholder takes one argument passed to Execute, in the order the
        /// placeholders appear in the query.
        /// </summary>
        private static readonly IQuery _getDocumentGeneratorFromIDQuery =
            Select.From<wfgeneratordoc>().Where.Column(wfgeneratordoc.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

        private static readonly IQuery _getItemGeneratorSetFromIDQuery =
            Select.From<wfgeneratorset>().Where.Column(wfgeneratorset.Columns.WFGENERATORSETNUM).Equals.Value.EndQuery;

        private static readonly IQuery _getDocGenKeywordConfigFromIDQuery =
            Select.From<wfgendocxkeywordconfig>().Where.Column(wfgendocxkeywordconfig.Columns.WFGENERATORNUM)
                .Equals.Value.EndQuery;
        private static readonly IQuery _getDocGenFieldConfigFromIDQuery =
            Select.From<wfgendocxfieldconfig>().Where.Column(wfgendocxfieldconfig.Columns.WFGENERATORNUM)
                .Equals.Value.EndQuery;

        private static readonly IQuery _getWVGenAttributeConfigFromIDQuery =
            Select.From<wfgenxwvobjattribconfig>().Where.Column(wfgenxwvobjattribconfig.Columns.WFGENERATORNUM)
                .Equals.Value.EndQuery;

        /// <summary>
        /// This query has no Where clause and reads every batch row.
        /// </summary>
        private static readonly IQuery _getItemGeneratorBatchList =
            Select.From<wfitemgenbatch>().EndQuery;

        /// <summary>
        /// Reads only the generator number column from the set-to-generator link table, giving one
        /// row per generator in the set.
        /// </summary>
        private static readonly IQuery _getItemGenSetFromIDQuery =
            Select.Columns(wfgensetxgen.Columns.WFGENERATORNUM).From<wfgensetxgen>().Where
                .Column(wfgensetxgen.Columns.WFGENERATORSETNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Returns the three ids that identify a WorkView object for every entry with the given
        /// batch number.
        /// </summary>
        private static readonly IQuery _getWVObjectsFromBatchNum =
            Select.Columns(wfgenwvobjbatch.Columns.RMAPPLICATIONID, wfgenwvobjbatch.Columns.CLASSID,
                    wfgenwvobjbatch.Columns.OBJECTID).From<wfgenwvobjbatch>().Where
                .Column(wfgenwvobjbatch.Columns.WFGENBATCHNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Matches on class and object id only, so rows for that object are removed whatever batch
        /// number they carry.
        /// </summary>
        private static readonly IModifierQuery<wfgenwvobjbatch> _deleteWorkviewBatchEntry =
            Delete<wfgenwvobjbatch>.Where.Column(wfgenwvobjbatch.Columns.CLASSID).Equals.Value.And
                .Column(wfgenwvobjbatch.Columns.OBJECTID).Equals.Value.EndQuery;

        private static readonly IModifierQuery<wfitemgenbatch> _deleteItemGeneratorBatch =
            Delete<wfitemgenbatch>.Where.Column(wfitemgenbatch.Columns.WFGENBATCHNUM).Equals.Value.EndQuery;

        private static readonly IQuery _getItemGeneratorFromIDQuery =
            Select.From<wfgenerator>().Where.Column(wfgenerator.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The Set value comes before the Where value, so the batch number must be passed first and
        /// the item number second.
        /// </summary>
        private static readonly IModifierQuery _updateItemDataBatchNumQuery =
            Update<itemdata>.Set.Column(itemdata.Columns.BATCHNUM).Equals.Value.Where.Column(itemdata.Columns.ITEMNUM)
                .Equals.Value.EndQuery;

        private static readonly IQuery _getWorkviewGeneratorFromIDQuery =
            Select.From<wfgeneratorwvobj>().Where.Column(wfgeneratorwvobj.Columns.WFGENERATORNUM).Equals.Value.EndQuery;
        #endregion

        

        internal wfgeneratordoc GetDocGeneratorByID(long id)
        {
            return
                NewDatabaseContext(_dataSourceName)
                    .Execute(_getDocumentGeneratorFromIDQuery, id)
                    .Select(o => o.GetDataObject<wfgeneratordoc>())
                    .FirstOrDefault();
        }

        /// <summary>
        /// Returns null when no set row exists; otherwise the row is wrapped together with the data
        /// source name.
        /// </summary>
        internal ItemGeneratorSet GetItemGeneratorSetByID(long id)
        {
            var generatorResult = NewDatabaseContext(_dataSourceName)
                .Execute(_getItemGeneratorSetFromIDQuery, id)
                .Select(o => o.GetDataObject<wfgeneratorset>())
                .FirstOrDefault();

            if (generatorResult != null)
            {
                return new ItemGeneratorSet(_dataSourceName, generatorResult);
            }

            return null;
        }

        internal DocumentGeneratorKeywordConfigList GetDocKeyConfigByID(long id)
        {
            // Select is deferred, so the config objects are built only when AddRange enumerates
            // the rows. AdjustPrefix below then runs once on the complete list.
            var result = NewDatabaseContext(_dataSourceName)
                .Execute(_getDocGenKeywordConfigFromIDQuery, id)
                .Select(o =>
                    new DocumentGeneratorKeywordConfig(_dataSourceName, o.GetDataObject<wfgendocxkeywordconfig>()));
            DocumentGeneratorKeywordConfigList toReturn = new DocumentGeneratorKeywordConfigList();
            toReturn.AddRange(result);

            // Adjust Prefix on all results
            toReturn.SafeForEach(config => config.AdjustPrefix());

            return toReturn;
        }

        internal DocumentGeneratorFieldConfigList GetDocFieldConfigByID(long id)
        {
            var result = NewDatabaseContext(_dataSourceName)
                .Execute(_getDocGenFieldConfigFromIDQuery, id)
                .Select(o => new DocumentGeneratorFieldConfig(_dataSourceName, o.GetDataObject<wfgendocxfieldconfig>()));
            DocumentGeneratorFieldConfigList toReturn = new DocumentGeneratorFieldConfigList();
            toReturn.AddRange(result);

            // Adjust Prefix on all results
            toReturn.SafeForEach(config => config.AdjustPrefix());

            return toReturn;
        }

        /// <summary>
        /// Unlike the document configs, WorkviewAttributeConfig is constructed from the row alone,
        /// without the data source name.
        /// </summary>
        internal WorkviewAttributeConfigList GetWVGenAttributeConfig(long id)
        {
            var _context = NewDatabaseContext(_dataSourceName);

            var toReturn = new WorkviewAttributeConfigList();

            var results = _context
                .Execute(_getWVGenAttributeConfigFromIDQuery, id)
                .Select(x => new WorkviewAttributeConfig(x.GetDataObject<wfgenxwvobjattribconfig>()));

            toReturn.AddRange(results);
            // Adjust Prefix on all results
            toReturn.SafeForEach(config => config.AdjustPrefix());

            return toReturn;
        }

        internal ItemGeneratorBatchList GetItemGeneratorBatchList()
        {
            var result = NewDatabaseContext(_dataSourceName)
                .Execute(_getItemGeneratorBatchList)
                .Select(o => new ItemGeneratorBatch(_dataSourceName, o.GetDataObject<wfitemgenbatch>()));

            ItemGeneratorBatchList toReturn = new ItemGeneratorBatchList();
            toReturn.AddRange(result);
            return toReturn;
        }

        /// <summary>
        /// The projections are deferred, so generator numbers are read out only as the caller
        /// enumerates the result.
        /// </summary>
        internal IEnumerable<long> GetItemGeneratorListBySetID(long id)
        {
            return NewDatabaseContext(_dataSourceName)
                .Execute(_getItemGenSetFromIDQuery, id)
                .Select(o => o.GetDataObject<wfgensetxgen>())
                .Select(o => o.wfgeneratornum);
        }

        /// <summary>
        /// Each row becomes a container holding the application, class and object ids, in that
        /// order.
        /// </summary>
        internal WorkviewIDContainerList GetWorkviewObjectsInBatch(long batchID)
        {
            return new WorkviewIDContainerList(NewDatabaseContext(_dataSourceName)
                .Execute(_getWVObjectsFromBatchNum, batchID)
                .Select(o => o.GetDataObject<wfgenwvobjbatch>())
                .Select(o => new WorkviewIDContainer(o.rmapplicationid, o.classid, o.objectid)));

        }

        internal void DeleteWorkviewBatchEntry(long classID, long objectID)
        {
            // classID and objectID fill the two Value placeholders in the order the delete query
            // declares them.
            NewDatabaseContext(_dataSourceName)
                .Execute(_deleteWorkviewBatchEntry, classID, objectID);
        }

        internal void DeleteItemGeneratorBatch(long id)
        {
            NewDatabaseContext(_dataSourceName)
                .Execute(_deleteItemGeneratorBatch, id);
        }

        /// <summary>
        /// Flags is always written as 0, unlike the WorkView batch rows, where the caller supplies
        /// flags.
        /// </summary>
        internal void AddItemGeneratorBatch(long batchID, long generatorSetID, long generatorID, DateTime timeCreated, long userID)
        {
            wfitemgenbatch entry = new wfitemgenbatch
            {
                wfgenbatchnum = batchID,
                wfgeneratorsetnum = generatorSetID,
                wfgeneratornum = generatorID,
                batchdate = timeCreated,
                createdbyuser = userID,
                flags = 0
            };

            NewDatabaseContext(_dataSourceName).Insert(entry);
        }

        internal wfgenerator GetItemGeneratorByID(long id)
        {
            return NewDatabaseContext(_dataSourceName).Execute(_getItemGeneratorFromIDQuery, id)
                .Select(o => o.GetDataObject<wfgenerator>()).FirstOrDefault();
        }

        /// <summary>
        /// For example, docID 42 and batchNum 7 run the update with (7, 42) and set BATCHNUM to 7
        /// on the itemdata row whose ITEMNUM is 42.
        /// </summary>
        internal void UpdateBatchNumberForDocs(long docID, long batchNum)
        {
            NewDatabaseContext(_dataSourceName).Execute(_updateItemDataBatchNumQuery, batchNum, docID);
        }

        /// <summary>
        /// Inserts one link row per call. The same class and object id can appear under several
        /// batch numbers until DeleteWorkviewBatchEntry clears them all.
        /// </summary>
        internal void InsertBatchNumberForWV(long batchNum, long applicationID, long classID, long objectID, long flags)
        {
            wfgenwvobjbatch entry = new wfgenwvobjbatch();
            entry = new wfgenwvobjbatch
            {
                wfgenbatchnum = batchNum,
                rmapplicationid = applicationID,
                classid = classID,
                objectid = objectID,
                flags = flags
            };
            NewDatabaseContext(_dataSourceName).Insert(entry);
        }

        /// <summary>
        /// Returns null when no WorkView generator row has this generator number.
        /// </summary>
        internal wfgeneratorwvobj GetWorkviewGeneratorByID(long id)
        {
            return NewDatabaseContext(_dataSourceName)
                .Execute(_getWorkviewGeneratorFromIDQuery, id)
                .Select(o => o.GetDataObject<wfgeneratorwvobj>())
                .FirstOrDefault();
        }
    }
}
