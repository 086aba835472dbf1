using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// MessageTypeLIst - contains a list of MessageTypes - used for the MessageProject CO type.
	/// </summary>
	public class MessageTypeList : DataObjectList<MessageType>
	{ }
}
