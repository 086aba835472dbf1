using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.None;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules
{
   /// <summary>
   /// Task Configuration Service for None.
   /// </summary>
   internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
   {
      /// <summary>
      /// Constructs the <see cref="ConfigurationService"/>
      /// </summary>
      /// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="ConfigurationService" />.</param>
      /// <param name="taskTypeService">The <see cref="ITaskTypeService"/> that has this <see cref="ConfigurationService" />.</param>
      public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
         : base(module, taskTypeService)
      {
      }

      /// <inheritdoc/>
      public override IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
      {
         // No pages are returned, because the None rule has nothing to configure.
         return Enumerable.Empty<ITaskTypeConfigurationPage>();
      }
   }
}
