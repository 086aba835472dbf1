using System;

namespace Meldanix.TypeLoader
{
    /// <summary>
    /// Marks a class for the type loader: the category it is registered under, and how it is
    /// handed out (by its interface).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MeldanixTypeLoaderRegisterAttribute : Attribute
    {
        public MeldanixClassCategory Category { get; set; }

        public InstantiationMethod InstantiationMethod { get; set; }
    }
}
