using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Scripting;
using Meldanix.Common.Core.Scripting.Ssjs;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateDocumentStep2;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UpdateDocumentKeywords;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.NamedFilters;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.FormData;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.IDValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.TextValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.References;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateFeature;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Logging;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.References;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    /// <summary>
    /// Configuration service for the retrieve action. It adds no behaviour beyond the base class.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            :base(module, taskTypeService) { }
        #endregion

        /// <summary>
        /// Intentionally empty, so a new action starts with no keys and validation flags both the
        /// keyword type and the document type.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
        }


    }
}
