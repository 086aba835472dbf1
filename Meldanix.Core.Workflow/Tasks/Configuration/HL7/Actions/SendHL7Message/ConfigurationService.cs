/*
 * Supplies the Send HL7 Message task's configuration service. It declares property bag support
 * and, for a new task, selects document handle mode, so Configuration.WriteOverride leaves the
 * keyword flag clear and writes no keyword tokens.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
    internal class ConfigurationService : ConfigurationServiceBase< Configuration >
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <inheritdoc />
        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set( "IsAppendDocumentHandle", true );
        }
    }
}
