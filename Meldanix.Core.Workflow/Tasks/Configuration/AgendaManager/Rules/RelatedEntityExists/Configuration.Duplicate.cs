/*
 * An empty subclass that gives the agenda manager rule its own configuration type, with every
 * member inherited from the entity version.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.RelatedEntityExists
{
    public class Configuration : Entity.Rules.RelatedEntityExists.Configuration
    {
    }
}
