using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The expression of a calculated field, held as the text it is stored as (the uffieldexp
    /// row's expression, written in the invariant culture): numbers with a period for decimals,
    /// arguments separated by commas, text in quotes, other fields named by their keys.
    /// </summary>
    public class CalculatedExpression
    {
        private readonly string _text;

        public CalculatedExpression(string text)
        {
            _text = text ?? string.Empty;
        }

        /// <summary>
        /// Writes the expression with the decimal separator of <paramref name="numberCulture"/>
        /// in its numbers and the list separator of <paramref name="listCulture"/> between
        /// arguments; quoted text is written as it stands.
        /// </summary>
        public void WriteTo(StringBuilder builder, CultureInfo numberCulture, CultureInfo listCulture)
        {
            string decimalSeparator = numberCulture.NumberFormat.NumberDecimalSeparator;
            string listSeparator = listCulture.TextInfo.ListSeparator;
            char quote = '\0';
            for (int i = 0; i < _text.Length; i++)
            {
                char c = _text[i];
                if (quote != '\0')
                {
                    builder.Append(c);
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                    builder.Append(c);
                }
                else if (c == '.' && i > 0 && char.IsDigit(_text[i - 1]) && i + 1 < _text.Length && char.IsDigit(_text[i + 1]))
                {
                    builder.Append(decimalSeparator);
                }
                else if (c == ',')
                {
                    builder.Append(listSeparator);
                }
                else
                {
                    builder.Append(c);
                }
            }
        }

        /// <summary>
        /// The names the expression uses outside quoted text (letters, digits and underscores,
        /// not starting with a digit): the keys of the fields it reads among them.
        /// </summary>
        public IEnumerable<string> GetReferencedNames()
        {
            var names = new List<string>();
            char quote = '\0';
            int i = 0;
            while (i < _text.Length)
            {
                char c = _text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                    i++;
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                    i++;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < _text.Length && (char.IsLetterOrDigit(_text[i]) || _text[i] == '_'))
                    {
                        i++;
                    }
                    names.Add(_text.Substring(start, i - start));
                }
                else if (char.IsDigit(c))
                {
                    while (i < _text.Length && (char.IsLetterOrDigit(_text[i]) || _text[i] == '_' || _text[i] == '.'))
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
            return names;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
