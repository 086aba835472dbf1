using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
   /// <summary>
   /// Task Dependency Service for AddDocumentToGateway.
   /// </summary>
   internal class DependencyService : DependencyServiceBase
   {
      /// <summary>
      /// Constructs the <see cref="DependencyService"/>
      /// </summary>
      /// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="DependencyService" />.</param>
      public DependencyService(ConfigurationModule module) : base(module)
      {
      }

      /// <inheritdoc/>
      public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
      {
         // Only a property name that is not blank is reported as a dependency; otherwise nothing
         // is returned.
         string propertyName;
         if (configuration.TryGetValue("PropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
         {
            yield return propertyName;
         }
      }
   }
}
