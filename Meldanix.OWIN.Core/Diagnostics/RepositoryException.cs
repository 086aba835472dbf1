/*
 * Abstract base for the data-layer errors that HttpExceptionHandler maps to 404, 400 or 403.
 */
using System;

namespace Meldanix.OWIN.Core.Diagnostics
{
    public abstract class RepositoryException : Exception
    {
        public RepositoryException()
        {
        }

        public RepositoryException( string message )
            : base(message)            
        {
        }
    }
}
