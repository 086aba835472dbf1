using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    /// <summary>
    /// Defines a class that provides operations for loading <see cref="IETypeDefinitionBase"/>
    /// classes into the importexport and exportefficient DLLs.
    /// </summary>
    public interface ITypeDefinitionProvider
    {
        /// <summary>
        /// Gets a list of all available type definitions.
        /// </summary>
        /// <returns>The list of known type definitions.</returns>
        IEnumerable<IETypeDefinitionBase> GetAllTypeDefinitions();
    }
}
