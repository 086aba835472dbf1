using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Meldanix.Types;

namespace Meldanix.Common.Core.Html
{
    /// <summary>
    /// Writes elements and values as JSON text for the pages that read them.
    /// </summary>
    public static class JsonBuilder
    {
        /// <summary>
        /// One JSON member, "key":"value", with both escaped.
        /// </summary>
        public static string FromKeyValue(string key, string value)
        {
            return "\"" + HtmlUtility.EscapeStringForJSON(key) + "\":\"" + HtmlUtility.EscapeStringForJSON(value) + "\"";
        }

        /// <summary>
        /// The element as a JSON object with one member for each of its properties.
        /// </summary>
        public static string FromElement(Element element)
        {
            StringBuilder sb = new StringBuilder();
            AppendElement(sb, element);
            return sb.ToString();
        }

        /// <summary>
        /// The elements of the list as JSON objects separated by commas, without the brackets, so
        /// that the caller can place them in an array.
        /// </summary>
        public static string FromElementList(ElementList elements)
        {
            StringBuilder sb = new StringBuilder();
            if (elements != null)
            {
                bool first = true;
                foreach (Element element in elements)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }

                    first = false;
                    AppendElement(sb, element);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The values as a JSON array followed by a comma, so that a caller writing several arrays in
        /// a row only drops the last comma.
        /// </summary>
        public static string FromObjectList(List<object> values)
        {
            StringBuilder sb = new StringBuilder("[");
            if (values != null)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }

                    AppendValue(sb, values[i]);
                }
            }

            return sb.Append("],").ToString();
        }

        private static void AppendElement(StringBuilder sb, Element element)
        {
            if (element == null)
            {
                sb.Append("null");
                return;
            }

            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in (IDictionary)element.Properties)
            {
                if (!first)
                {
                    sb.Append(',');
                }

                first = false;
                sb.Append('"').Append(HtmlUtility.EscapeStringForJSON(Convert.ToString(entry.Key, CultureInfo.InvariantCulture))).Append("\":");
                AppendValue(sb, entry.Value);
            }

            sb.Append('}');
        }

        private static void AppendValue(StringBuilder sb, object value)
        {
            if (value == null || value is DBNull)
            {
                sb.Append("null");
            }
            else if (value is Element)
            {
                AppendElement(sb, (Element)value);
            }
            else if (value is ElementList)
            {
                sb.Append('[').Append(FromElementList((ElementList)value)).Append(']');
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is DateTime)
            {
                sb.Append('"').Append(((DateTime)value).ToString("o", CultureInfo.InvariantCulture)).Append('"');
            }
            else if (value is Enum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                sb.Append('"').Append(HtmlUtility.EscapeStringForJSON(Convert.ToString(value, CultureInfo.InvariantCulture))).Append('"');
            }
        }
    }
}
