using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Names the client interface whose extensions are added to the class descriptor of the marked class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class HOKAddExtensionsToClassDescriptorAttribute : Attribute
    {
        public HOKAddExtensionsToClassDescriptorAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        /// <summary>The client interface named by the attribute.</summary>
        public Type InterfaceType { get; }
    }
}
