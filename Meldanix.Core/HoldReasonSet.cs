/*
 * Represents a set of hold reasons identified by its stored set number. GetReasonSets returns a
 * list of all sets for a data source, obtained through CoreUtility under a cache key and loaded on
 * demand by a static loader delegate. GetReasons collects the reasons that belong to one set.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class HoldReasonSet : CoreDataObjectContainerDataSourceBased<rimholdset>, IDataIndexedById
    {
        public static HoldReasonSetList GetReasonSets(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection<HoldReasonSetList>
                (dataSourceName, reasonSetLoader, CacheKey.HoldReasonSetList);
        }

        public long ID
        {
            get { return dataObject.holdsetnum; }
            set { dataObject.holdsetnum = value; }
        }

        #region Private Methods
        /// <summary>
        /// A static field initializer, so the loader exists before GetReasonSets can pass it on.
        /// </summary>
        static DatasourceLoader<HoldReasonSetList> reasonSetLoader =
            new DatasourceLoader<HoldReasonSetList>(loadReasonSets);

        static private HoldReasonSetList loadReasonSets(string dataSourceName)
        {
            FolderDataAccess access = new FolderDataAccess(dataSourceName);
            HoldReasonSetList hrsl = access.GetAllHoldSets();
            // Locked so callers cannot alter the list that is kept under the cache key.
            hrsl.MakeReadOnly();
            return hrsl;
        }
        #endregion

        #region Internal Methods
        internal HoldReasonList GetReasons(Session session)
        {
            HoldReasonList hrl = new HoldReasonList();

            // Scans every hold reason of the session and keeps those whose set ID matches this
            // set, then sorts them by localized name; no match gives an empty list.
            foreach (HoldReason reason in HoldReason.GetHoldReasons(session))
                if (reason.HoldReasonSetID == ID)
                    hrl.Add(reason);
            hrl.SortByNameLocalized();

            return hrl;
        }
        #endregion

    }
}
