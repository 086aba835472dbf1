using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// Represents results that implement the Dispose Pattern
    /// </summary>
    /// <typeparam name="T">Result type to be returned before the close of the resources it's wrapping</typeparam>
    public interface IDisposableResults<T> : IDisposable where T:DataObject
    {
        /// <summary>
        /// If the result set has any data
        /// </summary>
        bool HasAnyResults { get; }

        /// <summary>
        /// Gets the first element of the result set
        /// </summary>
        T First { get; }
        
        /// <summary>
        /// All of the results in the result set
        /// </summary>
        IEnumerable<T> Results { get; }
    }
}
