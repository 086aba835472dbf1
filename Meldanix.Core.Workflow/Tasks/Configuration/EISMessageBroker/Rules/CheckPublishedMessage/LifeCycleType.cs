/*
 * Four life-cycle choices backed by long, with Default as zero.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage
{
	public enum LifeCycleType : long
	{
		Default,
		CurrentLifeCycle,
		DifferentLifeCycle,
		NoLifeCycle
	}
}
