namespace Meldanix.Disconnected.Core.Sync
{
    using System;

    /// <summary>
    /// This attribute can be used to define a type with which the related enum pertains.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    internal sealed class TypeDetailAttribute : Attribute
    {
        /// <summary>
        /// Defines the CLR Type to use for this enumeration type.
        /// </summary>
        /// <param name="type">The CLR Type to use for this enumeration type.</param>
        public TypeDetailAttribute(Type type)
        {
            // AllowMultiple lets one enum field carry several of these attributes, each holding a
            // single type.
            this.Type = type;
        }

        /// <summary>
        /// The CLR Type to use for this enumeration.
        /// </summary>
        public readonly Type Type;
    }
}
