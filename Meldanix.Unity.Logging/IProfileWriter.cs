/*
 * Contract that writes profiling messages singly or as a sequence.
 */
using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging
{
	internal interface IProfileWriter
	{
		void Write(IEnumerable<IMessage> messages);
		void Write(IMessage message);
	}
}
