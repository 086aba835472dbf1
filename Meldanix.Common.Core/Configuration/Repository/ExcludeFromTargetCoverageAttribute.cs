using System;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// Marks code that the target coverage measurement leaves out. It carries no data and changes
    /// no behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ExcludeFromTargetCoverageAttribute : Attribute
    {
    }
}
