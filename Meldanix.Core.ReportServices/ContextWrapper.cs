/*
 * Wraps a logging message, exposing its key/value fields as typed setters and tracking a context
 * ID and a parent wrapper so nested log entries can be linked. The ID is read from the message at
 * construction and replaced by InitializeContext, which also stamps the parent's ID and the log
 * level.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.ReportServices
{
	public class ContextWrapper
	{
		private readonly IMessage _baseMessage;
		private ContextWrapper _parentMessage;
		private Guid? _contextId;
		
		public override string ToString()
		{
			string obj = base.ToString() + "\n";
			foreach (KeyValuePair<string, object> item in _baseMessage)
			{
				obj = obj + item.Key + ": " + item.Value?.ToString() + "\n";
			}
			return obj;
		}

		public ContextWrapper(IMessage message)
		{
			_baseMessage = message;
			// A ContextId value that is not a valid Guid string makes the Guid constructor throw.
			var contextId = this.BaseMessage["ContextId"]?.ToString();
			if (contextId != null)
			{
				_contextId = new Guid(contextId);
			}
		}

		public void InitializeContext(Guid id, ContextWrapper parent, LogLevel level = LogLevel.Information)
		{
			_contextId = id;
			BaseMessage["contextId"] = id.ToString();

			// The level and parent link are only set when a parent exists, so root contexts keep
			// the message's existing level.
			if (parent != null)
			{
				BaseMessage["contextParent"] = parent.ID.GetValueOrDefault().ToString();

				BaseMessage.LogLevel = level;
				_parentMessage = parent;
			}
		}

		public IMessage BaseMessage
		{
			get
			{
				return _baseMessage;
			}
		}

		public ContextWrapper ParentMessage
		{
			get
			{
				return _parentMessage;
			}
		}

		public long Sequence
		{
			set
			{
				BaseMessage["Sequence"] = value;
			}
		}

		public long LocalSequence
		{
			set
			{
				BaseMessage["LocalSequence"] = value;
			}
		}

		public TimeSpan TimeSpan
		{
			set
			{
				BaseMessage["TimeSpan"] = value;
			}
		}

		public long ProcessID
		{
			set
			{
				BaseMessage["ProcessId"] = value;
			}
		}

		/// <summary>
		/// Returns the stored value's string form, or null when the key holds null.
		/// </summary>
		public string this[string key]
		{
			get
			{
				return this.BaseMessage[key]?.ToString();
			}
			set
			{
				this.BaseMessage[key] = value;
			}
		}

		public Guid? ID
		{
			get
			{
				return _contextId;
			}
		}

		public Guid? ParentID
		{
			get
			{
				Guid? guid = null;
				string text = BaseMessage["ContextParent"]?.ToString();
				if (text != null)
				{
					guid = new Guid(text);
				}
				return guid;
			}
		}
	}
}
