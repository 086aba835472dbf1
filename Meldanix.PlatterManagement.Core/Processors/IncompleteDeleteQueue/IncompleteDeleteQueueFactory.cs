/*
 * Creates incomplete delete processors bound to the context given at construction, and every call
 * returns a new instance. The platter processor reaches this factory again through the context to
 * build per-thread file processors.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    /// <summary>Factory for incomplete delete queue classes</summary>
    [ExcludeFromCodeCoverage]
    internal class IncompleteDeleteQueueFactory : IIncompleteDeleteQueueFactory
    {
        private IPMSessionContext _context;

        /// <summary>Constructor</summary>
        /// <param name="context">Context to use.</param>
        internal IncompleteDeleteQueueFactory(IPMSessionContext context)
        {
            _context = context;
        }

        /// <inheritdoc />
        public IIncompleteDeleteFileProcessor GetFileProcessor(IMountedPlatterAccess platterAccess)
        {
            // The mounted platter access comes from the platter processor, which builds one per
            // platter and shares it among the file processors it pools.
            return new IncompleteDeleteFileProcessor(_context, platterAccess);
        }

        /// <inheritdoc />
        public IIncompleteDeletePlatterProcessor GetPlatterProcessor()
        {
            return new IncompleteDeletePlatterProcessor(_context);
        }
    }
}
