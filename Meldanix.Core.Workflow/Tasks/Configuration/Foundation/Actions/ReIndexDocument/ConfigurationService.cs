/*
 * Supplies the re-index document action's default configuration by setting both the default
 * document type group and the default document type to ItemID.None. ValidationService in this
 * folder looks up these same two keys.
 */
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReIndexDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReIndexDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            // The cast to IItemID stores the value under the interface type, which matches the
            // IItemID out type that validation reads these keys back with.
            args.Configuration.Set( "DefaultDocumentTypeGroupID", (IItemID)ItemID.None );
            args.Configuration.Set( "DefaultDocumentTypeID", (IItemID)ItemID.None );
        }
    }
}
