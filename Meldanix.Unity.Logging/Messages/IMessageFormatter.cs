/*
 * Contract that renders one message or several into a string and exposes its format.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.Logging.Messages
{
	internal interface IMessageFormatter
	{
		string MessageFormat { get; }

		string Apply(IMessage message);
		string Apply(IEnumerable<IMessage> messages);
	}
}
