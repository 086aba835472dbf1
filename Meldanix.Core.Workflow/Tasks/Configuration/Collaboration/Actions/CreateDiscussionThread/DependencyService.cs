/*
 * Reports what the subject and body templates of the discussion-thread action refer to: the
 * property names and the repository items found in their tokens. Both methods scan the two strings
 * the same way, subject first and then body, and skip any key that is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Names from the subject and body are appended without removing duplicates, so a
            // property used in both appears twice.
            var propertyNames = new List<string>();

            if (configuration.TryGetValue(PropertyName.SubjectProperty, out string subject))
            {
                propertyNames.AddRange(GetPropertyNamesFromTokens(subject));
            }
            if (configuration.TryGetValue(PropertyName.BodyProperty, out string body))
            {
                propertyNames.AddRange(GetPropertyNamesFromTokens(body));
            }

            return propertyNames;
        }

        public override Task<IEnumerable<Meldanix.Common.Core.Configuration.ItemID>> GetDependenciesAsync(Meldanix.Common.Core.Repository.IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var dependencies = new List<Meldanix.Common.Core.Configuration.ItemID>();
            if (configuration.TryGetValue(PropertyName.SubjectProperty, out string subject))
            {
                dependencies.AddRange(GetDependenciesFromTokens(subject));
            }
            if (configuration.TryGetValue(PropertyName.BodyProperty, out string body))
            {
                dependencies.AddRange(GetDependenciesFromTokens(body));
            }

            // The list is built synchronously and returned as an already completed task.
            return Task.FromResult(dependencies.AsEnumerable());
        }
    }
}
