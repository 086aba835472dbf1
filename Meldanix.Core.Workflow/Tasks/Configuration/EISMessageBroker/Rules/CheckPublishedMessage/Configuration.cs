/*
 * Adds no members; the rule's settings live as keyed values.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

using Meldanix.Workflow.Tasks;

public class Configuration : GenericTaskConfigurationBase
{
}
