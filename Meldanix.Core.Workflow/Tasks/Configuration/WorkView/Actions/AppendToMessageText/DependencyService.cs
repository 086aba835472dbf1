/*
 * Reports what an append-to-message-text configuration refers to. GetDependenciesAsync collects
 * the WorkView application ID and class ID read by the base helpers. GetPropertyNames lists
 * property names taken from three configuration keys. Both methods read the configuration and
 * change nothing.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync( IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation )
        {
            var dependencyIDs = new List<ItemID>();

            // A null application ID is skipped, so the list may hold zero, one or two IDs.
            var id = getApplicationID( configuration );

            if( id != null )
            {
                dependencyIDs.Add( id );
            }

            // The variable is reused for the class ID, and the same null check applies.
            id = getClassID( configuration );

            if( id != null )
            {
                dependencyIDs.Add( id );
            }

            var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig( configuration );
            if( xmlConfig != null )
            {
                xmlConfig.GetProperty("Template" );
            }

            // Runs synchronously. The list is cast so it can be returned as a completed task of
            // the interface type.
            return Task.FromResult( ( IEnumerable<ItemID> )dependencyIDs );
        }

        /// <summary>
        /// This is an iterator, so keys are read only as the caller enumerates. Names come out in
        /// the fixed order PropertyValue, PrevPropertyValue, SaveDifferenceToPropertyName. A key is
        /// skipped when it is missing or null, empty or whitespace, so zero to three names result,
        /// and duplicates are kept.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            string outValue;

            if( configuration.TryGetValue("PropertyValue", out outValue ) && !string.IsNullOrWhiteSpace( outValue ) )
                yield return outValue;

            if( configuration.TryGetValue("PrevPropertyValue", out outValue ) && !string.IsNullOrWhiteSpace( outValue ) )
                yield return outValue;

            if( configuration.TryGetValue("SaveDifferenceToPropertyName", out outValue ) && !string.IsNullOrWhiteSpace( outValue ) )
                yield return outValue;
        }
    }
}
