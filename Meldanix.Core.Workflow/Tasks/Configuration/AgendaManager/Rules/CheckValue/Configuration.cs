/*
 * An empty subclass that gives the agenda manager rule its own configuration type while keeping
 * every inherited member.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.CheckValue
{
    public class Configuration : Entity.Rules.CheckValue.Configuration
    {        
    }
}
