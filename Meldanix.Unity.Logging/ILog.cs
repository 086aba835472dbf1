/*
 * Contract for a named, switchable log that writes one message or several.
 */
using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging
{
	internal interface ILog
	{
		bool IsEnabled { get; set; }
		string Name { get; }

		void Write(IMessage message);
		void Write(IEnumerable<IMessage> messages);
	}
}
