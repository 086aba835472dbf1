using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    /// <summary>
    /// Class for processing the XML configuration of the workflow action.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructors           

        /// <summary>
        /// All settings go through the generic property bag, so there are no typed fields here.
        /// </summary>
        public Configuration()
        {
        }

        #endregion
    }
}
