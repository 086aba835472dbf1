/*
 * Presents one wfapitask row as an API task. Its IDs, content type and flag bits are read straight
 * from the row, while related data is loaded on demand and kept. The on-found and on-not-found
 * task lists come from the task-list provider on first read. The mappings come from the
 * data-access service once, under a lock, before GetMappings filters them by type.
 * LogApiTaskExecution writes one transaction log entry for the task through the log service.
 */
using Meldanix.Common;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Workflow.Core
{
    internal class ApiTask : WFCoreDataObjectContainer<wfapitask>, IApiTask, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// Guards only the one-time load of _mappings.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ITaskListProvider _taskListProvider;
        private readonly IApiTaskDataAccess _dataAccess;
        private readonly ITransactionLogService _transactionLogService;
        /// <summary>
        /// Cached after the first read; if the provider returns null, the next read asks again.
        /// </summary>
        private ITaskList _onFoundTaskList;
        private ITaskList _onNotFoundTaskList;
        private IApiTaskMapping[] _mappings;

        /// <summary>
        /// The base constructor runs before these guards, so it receives the arguments unchecked.
        /// </summary>
        public ApiTask(string dataSourceName, wfapitask dataObject, ITaskListProvider taskListProvider, IApiTaskDataAccess dataAccess, ITransactionLogService transactionLogService)
       : base(dataSourceName, dataObject) {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            Guard.VerifyArgumentNotNull(taskListProvider, "taskListProvider");
            Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
            Guard.VerifyArgumentNotNull(transactionLogService, "transactionLogService");
            _taskListProvider = taskListProvider;
            _dataAccess = dataAccess;
            _transactionLogService = transactionLogService;
        }

        public long ID => dataObject.apitasknum;

        public string Name => dataObject.apitaskname;

        public string NameLocalized => Name;

        public WorkItemType WorkItemType => (WorkItemType)dataObject.wfcontentype;

        public long PortfolioRelationID => dataObject.portfoliorelnum;

        public long DocumentTypeID => dataObject.itemtypenum;

        public long ApplicationID => dataObject.rmapplicationid;

        public long ClassID => dataObject.classid;

        public bool IsCreatedAsInactiveObject => FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.CreateObjectsAsInactive);

        public PropertyBagType PropertyBagType => (PropertyBagType)dataObject.propbagtype;

        public bool IsDisabled => FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.IsDisabled);

        public bool LogExecution => FlagUtility.IsFlagSet(dataObject.flags, WFApiTaskFlags.LogExecution);

        public ITaskList OnFoundTaskList
        {
            get
            {
                if (_onFoundTaskList == null)
                {
                    _onFoundTaskList = _taskListProvider.GetTaskList(DataSourceName, dataObject.onfoundtasklistnum);
                }
                return _onFoundTaskList;
            }
        }

        public ITaskList OnNotFoundTaskList
        {
            get
            {
                if (_onNotFoundTaskList == null)
                {
                    _onNotFoundTaskList = _taskListProvider.GetTaskList(DataSourceName, dataObject.onnotfoundtasklistnum);
                }
                return _onNotFoundTaskList;
            }
        }

        /// <summary>
        /// GetMappings() runs, and loads data if needed, as soon as this method is called; the type
        /// filter runs only when the result is enumerated. Calling it with no types yields nothing,
        /// since Contains on an empty array is always false.
        /// </summary>
        public IEnumerable<IApiTaskMapping> GetMappings(params ApiTaskMappingType[] mappingTypes)
        {
            return GetMappings().Where(o => mappingTypes.Contains(o.MappingType));
        }

        private IApiTaskMapping[] GetMappings()
        {
            // Double-checked load: the outer test skips the lock once loaded, and the inner one
            // stops a thread that waited on the lock from loading again.
            if (_mappings == null) {
                lock (_lock) {
                    if (_mappings == null) {
                        _mappings = _dataAccess.GetApiTaskMappings(DataSourceName, ID).ToArray();
                    }
                }
            }
            return _mappings;
        }

        public void LogApiTaskExecution(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            string empty = string.Empty;
            // The message stays empty unless the task is disabled; the method itself doesn't
            // consult LogExecution.
            if (IsDisabled)
            {
                empty = "STR_RC_APITASKISDISABLED";
            }
            _transactionLogService.CreateEntry(session, 0L, 0L, (IWorkItem)null, ObjectType.WFApiTask, ID, Name, 0L, 0L, 0u, empty, true);
        }
    }
}
