using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
   /// <summary>
   /// Task Configuration Service for AddDocumentToGateway.
   /// </summary>
   internal class ConfigurationService : ConfigurationServiceBase<Configuration>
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
      public override bool SupportsPropertyBags
      {
         get { return true; }
      }

      /// <inheritdoc/>
      public override void SetDefaultConfiguration(ConfigurationArgs args)
      {
         // New tasks start with the default rendition, the latest revision and source 0. The
         // source is stored as a long because readers cast it from long.
         args.Configuration.Set("UseDefaultRendition", true);
         args.Configuration.Set("UseLatestRevision", true);
         args.Configuration.Set("GatewaySource", 0L);
      }
   }
}
