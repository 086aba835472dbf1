/*
 * Lists the workflow property names that this action's settings refer to, so the dependency base
 * class can report them.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Yields, in a fixed order, the path, URL, expiration-date and password property names,
        /// each only when it is stored and not null, empty or whitespace. As an iterator, it reads
        /// the configuration lazily while the caller enumerates, and it yields a name twice if two
        /// keys hold the same name.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string pathPropertyName;
            if (configuration.TryGetValue("PathPropertyName", out pathPropertyName) && !String.IsNullOrWhiteSpace(pathPropertyName))
            {
                yield return pathPropertyName;
            }

            string urlPropertyName;
            if (configuration.TryGetValue("UrlPropertyName", out urlPropertyName) && !String.IsNullOrWhiteSpace(urlPropertyName))
            {
                yield return urlPropertyName;
            }

            string expPropertyName;
            if (configuration.TryGetValue("ExpDatePropertyName", out expPropertyName) && !string.IsNullOrWhiteSpace(expPropertyName))
            {
                yield return expPropertyName;
            }

            string passwordPropertyName;
            if (configuration.TryGetValue("PasswordPropertyName", out passwordPropertyName) && !string.IsNullOrWhiteSpace(passwordPropertyName))
            {
                yield return passwordPropertyName;
            }
        }
    }
}
