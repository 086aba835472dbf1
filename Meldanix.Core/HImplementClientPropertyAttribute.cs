using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Names the client interface whose properties the marked class implements for the client object model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class HImplementClientPropertyAttribute : Attribute
    {
        public HImplementClientPropertyAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        /// <summary>The client interface named by the attribute.</summary>
        public Type InterfaceType { get; }
    }
}
