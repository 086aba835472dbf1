using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contains a list of MessageProjects (containers / settings)
	/// </summary>
	public class MessageProjectList : DataObjectList<MessageProject>
	{ }
}
