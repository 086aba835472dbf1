using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    /// <summary>
    /// Configuration service for the upload action; it seeds the four optional-property switches so
    /// a new action starts with every optional agreement field turned off.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            :base(module, taskTypeService)
            {
        }
        #endregion

        /// <summary>
        /// All four switches default to false, so validation raises no missing-property issue until
        /// a user turns one on. Keep these keys identical to the ones ValidationService reads.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            //Defining Default Parameters for showing related docs in the action as False
            args.Configuration.Set("IncludeRelatedDocs", false);
            //Defining Default Parameters for Getting Agreemnet Name in the action as False
            args.Configuration.Set("IsGetAgreementName", false);
            //Defining Default Parameters for Agreemnet Message in the action as False
            args.Configuration.Set("IsGetAgreementMessage", false);
            //Defining Default Parameters for Getting Auto Pop Recipients in the action as False
            args.Configuration.Set("IsGetAutoPopRecips", false);
        }
        /// <summary>
        /// Lets the action's configuration store property bag values.
        /// </summary>
        public override bool SupportsPropertyBags => true;

    }
}
