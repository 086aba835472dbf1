/*
 * Contract for one log message: its text, sequence numbers, timing, type and culture, plus string
 * key-value pairs that can be enumerated, indexed or read with a fallback default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Unity.Logging.Messages
{
	internal interface IMessage : IEnumerable<KeyValuePair<string, string>>
	{
		string ContextId { get; set; }
		CultureInfo CultureInfo { get; }
		long LocalSequence { get; set; }
		string MessageText { get; set; }
		string MessageTypeString { get; }
		long ProcessID { get; set; }
		long Sequence { get; set; }
		DateTime SourceTime { get; }
		TimeSpan TimeSpan { get; set; }
		MessageType Type { get; }
		string this[string key] { get; set; }

		string GetValue(string key, string defaultValue);
	}
}
