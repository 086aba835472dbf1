/*
 * Lists the repository items an Unlink MPI task's configuration refers to: the WorkView
 * application and class, plus one Attribute ID for each data address component in the Attribute
 * and AssigningAuthorityAttributeID settings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow.Tasks;
using ID = Meldanix.Common.Core.Configuration.ItemID;
using RepoType = Meldanix.Common.Core.Repository.RepositoryItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IEnumerable<ID>> GetDependenciesAsync( IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation )
        {
            var dependencies = new List<ID>();

            // Null IDs from the inherited getters are skipped, so a configuration without an
            // application or class adds nothing for them.
            ID workViewId = getApplicationID( configuration );
            if ( workViewId != null )
            {
                dependencies.Add( workViewId );
            }

            workViewId = getClassID( configuration );
            if ( workViewId != null )
            {
                dependencies.Add( workViewId );
            }

            // Both attribute settings are scanned whatever the MPI value source, so the assigning
            // authority attribute is listed even when validation would not require it.
            foreach ( long componentID in getDataAddressComponentsFromProperty( configuration, "Attribute" ) )
            {
                dependencies.Add( new ID( RepoType.Attribute, componentID ) );
            }

            foreach ( long componentID in getDataAddressComponentsFromProperty( configuration, "AssigningAuthorityAttributeID" ) )
            {
                dependencies.Add( new ID( RepoType.Attribute, componentID ) );
            }

            // The work is synchronous, so the list is returned as an already completed task.
            return Task.FromResult< IEnumerable< ID > >( dependencies );
        }
    }
}
