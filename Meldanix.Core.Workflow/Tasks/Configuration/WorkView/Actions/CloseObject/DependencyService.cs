/*
 * Reports the workflow property names the action's configuration refers to. GetPropertyNames
 * yields the stored PropertyName once when it is present and not blank, and nothing otherwise;
 * other members come from WVDependencyServiceBase.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    class DependencyService : WVDependencyServiceBase
    {
        #region Constructors

        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        #endregion Constructors

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string propertyName;
            // Because this is an iterator, the lookup runs only when the caller enumerates the
            // result.
            if (configuration.TryGetValue("PropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
