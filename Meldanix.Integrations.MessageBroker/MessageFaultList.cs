using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contains a list of Message Faults that are associated with a message or a list of message instances. (based on how the query is performed)
	/// </summary>
	public class MessageFaultList : DataObjectList<MessageFault>
	{

	}
}
