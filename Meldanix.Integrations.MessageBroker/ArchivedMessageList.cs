using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Contained a list of Archived Message Instances.
	/// </summary>
	public class ArchivedMessageList : DataObjectList<ArchivedMessage>
	{ }

}
