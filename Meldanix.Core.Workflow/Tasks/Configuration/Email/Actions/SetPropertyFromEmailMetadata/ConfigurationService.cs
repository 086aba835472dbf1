/*
 * Configuration service for the set-property-from-email-metadata action. It is typed to that
 * action's Configuration class, declares property bag support and seeds default XML.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        /// <summary>
        /// Property bags are reported as supported for every configuration of this action.
        /// </summary>
        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Existing XML is never overwritten; only an empty configuration is seeded.
        /// </summary>
        public override void SetDefaultConfiguration(global::Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            if (string.IsNullOrEmpty(args.Configuration.Xml))
            {
                // Whitespace-only XML counts as not empty, so it is kept rather than replaced by
                // the default.
                args.Configuration.Xml = EmailMetadataConfiguration.DefaultXML;
            }
        }
    }
}
