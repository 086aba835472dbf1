/*
 * Writes paired start and end log messages that share one context ID per writer instance, and
 * keeps a per-thread stack of open contexts so each message records its parent. WriteStart pushes
 * the message and logs it. WriteEnd pops entries until it reaches this writer's ID, reporting each
 * skipped entry as a mismatch, then logs the end message linked to the context still open below.
 * Start and end calls must therefore be balanced per thread.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Meldanix.Core.ReportServices
{
	public abstract class ContextWriterBase
	{
		protected string _logProfile;
		/// <summary>
		/// One ID per writer, carried by both its start and end messages and matched against in
		/// WriteEnd.
		/// </summary>
		private readonly Guid _id = Guid.NewGuid();
		protected LogLevel _level = LogLevel.Information;

		protected ContextWriterBase(string messageType, LogLevel level = LogLevel.Information)
		{
			_logProfile = messageType;
			_level = level;
		}

		/// <summary>
		/// ThreadStatic: the initializer only runs for the first thread that touches the type, so
		/// the methods null-check the stack and create it when needed.
		/// </summary>
		[ThreadStatic]
		private static Stack<ContextWrapper> _context = new Stack<ContextWrapper>();

		protected void Push(ContextWrapper message, LogLevel level = LogLevel.None)
		{
			if (_context == null)
			{
				_context = new Stack<ContextWrapper>();
			}

			ContextWrapper parentContext = null;
			if (_context.Count > 0)
			{
				parentContext = _context.Peek();
			}

			_context.Push(message);

			// Initialized after pushing, with the previous top as the parent; the level falls back
			// to the writer's level when None is passed.
			message.InitializeContext(_id, parentContext, LevelUtility.LevelCheck(level, this._level));
		}

		protected void WriteStart(ContextWrapper message, LogLevel level = LogLevel.None)
		{
			message.ProcessID = _processId;
			Push(message, LevelUtility.LevelCheck(level, this._level));
			Logger.ILogger.LogMessage(message.BaseMessage);
		}

		protected void WriteEnd(ContextWrapper message, LogLevel level = LogLevel.None)
		{
			message.ProcessID = _processId;

			if (_context == null)
            {
				_context = new Stack<ContextWrapper>();
            }
			
			while (_context.Count > 0)
			{
				//Keep popping things off the context stack until we find the entry for the current context
				//Start with the parent context and look up the chain until we find the matching ID	
				ContextWrapper curContext = _context.Pop();
				// Popping stops at the first entry carrying this writer's ID, which is itself
				// removed, or at a null entry. If nothing matches, the stack ends up empty.
				if (curContext == null || _id == curContext.ID)//Pop() stops if we find our ID
					break;

				//The context mismatch generally means there is a call to Push/StartTimingMessage that 
				//does not have a matching call to Pop()/StopTimingMessage();
				EmitContextMismatchMessage(message, curContext);
			}

			// The end message's parent is whatever remains open below. For example, if A starts
			// and then B starts, B's end pops B and links to A.
			ContextWrapper parentContext = _context.Count > 0 ? _context.Peek() : null;

			message.InitializeContext(_id, parentContext, LevelUtility.LevelCheck(level, this._level));
			Logger.ILogger.LogMessage(message.BaseMessage);
		}

		private void EmitContextMismatchMessage(ContextWrapper currentContext, ContextWrapper parentContext)
		{
			try
			{
				string curMessageType = "";
				string curMessageContent = "";
				var curLogMessage = currentContext.BaseMessage;
				if (curLogMessage != null)
				{
					curMessageType = curLogMessage.Profile;
					curMessageContent = MessageToString(curLogMessage);
				}

				string parentMessageType = "";
				string parentMessageContent = "";
				// Reports the popped context's own parent, not the popped context itself.
				var parentLogMessage = parentContext?.ParentMessage?.BaseMessage;
				if (parentLogMessage != null)
				{
					parentMessageType = parentLogMessage.Profile;
					parentMessageContent = MessageToString(parentLogMessage);
				}

				var message = "Diagnostics Context Mismatch: (see Detail View)" + Environment.NewLine +
				" - Trying to write message of type '" + curMessageType + "' with content: " + curMessageContent + Environment.NewLine +
				" - Parent of context with type '" + parentMessageType + "' with content: " + parentMessageContent + Environment.NewLine +
				" - Expecting context ID: '" + this._id.ToString() + "' but found a context ID: '" + (parentContext?.ID).ToString() + "'" + Environment.NewLine +
				" - Expecting message of type  '" + _logProfile + "' but found a message of type '" + curMessageType + "'";

				ErrorViewerWriter.Write(-1, message, LogLevel.Error);
			}
			catch (Exception exception)
			{
				ErrorViewerWriter.Write(exception, null, LogLevel.Error);
			}
		}

		private static string MessageToString(IMessage message)
		{
			// Formats non-blank fields as {key,value} joined by commas, so fields A=1 and B=""
			// give "{A,1}". Aggregate throws when no field remains, and the caller's catch logs
			// that exception.
			return message.Where(kvp => !String.IsNullOrWhiteSpace(kvp.Value?.ToString())).Select(kvp => $"{{{kvp.Key},{kvp.Value}}}").Aggregate((a, b) => $"{a}{(String.IsNullOrWhiteSpace(b) ? "" : $",{b}")}");
		}

		private static readonly long _processId = Process.GetCurrentProcess().Id;
	}
}
