using System;
using System.Reflection;

namespace Meldanix.Core.Registration
{
    /// <summary>
    /// Finds implementing types by reflection and registers them.
    /// </summary>
    public interface ITypeIdentifier
    {
        /// <summary>
        /// Registers all class that implement an interface these doubles include many objects from OnBase core.
        /// </summary>
        /// <param name="assembly">The assembly we need to inspect</param>
        bool ScanAssembly(Assembly assembly);

        /// <summary>
        /// Registers all class that implement an interface these doubles include many objects from OnBase core.
        /// </summary>
        /// <param name="type">The interface</param>
        bool ScanType(Type type);
    }
}
