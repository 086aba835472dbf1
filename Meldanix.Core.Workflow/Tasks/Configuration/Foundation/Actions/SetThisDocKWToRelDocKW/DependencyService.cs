/*
 * Lists the property names this action depends on. It yields the KwtPropertyName value if the key
 * exists and the value is not blank, and an empty sequence otherwise.
 */
using System.Collections.Generic;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetThisDocKWToRelDocKW
{
    class DependencyService : DependencyServiceBase
    {
        #region public
        public DependencyService( ConfigurationModule module ) : base( module )
        {
        }
        #endregion

        #region protected
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            string propertyName;
            // The IsKwtFromProp mode is not consulted, so a stored name is reported whichever mode
            // is active. Example: an empty or whitespace value yields no names.
            if( configuration.TryGetValue( "KwtPropertyName", out propertyName )
                && !string.IsNullOrWhiteSpace( propertyName ) )
            {
                yield return propertyName;
            }
        }
        #endregion
    }
}
