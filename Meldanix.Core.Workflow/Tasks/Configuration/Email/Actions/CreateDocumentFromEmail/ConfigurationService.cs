/*
 * Sets the defaults for a new create-document-from-email action: every flag is false except
 * InheritAllKeywords, and no file format or document type is stored. The keys come from nameof on
 * Configuration's properties, so those property names must match the string keys that the report
 * and validation services read.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail {

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set( nameof( Configuration.SaveAsNewDocument ), false );
            args.Configuration.Set( nameof( Configuration.InheritNotes ), false );
            args.Configuration.Set( nameof( Configuration.InheritKeywords ), false );
            // A value of true here means that switching on InheritKeywords alone passes
            // validation, because validation checks SelectedKeywordTypes only when this flag is
            // false.
            args.Configuration.Set( nameof( Configuration.InheritAllKeywords ), true );
            args.Configuration.Set( nameof( Configuration.FillDocumentHandle ), false );
        }
    }
}
