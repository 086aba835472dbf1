using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contained a list of Message Instances (message instances are the main container for a message and its status)
	/// </summary>
	public class MessageInstanceList : DataObjectList<MessageInstance> { }
}
