using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contains a list of Message Clients.  A client can publish and/ or subscribe to projects, which are lists of message types (project = set of messagetypes)
	/// </summary>
	public class MessageClientList : DataObjectList<MessageClient>
	{ }
}
