/*
 * Sets the default MRN value source for the UnLinkMRN action from the content types of the queue
 * being configured.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Linq;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Both checks run in order, so when the context holds both Folder and Document types, the
        /// Document check overwrites the value and DocumentKeyword wins. With neither type present,
        /// MRNValueSource is left unset.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            if (args.Context.ContentTypes.Contains(WorkItemType.Folder))
            {
                // The enum is stored as a long, which matches the long that the report and
                // validation services read back.
                args.Configuration.Set("MRNValueSource", (long)Meldanix.Common.Core.Workflow.Tasks.MedicalRecordNumberValueSource.WorkViewTyped);
            }

            if (args.Context.ContentTypes.Contains(WorkItemType.Document))
            {
                // Set retrieval method to DocumentKeyword for the Document queue
                args.Configuration.Set("MRNValueSource", (long)Meldanix.Common.Core.Workflow.Tasks.MedicalRecordNumberValueSource.DocumentKeyword);
            }
        }
    }
}
