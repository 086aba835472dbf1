/*
 * Represents a print queue record and provides the ways to list queues. Lists come from a
 * registered data-access provider and are cached in two ways: per data source through
 * _datasourceLoader, and per session through _sessionLoader. The session list holds only the
 * queues for that session's user, sorted by localized name. GetAllPrintQueues skips both caches
 * and asks the provider on every call. Instance properties read straight from the wrapped data
 * object.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public class PrintQueue : CoreDataObjectContainerDataSourceBased<FenteLor.printqueue>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, INameLocalized
    {
        public static PrintQueueList GetPrintQueues(
            string datasourceName
        )
        {
            return CoreUtility.GetDatasourceCollection<PrintQueueList>(datasourceName, _datasourceLoader, CacheKey.PrintQueueList);
        }

        public static bool HasAccessToServerPrintQueue(
            Session session
        )
        {
            // The privilege check comes first. The user then also needs at least one server-type
            // queue in their own session-cached list, and the first one found ends the search.
            if (User.AccessPermissionsWithOverrides(session, ClientPrivilege.PrintQueueAdministration))
            {
                PrintQueueList printQueues = PrintQueue.GetPrintQueues(session);
                if (printQueues.Count > 0)
                {
                    foreach (PrintQueue printQueue in printQueues)
                    {
                        if (printQueue.PrintQueueType == PrintQueueType.Server)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static PrintQueueList loadDatasource(
            string dataSourceName
        )
        {
            // Reached through _datasourceLoader from GetPrintQueues(string), which passes the data
            // source name and the cache key to CoreUtility.
            Meldanix.Core.Data.IPrintQueueDataAccess provider = Meldanix.Core.Data.PrintQueueDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return provider.GetPrintQueues();
        }

        public static PrintQueueList GetPrintQueues(
            Session session
        )
        {
            return CoreUtility.GetSessionCollection<PrintQueueList>(session, _sessionLoader, CacheKey.PrintQueueList);
        }

        public static PrintQueueList GetAllPrintQueues(
            Session session
        )
        {
            // Unlike GetPrintQueues(Session), this asks the provider for all queues rather than
            // the user's, and the result is neither sorted nor cached; a new provider is created
            // on each call.
            Guard.VerifyArgumentNotNull(session, "session", null);
            Meldanix.Core.Data.IPrintQueueDataAccess provider = Meldanix.Core.Data.PrintQueueDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            return provider.GetPrintQueues();
        }

        private static PrintQueueList loadSession(
            Session session
        )
        {
            Meldanix.Core.Data.IPrintQueueDataAccess provider = Meldanix.Core.Data.PrintQueueDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // Only the queues for the session's user are loaded, then sorted by NameLocalized,
            // which looks up a localized name for each queue.
            PrintQueueList list = provider.GetPrintQueuesForUser(session.User.ID);
            list.SortByNameLocalized();
            return list;
        }

        /// <summary>This should never be called. The deserializer will periodically construct instances of this class, so we should leave the parameterless constructor, however, it should never actually be called by user code so we're marking it as obsolete.</summary>
        [Obsolete("Do not use.", true)]
        public PrintQueue()
        {
        }

        internal PrintQueue(
            string dsn,
            FenteLor.printqueue pg
        )
        {
            // DataSourceName is kept so that NameLocalized and PrintJobs look up their data in the
            // same data source.
            DataSourceName = dsn;
            dataObject = pg;
        }

        public long ID
        {
            get { return dataObject.pqueuenum; }
        }


        public string Name
        {
            get { return dataObject.pqueuename; }
        }

        public  string NameLocalized
        {
            get
            {
                // Falls back to the stored Name when no localized entry exists for this queue's ID
                // in its data source.
                LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.PrintQueue, ID);

                return item == null ? Name : item.TranslatedValue;
            }
        }
        public long BitmapID
        {
            get { return dataObject.bitmapnum; }
        }

        public long IconID
        {
            get { return dataObject.iconnum; }
        }
        public PrintJobList PrintJobs
        {
            get
            {
                // Each read fetches the job list again by queue ID; the result is not kept on this
                // instance.
                return PrintJob.GetPrintJobs(ID, DataSourceName);
            }
        }

        public PrintQueueType PrintQueueType
        {
            // The stored ptype number is cast without a range check, so a value outside the enum
            // passes through unchanged.
            get { return (PrintQueueType)dataObject.ptype; }
        }

        public long PrintSizeWarning
        {
            get { return dataObject.maxpageprint; }
        }

        /// <summary>
        /// Both loaders wrap the private load methods so that the CoreUtility cache helpers can
        /// call them to build a list.
        /// </summary>
        private static DatasourceLoader<PrintQueueList> _datasourceLoader = new DatasourceLoader<PrintQueueList>(loadDatasource);
        private static SessionLoader<PrintQueueList> _sessionLoader = new SessionLoader<PrintQueueList>(loadSession);
    }
    public class PrintQueueList : DataObjectList<PrintQueue>
    {
        public PrintQueueList() { }
    }
}
