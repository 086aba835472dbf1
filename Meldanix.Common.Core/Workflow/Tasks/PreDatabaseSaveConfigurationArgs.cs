using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The arguments of the hook called before a task's configuration is saved: the configuration
    /// and the way to turn a new item's temporary (negative) ID into its database ID.
    /// </summary>
    public class PreDatabaseSaveConfigurationArgs
    {
        private readonly ITaskConfiguration _configuration;
        private readonly Func<RepositoryItemType, long, long> _getDatabaseID;

        public PreDatabaseSaveConfigurationArgs(ITaskConfiguration configuration, Func<RepositoryItemType, long, long> getDatabaseID)
        {
            _configuration = configuration;
            _getDatabaseID = getDatabaseID;
        }

        /// <summary>Gets the configuration about to be saved.</summary>
        public ITaskConfiguration Configuration => _configuration;

        /// <summary>Gets the database ID of an item of the type, allocating it for a temporary ID.</summary>
        public long GetDatabaseID(RepositoryItemType itemType, long id) => _getDatabaseID(itemType, id);
    }
}
