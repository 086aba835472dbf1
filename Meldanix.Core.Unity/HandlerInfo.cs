using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Contains the Fully Qualified Class Name and its Assembly id.
    /// </summary>
    internal class HandlerInfo
    {
        /// <summary>
        /// OperationID records which operation the cached entry was built for.
        /// </summary>
        internal long HandlerID;
        internal long AssemblyID;
        internal string ClassName;
        internal long OperationID;
        internal long DefaultDiagnosticLevel;
        /// <summary>
        /// Starts with room for a few names, though the cache code only ever adds one.
        /// </summary>
        internal List<string> Interfaces = new List<string>(4);
    }
}
