using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The arguments of a configuration service call: the repository, the configuration, the life
    /// cycle of the task and where it is used.
    /// </summary>
    public class ConfigurationArgs
    {
        private readonly IRepository _repository;
        private readonly ITaskConfiguration _configuration;
        private readonly IRepositoryItem _lifeCycle;
        private readonly bool _isUnityLifeCycleOrSystemTask;
        private readonly IConfigurationContext _context;

        public ConfigurationArgs(IRepository repository, ITaskConfiguration configuration, IRepositoryItem lifeCycle, bool isUnityLifeCycleOrSystemTask, IConfigurationContext context = null)
        {
            _repository = repository;
            _configuration = configuration;
            _lifeCycle = lifeCycle;
            _isUnityLifeCycleOrSystemTask = isUnityLifeCycleOrSystemTask;
            _context = context;
        }

        /// <summary>Gets the repository.</summary>
        public IRepository Repository => _repository;

        /// <summary>Gets the task's configuration.</summary>
        public ITaskConfiguration Configuration => _configuration;

        /// <summary>Gets the life cycle of the task, or null for a task with none.</summary>
        public IRepositoryItem LifeCycle => _lifeCycle;

        /// <summary>Gets a value indicating whether the task is of a Unity life cycle or a system task.</summary>
        public bool IsUnityLifeCycleOrSystemTask => _isUnityLifeCycleOrSystemTask;

        /// <summary>Gets the configuration context, or null.</summary>
        public IConfigurationContext Context => _context;
    }
}
