/*
 * Seeds a new check-value configuration with default values. The field to check starts empty. The
 * source starts as a constant, with an empty constant value, an empty default property name,
 * UseRealName off and operator None. It also declares that property bags are supported.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue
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
            // An empty FieldToCheck fails the validation service's blank check, so a new rule
            // stays invalid until a field is chosen.
            args.Configuration.Set( "FieldToCheck", string.Empty );
            // The source type is stored as a long. The report and validation code read it back as
            // a long and cast it to the enum.
            args.Configuration.Set( "SourceType", (long)Meldanix.Core.Workflow.Common.Enumerations.EntityValueSourceType.Const );
            args.Configuration.Set( "ConstantValue", string.Empty );
            args.Configuration.Set( DEFAULT_PROPERTY_NAME_KEY, string.Empty );
            args.Configuration.Set( "UseRealName", false );
            args.Configuration.Set( "Operator", (long)Meldanix.Entity.Common.QueryOperator.None );
        }
    }
}
