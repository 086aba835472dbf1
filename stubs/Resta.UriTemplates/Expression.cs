// Part of the Resta.UriTemplates stand-in: one parsed {expression} and its RFC 6570 expansion.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Resta.UriTemplates
{
    internal class Expression
    {
        private const string Unreserved = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~";
        private const string Reserved = ":/?#[]@!$&'()*+,;=";

        private char _op;
        internal List<VarSpec> Variables = new List<VarSpec>();

        internal static Expression Parse(string text)
        {
            var expression = new Expression();
            if (text.Length > 0 && "+#./;?&".IndexOf(text[0]) >= 0)
            {
                expression._op = text[0];
                text = text.Substring(1);
            }

            foreach (var spec in text.Split(','))
            {
                var name = spec;
                var exploded = name.EndsWith("*");
                if (exploded) name = name.Substring(0, name.Length - 1);
                var maxLength = 0;
                var colon = name.IndexOf(':');
                if (colon >= 0)
                {
                    if (!int.TryParse(name.Substring(colon + 1), out maxLength)) throw new UriTemplateException(string.Format("Invalid prefix in \"{0}\".", spec));
                    name = name.Substring(0, colon);
                }

                if (name.Length == 0) throw new UriTemplateException(string.Format("Empty variable name in \"{{{0}}}\".", text));
                expression.Variables.Add(new VarSpec(name, exploded, maxLength));
            }

            return expression;
        }

        internal string Expand(IDictionary<string, object> values)
        {
            var first = _op == '+' || _op == '\0' ? "" : _op == '&' ? "&" : _op.ToString();
            var separator = _op == '\0' || _op == '+' || _op == '#' ? "," : _op == '?' ? "&" : _op.ToString();
            var named = _op == ';' || _op == '?' || _op == '&';
            var allowReserved = _op == '+' || _op == '#';
            var items = new List<string>();

            foreach (var spec in Variables)
            {
                object value;
                if (!values.TryGetValue(spec.Name, out value) || value == null) continue;

                var text = value as string;
                if (text != null)
                {
                    if (spec.MaxLength > 0 && text.Length > spec.MaxLength) text = text.Substring(0, spec.MaxLength);
                    items.Add(Pair(spec.Name, Encode(text, allowReserved), named, _op == ';' && text.Length == 0));
                    continue;
                }

                var pairs = value as IDictionary<string, string>;
                if (pairs != null)
                {
                    if (pairs.Count == 0) continue;
                    if (spec.Exploded)
                        items.Add(string.Join(separator, pairs.Select(p => Pair(Encode(p.Key, allowReserved), Encode(p.Value, allowReserved), named, _op == ';' && p.Value.Length == 0))));
                    else
                        items.Add(Pair(spec.Name, string.Join(",", pairs.Select(p => Encode(p.Key, allowReserved) + "," + Encode(p.Value, allowReserved))), named, false));
                    continue;
                }

                var list = ((IEnumerable<string>)value).ToList();
                if (list.Count == 0) continue;
                if (spec.Exploded)
                    items.Add(string.Join(separator, list.Select(v => named ? Pair(spec.Name, Encode(v, allowReserved), true, _op == ';' && v.Length == 0) : Encode(v, allowReserved))));
                else
                    items.Add(Pair(spec.Name, string.Join(",", list.Select(v => Encode(v, allowReserved))), named, false));
            }

            return items.Count == 0 ? "" : first + string.Join(separator, items);
        }

        private string Pair(string name, string value, bool named, bool bare)
        {
            if (!named) return value;
            if (bare) return name;
            return name + "=" + value;
        }

        private static string Encode(string value, bool allowReserved)
        {
            var builder = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(value))
            {
                var c = (char)b;
                // Every byte outside the two sets is percent-encoded, even under + and #, so a
                // value that already holds a triplet such as %20 expands to %2520; RFC 6570, which
                // Resta.UriTemplates implements, leaves such triplets unchanged in reserved
                // expansion.
                if (b < 128 && (Unreserved.IndexOf(c) >= 0 || (allowReserved && Reserved.IndexOf(c) >= 0)))
                    builder.Append(c);
                else
                    builder.Append('%').Append(b.ToString("X2"));
            }

            return builder.ToString();
        }
    }
}
