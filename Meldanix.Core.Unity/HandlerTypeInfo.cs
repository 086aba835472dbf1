using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Contains the handler's class type, its interface types and dependencies.
    /// </summary>
    internal class HandlerTypeInfo
    {
        internal Type ClassType;
        internal List<Type> InterfaceTypes;
        internal List<long> Dependencies;
        /// <summary>
        /// Starts true for each new instance; clearing it is left to the code that uses this type.
        /// </summary>
        internal bool FirstExecution = true;
    }
}
