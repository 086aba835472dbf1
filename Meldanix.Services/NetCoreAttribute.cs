using System;

namespace Meldanix.Services
{
    /// <summary>
    /// Memberless marker attribute, allowed once per class and only on classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class NetCoreAttribute : Attribute
    {
    }
}
