using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Marks a member as meant for the product's own callers only, not as public API.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class InternalApiAttribute : Attribute
    {
    }
}
