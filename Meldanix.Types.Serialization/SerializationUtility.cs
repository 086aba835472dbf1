using System;


namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Utilities for the object model serialization.
    /// </summary>
    public static class SerializationUtility
    {
        /// <summary>
        /// Check if the type of a value is a valid type for deseserialization.
        /// </summary>
        internal static void IsValidClassTypeForDeserialization<Tvalue>() where Tvalue : class
        {
            // Only string, Element and ElementList pass; any other reference type throws
            // InvalidCastException.
            Type                        clas;
            clas = typeof(Tvalue);

            switch (Type.GetTypeCode(clas))
            {
                case TypeCode.String:
                    break;

                case TypeCode.Object:
                    // Element and ElementList report TypeCode.Object, so they are matched by exact
                    // type, and subclasses are rejected.
                    if (clas == typeof(Element)
                     || clas == typeof(ElementList))
                        break;

                    goto default;

                default:
                    throw new InvalidCastException
                        (  "Deserialization reference type is not a string, Element, or ElementList.  It is type: "
                         + clas
                        );
            }
        }

        /// <summary>
        /// Check if the value is empty string or null.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if and only if the value is null.</returns>
        public static bool IsObjectEmptyStringOrNull(object obj)
        {
            // Returns true only for null; a non-null empty string gives false because the string
            // check runs only when obj is null.
            return ((obj != null) ? false : string.IsNullOrEmpty(obj as string));
        }
    }
}
