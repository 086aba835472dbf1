using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    internal class DependencyService : DependencyServiceBase
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        /// <param name="module">Current configuration module</param>
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }
        #endregion

        #region DependencyServiceBase Implementation
        /// <summary>
        /// Returns the names of the properties the configuration points at, so the dependency check
        /// can find them. A key that is missing, empty or only whitespace yields nothing.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            //Name of the document in Adobe Sign.
            if (configuration.TryGetValue("AgreementName", out string agreementName) && !string.IsNullOrWhiteSpace(agreementName))
            {
                // This yields the configured property name, not a literal agreement name.
                yield return agreementName;
            }

            //Agreement Message that is shown to people who receive the email
            if (configuration.TryGetValue("AgreementMessage", out string message) && !string.IsNullOrWhiteSpace(message))
            {
                // Each key is checked on its own, so any subset of the three may be yielded.
                yield return message;
            }

            //People which need to be in the agreement.
            if (configuration.TryGetValue("AutoPopRecips", out string autoPopRecips) && !string.IsNullOrWhiteSpace(autoPopRecips))
            {
                // The order is name, message, then recipients. Duplicates are not removed if two
                // keys name the same property.
                yield return autoPopRecips;
            }
        }

        #endregion
    }
}
