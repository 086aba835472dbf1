/*
 * Marker attribute with no members, allowed once on any code element.
 */
using System;

namespace Meldanix.Types
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class NotSupportedInJavaAttribute : Attribute
    {
        public NotSupportedInJavaAttribute()
        {
        }
    }
}
