using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Marks an item type whose items are refreshed only when they are new.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OnlyRefreshForNewItemsAttribute : Attribute
    {
    }
}
