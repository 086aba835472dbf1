using System.Collections.Generic;

using Meldanix.Core.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// Provides the information needed to update dependents (such as VFC and Document Properties) of the "Generate Document Packet" action task type.
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        #region Constructor(s)

        public DependencyService(ConfigurationModule module)
            : base(module)
        {

        }
        #endregion

        #region Public/Protected Methods

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Reports the property named by DocHandleProp so that dependents are updated. An empty
            // or missing name gives no result, and a null value is returned as it is.
            string docHandlePropID;

            if (configuration.TryGetValue("DocHandleProp", out docHandlePropID) && docHandlePropID != string.Empty)
                yield return docHandlePropID;
        }
        #endregion
    }
}
