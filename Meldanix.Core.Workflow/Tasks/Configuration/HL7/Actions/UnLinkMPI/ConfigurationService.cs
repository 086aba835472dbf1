/*
 * Picks the default MPI value source for a new Unlink MPI task from the content types of its
 * context.
 */
using System.Linq;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    internal class ConfigurationService : ConfigurationServiceBase< Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI.Configuration >
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Sets the default values for the task configuration.
        /// </summary>
        /// <param name="args">Task processing service args containing a view to the configuration.</param>
        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // The document check runs second, so a context holding both WorkView objects and
            // documents ends up with KeywordTypeIDValue. With neither content type, MPIValueSource
            // stays unset.
            if ( args.Context.ContentTypes.Contains( WorkItemType.WorkViewObject ) )
            {
                args.Configuration.Set( "MPIValueSource", (long)MasterPatientIndexValueSource.WorkViewAttribute );
            }

            if ( args.Context.ContentTypes.Contains( WorkItemType.Document ) )
            {
                args.Configuration.Set( "MPIValueSource", (long)MasterPatientIndexValueSource.KeywordTypeIDValue );
            }
        }
    }
}
