/*
 * Declares a task configuration type that adds nothing to GenericTaskConfigurationBase; it only
 * supplies a public parameterless constructor and takes its settings and behaviour from that base.
 */
using System.ComponentModel.DataAnnotations;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
        { }
    }
}
