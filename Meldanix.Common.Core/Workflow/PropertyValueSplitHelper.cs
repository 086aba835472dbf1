using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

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

        /// <summary>
        /// Joins rows made by <see cref="CreateRowObjects{T}"/> back into the value: the pieces of
        /// each element in sequence order, each piece padded back to its stored length (the
        /// database may drop trailing spaces), then converted to the type code. An array gives an
        /// object[] in element order.
        /// </summary>
        public static object GetValue<T>(IEnumerable<T> rows, bool isArray, TypeCode typeCode,
            Func<T, long> getElementLocation, Func<T, long> getSequenceNumber, Func<T, string> getValue,
            Action<T, string> setValue, Func<T, long> getValueLength)
        {
            var values = new List<object>();
            foreach (var element in rows.GroupBy(getElementLocation).OrderBy(o => o.Key))
            {
                var text = new StringBuilder();
                foreach (T row in element.OrderBy(getSequenceNumber))
                {
                    string piece = getValue(row) ?? String.Empty;
                    long length = getValueLength(row);
                    if (piece.Length < length)
                    {
                        piece = piece.PadRight((int)length);
                        setValue(row, piece);
                    }
                    text.Append(piece);
                }
                values.Add(typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull
                    ? null
                    : Convert.ChangeType(text.ToString(), typeCode, CultureInfo.InvariantCulture));
            }
            if (isArray)
                return values.ToArray();
            return values.Count == 0 ? null : values[0];
        }
    }
}
