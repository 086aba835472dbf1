using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Marks a property of a data object container with the kind of table field it exposes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DataObjectFieldAttribute : Attribute
    {
        /// <summary>
        /// The kinds of field a property can expose.
        /// </summary>
        public enum FieldType
        {
            /// <summary>
            /// The table's primary key.
            /// </summary>
            PrimaryKey
        }

        /// <summary>
        /// Marks a property as exposing a field of the given kind.
        /// </summary>
        public DataObjectFieldAttribute(FieldType type)
        {
            Type = type;
        }

        /// <summary>
        /// The kind of field the property exposes.
        /// </summary>
        public FieldType Type { get; }
    }
}
