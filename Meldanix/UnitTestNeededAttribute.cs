namespace Meldanix
{
    using System;

    /// <summary>
    /// Attribute that indicates that the attirbuted constructor, method, or property contains code that should be unit tested but is not.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UnitTestNeededAttribute : Attribute
    {
        /// <summary>
        /// UnitTestNeeded attribute for a particular constructor, method, or property.
        /// </summary>
        public UnitTestNeededAttribute()
        {
        }
    }
}
