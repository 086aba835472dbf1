using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Splits a property value into rows: one element location per array element (0 for a single
    /// value), and a string longer than the row limit in pieces numbered 0 to the max sequence
    /// number, each row carrying its own piece length.
    /// </summary>
    public static class PropertyValueSplitHelper
    {
        public static IEnumerable<T> CreateRowObjects<T>(object value, int maxLength,
            Func<long, long, long, TypeCode, object, long, T> createRow)
        {
            var rows = new List<T>();
            IList elements = (value is IList && !(value is string)) ? (IList)value : new[] { value };
            for (int arrayIndex = 0; arrayIndex < elements.Count; ++arrayIndex)
            {
                object element = elements[arrayIndex];
                TypeCode typeCode = element == null ? TypeCode.Empty : Type.GetTypeCode(element.GetType());
                string text = element as string ?? Convert.ToString(element, CultureInfo.InvariantCulture) ?? String.Empty;
                if (!(element is string) || text.Length <= maxLength)
                {
                    rows.Add(createRow(arrayIndex, 0, 0, typeCode, element, text.Length));
                    continue;
                }
                long maxSequenceNumber = (text.Length - 1) / maxLength;
                for (long sequenceNumber = 0; sequenceNumber <= maxSequenceNumber; ++sequenceNumber)
                {
                    string piece = text.Substring((int)(sequenceNumber * maxLength), Math.Min(maxLength, text.Length - (int)(sequenceNumber * maxLength)));
                    rows.Add(createRow(arrayIndex, sequenceNumber, maxSequenceNumber, typeCode, piece, piece.Length));
                }
            }
            return rows;
        }
    }
}
