using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.SignatureIsValidOnDocument
{
    /// <summary>
    /// Configuration for SignatureIsValidOnDocument.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <b>Configuration</b> class.
        /// </summary>
        public Configuration()
        {
        }
        #endregion
    }
}
