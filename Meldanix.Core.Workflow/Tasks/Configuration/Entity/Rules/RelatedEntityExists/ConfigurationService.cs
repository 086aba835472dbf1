/*
 * Seeds a new related-entity-exists configuration with default values. No related entity type is
 * chosen, and filtering is off with an empty filter field. The source starts as a constant, with
 * an empty constant and property name. Subtasks run against the results by default, and count
 * saving is off with an empty count property. It also declares support for property bags.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal class ConfigurationService<Tconfig> : EntityConfigurationServiceBase<Tconfig>
        where Tconfig : Configuration
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration( Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args )
        {
            // The validation service checks RelatedEntityTypeId as a required field.
            args.Configuration.Set( "RelatedEntityTypeId", ItemID.None );
            // IsFilteringResults and ShouldSaveCount must be stored as bools. The validation
            // service reads them with a direct cast from the indexer.
            args.Configuration.Set( "IsFilteringResults", false );
            args.Configuration.Set( "FilterField", string.Empty );
            args.Configuration.Set( "SourceType", (long)Meldanix.Core.Workflow.Common.Enumerations.EntityValueSourceType.Const );
            args.Configuration.Set( "ConstantValue", string.Empty );
            args.Configuration.Set( DEFAULT_PROPERTY_NAME_KEY, string.Empty );
            // Subtasks run against the results by default. On task launch, the context service
            // then narrows the context to the related entity type.
            args.Configuration.Set( "ShouldExecuteAgainstResults", true );
            args.Configuration.Set( "ShouldSaveCount", false );
            args.Configuration.Set( "CountProperty", string.Empty );
        }
    }
}
