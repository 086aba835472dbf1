using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Common.Core.IDOL
{
    /// <summary>
    /// A full-text search string as the user entered it: words (with * and ? wildcards), quoted
    /// phrases, the operators AND, OR and NOT, and parentheses.
    /// </summary>
    public class QueryText
    {
        private readonly List<string> _tokens = new List<string>();

        public QueryText(string rawQueryText)
        {
            string text = rawQueryText ?? string.Empty;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(' || c == ')')
                {
                    _tokens.Add(c.ToString());
                    i++;
                }
                else if (c == '"')
                {
                    // An unclosed quote runs to the end of the text.
                    int end = text.IndexOf('"', i + 1);
                    string phrase = end < 0 ? text.Substring(i + 1) : text.Substring(i + 1, end - i - 1);
                    string[] words = cleanWord(phrase).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0)
                    {
                        _tokens.Add("\"" + string.Join(" ", words) + "\"");
                    }
                    i = end < 0 ? text.Length : end + 1;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')' && text[i] != '"')
                    {
                        i++;
                    }
                    string word = text.Substring(start, i - start);
                    string op = getOperator(word);
                    if (op != null)
                    {
                        _tokens.Add(op);
                    }
                    else
                    {
                        // A word that other characters split (e-mail, 10/12) is searched as a phrase.
                        string[] parts = cleanWord(word).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 0)
                        {
                            _tokens.Add(parts.Length == 1 ? parts[0] : "\"" + string.Join(" ", parts) + "\"");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The search as a dtSearch request: words and phrases as entered, the operators in
        /// dtSearch's spelling, and parentheses kept.
        /// </summary>
        public string GetdtSearchQuerySyntax()
        {
            StringBuilder request = new StringBuilder();
            foreach (string token in _tokens)
            {
                if (request.Length > 0 && token != ")" && request[request.Length - 1] != '(')
                {
                    request.Append(' ');
                }
                request.Append(token);
            }
            return request.ToString();
        }

        private static string getOperator(string word)
        {
            switch (word.ToUpperInvariant())
            {
                case "AND":
                case "&":
                case "&&":
                    return "and";
                case "OR":
                case "|":
                case "||":
                    return "or";
                case "NOT":
                case "!":
                    return "not";
            }
            return null;
        }

        /// <summary>
        /// Keeps letters, digits and the * and ? wildcards; any other character (which dtSearch
        /// would read as syntax) separates words.
        /// </summary>
        private static string cleanWord(string word)
        {
            StringBuilder clean = new StringBuilder(word.Length);
            foreach (char c in word)
            {
                clean.Append(char.IsLetterOrDigit(c) || c == '*' || c == '?' ? c : ' ');
            }
            return clean.ToString();
        }
    }
}
