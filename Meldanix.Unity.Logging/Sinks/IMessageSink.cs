/*
 * Contract for a destination that accepts one log message or several.
 */
using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging.Sinks
{
	internal interface IMessageSink
	{
		void Write(IEnumerable<IMessage> messages);
		void Write(IMessage message);
	}
}
