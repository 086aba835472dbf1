/*
 * Sealed exception for failed database operations, offering message and inner-exception
 * constructors; the parameterless constructor can only be called inside this assembly.
 */
using System;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    public sealed class DatabaseOperationException : Exception
    {
        internal DatabaseOperationException()
        {
        }

        public DatabaseOperationException(string message)
          : base(message)
        {
        }

        public DatabaseOperationException(string message, Exception innerException)
          : base(message, innerException)
        {
        }
    }
}
