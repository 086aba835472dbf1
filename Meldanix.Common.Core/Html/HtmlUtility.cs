using System.Globalization;
using System.Net;
using System.Text;

namespace Meldanix.Common.Core.Html
{
    /// <summary>
    /// Escaping of text written into HTML, JSON strings and JavaScript string literals.
    /// </summary>
    public static class HtmlUtility
    {
        /// <summary>
        /// The text HTML encoded; null gives an empty string.
        /// </summary>
        public static string HtmlEncode(string text)
        {
            return text == null ? string.Empty : WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// The text escaped for use between the quotes of a JSON string; null gives an empty string.
        /// </summary>
        public static string EscapeStringForJSON(string text)
        {
            return Escape(text, false);
        }

        /// <summary>
        /// The text escaped for use between single or double quotes of a JavaScript string literal;
        /// null gives an empty string.
        /// </summary>
        public static string EscapeStringForJavascript(string text)
        {
            return Escape(text, true);
        }

        private static string Escape(string text, bool javascript)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(text.Length + 8);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\'':
                        sb.Append(javascript ? "\\'" : "'");
                        break;
                    case '<':
                    case '>':
                    case '&':
                        // Escaped so that the text cannot end a script block or open markup
                        // when the output is placed in a page.
                        sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }

            return sb.ToString();
        }
    }
}
