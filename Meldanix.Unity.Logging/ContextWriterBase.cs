/*
 * Writes paired start and end context messages to the log for its message type, and links each
 * message to its enclosing parent through a per-thread stack. WriteStart stamps the process ID,
 * pushes the message with the current top of the stack as its parent, then writes it. WriteEnd
 * stamps the process ID, pops entries until one is null or carries this writer's _id, links the
 * message to whatever remains on top, then writes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging
{
    internal abstract class ContextWriterBase
    {
        protected static readonly long ProcessId = Process.GetCurrentProcess().Id;

        protected ILog Log;

        protected readonly Guid _id = Guid.NewGuid();

        /// <summary>
        /// Each thread gets its own stack, which starts as null on every new thread, so Push and
        /// WriteEnd create it lazily; all writers on one thread share it.
        /// </summary>
        [ThreadStatic] private static Stack<ContextWrapper> _context;

        protected ContextWriterBase(MessageType messageType)
        {
            Log = LogFactory.GetLog(messageType);
        }

        protected void Push(ContextWrapper message)
        {
            if (_context == null)
            {
                _context = new Stack<ContextWrapper>();
            }

            ContextWrapper parent = null;
            if (_context.Count > 0)
            {
                parent = _context.Peek();
            }

            _context.Push(message);

            message.InitializeContext(_id, parent);
        }

        protected void WriteEnd(ContextWrapper message)
        {
            message.ProcessID = ProcessId;

            if (_context == null)
            {
                _context = new Stack<ContextWrapper>();
            }
            while (_context.Count > 0)
            {
                var context = _context.Pop();
                if (context == null || _id == context.ID)
                {
                    break;
                }
            }

            var parent = _context.Count > 0 ? _context.Peek() : null;

            message.InitializeContext(_id, parent);

            Log.Write(message.BaseMessage);
        }

        protected void WriteStart(ContextWrapper message)
        {
            message.ProcessID = ProcessId;

            Push(message);
            Log.Write(message.BaseMessage);
        }
    }
}
