/*
 * Reports the property the rule depends on: the configured UserPropertyName, yielded only when the
 * key exists and the name is not null, empty or whitespace.
 */
using System.Collections.Generic;

using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    internal class DependencyService : DependencyServiceBase
    {
        #region Constructors

        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        #endregion

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string propertyName;
            if (configuration.TryGetValue("UserPropertyName", out propertyName) &&
                !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
