/*
 * Empty task configuration type that takes all of its behavior from GenericTaskConfigurationBase
 * and declares no members of its own.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
