/*
 * Registers the custom-page display action as a task type by passing its action type ID, its
 * localized name and the Action kind to the base service, and reports the type as obsolete.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayCustomInterface
{
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.DisplayCustomPage );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_DISPLAY_CUSTOM_INTERFACE" ), TaskType.Action )
        {
        }

        /// <summary>
        /// The type is reported as obsolete, and the class overrides no configuration, validation
        /// or report service of its own.
        /// </summary>
        public override Boolean IsObsolete => true;
    }
}
