using System;
using Meldanix.UserDefinedCustomQuery.Modules;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// Interface encapsulating a way to instantiate the API modules
    /// </summary>
    public interface IModuleFactory
    {
        IUserDefinedCustomQueryModule UserDefinedCustomQueryModule { get; }

        /// <summary>
        /// A delegate rather than a method, so a caller can defer or swap module creation.
        /// </summary>
        Func<IQueryModule> CreateQueryModule { get; }
    }
}
