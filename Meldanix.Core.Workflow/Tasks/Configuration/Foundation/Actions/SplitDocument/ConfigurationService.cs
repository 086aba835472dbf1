/*
 * Configuration service for the SplitDocument action. Its only behaviour is seeding a new
 * configuration with a default flag mask, which the report and validation services later read.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SplitDocument;
using Meldanix.Common.Core;
using Meldanix.Common;
using Meldanix.Core.Workflow.Common.Flags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SplitDocument
{
    class ConfigurationService : ConfigurationServiceBase< TaskConfiguration >
    {
        #region public

        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService )
        {
        }
        #endregion

        #region protected
        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // The literal is stored unchanged under FlagsProperty, the key the report and
            // validation services read. Changing it changes which branches a new task starts in.
            long flags = 0x101;
            args.Configuration.Set( "FlagsProperty", flags );
        }
        #endregion
    }
}
