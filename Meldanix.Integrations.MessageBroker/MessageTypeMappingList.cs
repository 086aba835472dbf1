using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contains a list of message type mapping objects.
	/// </summary>
	public class MessageTypeMappingList : DataObjectList<MessageTypeMapping>
	{

	}
}
