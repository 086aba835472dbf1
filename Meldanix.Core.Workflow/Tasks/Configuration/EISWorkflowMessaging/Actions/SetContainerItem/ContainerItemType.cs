/*
 * Container item choices stored as long; ItemByName is an alias equal to ItembyName, value 4.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	public enum ContainerItemType : long
	{
		Default,
		FirstItem,
		LastItem,
		POPItem,
		ItembyName,
		ActiveContainerItem,
		First,
		Last,
		NamedItem,
		PoP,
		ItemByName = ItembyName,
	}
}
