using System;

namespace Meldanix.Common
{
    /// <summary>
    /// Marks a member that the adaptive server leaves out of what it exposes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Class, Inherited = false)]
    public sealed class AdaptiveServerExcludeAttribute : Attribute
    {
    }
}
