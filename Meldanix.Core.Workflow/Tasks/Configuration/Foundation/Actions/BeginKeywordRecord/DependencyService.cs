/*
 * Reports which named properties the Begin Keyword Record action depends on, so the base
 * dependency machinery can resolve them to runtime values. Only the configured keyword-record
 * property name is reported, and only when it is present and not blank.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.BeginKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord
{
    /// <summary>
    /// Resolves named properties into values that are only available at runtime.
    /// </summary>
    sealed class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Yields zero or one name. An absent key, an empty string or a whitespace-only value
        /// produces an empty sequence, and the name is returned as stored, without trimming.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("KwtRecordPropertyName", out string? kwtPropertyNameString)
                && string.IsNullOrWhiteSpace(kwtPropertyNameString) == false)
            {
                yield return kwtPropertyNameString;
            }
        }
    }
}
