using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes
{
    /// <summary>
    /// Stores the configuration for a Burn Redaction Notes workflow action.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <summary>
        /// Holds no fields of its own. Settings are read and written through the generic
        /// configuration by string keys.
        /// </summary>
        public Configuration()
        {
        }
    }
}
