/*
 * Supplies the default configuration for the create-documents-from-attachment task, typed on the
 * Configuration class from the CreateDocumentsFromAttachments namespace, and reports that the task
 * stores settings in property bags.
 */
using System;
using System.Xml.XPath;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    internal class ConfigurationService : ConfigurationServiceBase<CreateDocumentsFromAttachments.Configuration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) :
            base(module, taskTypeService)
        { }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Only a null or empty XML string is seeded. Any existing XML is kept as it is, even
            // if it lacks a Settings element, so saved settings are never replaced.
            if (String.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = "<Config version=\"1\"><Settings/></Config>";
            }
        }
    }
}
