using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// What a task type's validation service is given: the repository, the task, its
    /// configuration and every context (parent path) in which the task is used.
    /// </summary>
    public class ValidationArgs
    {
        public ValidationArgs(IRepository repository, ItemID taskID, string taskName, ITaskConfiguration configuration, IEnumerable<IConfigurationContext> contexts)
        {
            Repository = repository;
            TaskID = taskID;
            TaskName = taskName;
            Configuration = configuration;
            Contexts = contexts != null ? contexts.ToList() : new List<IConfigurationContext>();
        }

        public IRepository Repository { get; private set; }

        public ItemID TaskID { get; private set; }

        public string TaskName { get; private set; }

        public ITaskConfiguration Configuration { get; private set; }

        public IEnumerable<IConfigurationContext> Contexts { get; private set; }

        /// <summary>
        /// The first context, for callers that validate one use of the task; null when there is none.
        /// </summary>
        public IConfigurationContext Context
        {
            get { return Contexts.FirstOrDefault(); }
        }
    }
}
