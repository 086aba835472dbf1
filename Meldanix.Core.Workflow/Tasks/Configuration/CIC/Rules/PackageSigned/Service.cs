using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Rules.PackageSigned
{
    /// <summary>
    /// The configuration service is the task type service component for the task.
    /// </summary>
    /// <seealso cref="Attributes.TaskTypeBrandingMetadataAttribute" />
    /// <seealso cref="Service" />
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Unlike Collaboration, this type ID is a fixed GUID string, so existing tasks are matched
        /// on it and it must not change.
        /// </summary>
        public const string RuleTypeID = "91580E5A-24A3-4C06-AAB9-EFFC9DA55CCB";
        /// <summary>
        /// Read once when the type is first used, so the name follows the language active at that
        /// time.
        /// </summary>
        public static string RuleName = Meldanix.Localization.Strings.GetString("STR_PACKAGESIGNED");

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        public override long HelpTopicID => (long)HelpTopicIDs.CIC_PackageSigned;

        /// <summary>
        /// Gets a value indicating whether this is obsolete.
        /// </summary>
        public override bool IsObsolete => true;

        /// <summary>
        /// Create a new PackageSigned rule task type <see cref="IConfigurationService" />.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }
        /// <summary>
        /// Create a new PackageSigned rule task type <see cref="ILicenseService" />.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
