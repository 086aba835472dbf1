using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Array helpers of the core: typed copies of value arrays and growing buffers.
    /// </summary>
    public static class ArrayUtility
    {
        /// <summary>
        /// A copy of the values as an array of the element type, each value converted to it.
        /// </summary>
        public static Array ConvertToTypedArray(object[] values, Type elementType)
        {
            Array typed = Array.CreateInstance(elementType, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                typed.SetValue(value == null || value is DBNull ? null : Convert.ChangeType(value, elementType, System.Globalization.CultureInfo.InvariantCulture), i);
            }
            return typed;
        }

        /// <summary>
        /// A buffer twice as long, holding the old buffer's contents at its start.
        /// </summary>
        public static T[] ResizeBuffer<T>(T[] buffer)
        {
            T[] resized = new T[Math.Max(1, buffer.Length * 2)];
            Array.Copy(buffer, resized, buffer.Length);
            return resized;
        }
    }
}
