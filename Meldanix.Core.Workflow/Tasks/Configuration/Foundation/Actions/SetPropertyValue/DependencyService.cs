/*
 * Reports the property names a set-property-value task depends on, which is just its configured
 * PropertyName.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue {
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module ) : base( module ) {
        }
        /// <summary>
        /// This is an iterator, so the null check and the configuration read run on first
        /// enumeration, not when the method is called. A null, empty or whitespace name yields an
        /// empty sequence.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            // Just return the property name setting
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            SetPropertyValueTaskConfiguration config = new SetPropertyValueTaskConfiguration( configuration );

            string prop = config.PropertyName;
            if( !string.IsNullOrWhiteSpace( prop ) ) {
                yield return prop;
            }
        }

    }
}
