using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Marks a class whose objects are cached together with the core configuration items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CachedWithCoreConfigurationItemsAttribute : Attribute
    {
    }
}
