// Stand-in for the dtSearch Engine's search request language: words (with * and ? wildcards),
// quoted phrases, adjacent words as phrases, and / or / not, parentheses, "field contains (...)"
// and xfilter(name|ext|word|date "...") conditions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace dtSearch.Engine
{
    internal sealed class QueryHits
    {
        internal readonly SortedSet<int> Offsets = new SortedSet<int>();

        internal void Add(QueryHits other)
        {
            if (other != null)
            {
                Offsets.UnionWith(other.Offsets);
            }
        }
    }

    internal abstract class QueryNode
    {
        /// <summary>The hits in doc, or null when doc does not match.</summary>
        internal abstract QueryHits Match(StoredDocument doc, string field);

        internal static IEnumerable<(int Offset, string Word, string Field)> WordsOf(StoredDocument doc, string field)
        {
            return field == null ? doc.Words() : doc.Words().Where(w => string.Equals(w.Field, field, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal sealed class TermNode : QueryNode
    {
        internal readonly string Text;
        private readonly Regex _pattern;

        internal TermNode(string text)
        {
            Text = text.ToLowerInvariant();
            _pattern = Wildcard(Text);
        }

        internal static Regex Wildcard(string pattern)
        {
            return new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        internal bool IsMatch(string word) => _pattern.IsMatch(word);

        internal override QueryHits Match(StoredDocument doc, string field)
        {
            var hits = new QueryHits();
            foreach (var w in WordsOf(doc, field))
            {
                if (IsMatch(w.Word))
                {
                    hits.Offsets.Add(w.Offset);
                }
            }
            return hits.Offsets.Count > 0 ? hits : null;
        }
    }

    internal sealed class PhraseNode : QueryNode
    {
        internal readonly List<TermNode> Terms;

        internal PhraseNode(IEnumerable<TermNode> terms)
        {
            Terms = terms.ToList();
        }

        internal override QueryHits Match(StoredDocument doc, string field)
        {
            var words = WordsOf(doc, field).ToList();
            var hits = new QueryHits();
            for (int i = 0; i + Terms.Count <= words.Count; i++)
            {
                bool all = true;
                for (int j = 0; j < Terms.Count && all; j++)
                {
                    all = words[i + j].Offset == words[i].Offset + j && string.Equals(words[i + j].Field, words[i].Field, StringComparison.Ordinal)
                        && Terms[j].IsMatch(words[i + j].Word);
                }
                if (all)
                {
                    for (int j = 0; j < Terms.Count; j++)
                    {
                        hits.Offsets.Add(words[i + j].Offset);
                    }
                }
            }
            return hits.Offsets.Count > 0 ? hits : null;
        }
    }

    internal sealed class BinaryNode : QueryNode
    {
        internal readonly QueryNode Left;
        internal readonly QueryNode Right;
        internal readonly bool IsOr;

        internal BinaryNode(QueryNode left, QueryNode right, bool isOr)
        {
            Left = left;
            Right = right;
            IsOr = isOr;
        }

        internal override QueryHits Match(StoredDocument doc, string field)
        {
            QueryHits left = Left.Match(doc, field);
            if (!IsOr && left == null)
            {
                return null;
            }
            QueryHits right = Right.Match(doc, field);
            if (IsOr ? left == null && right == null : right == null)
            {
                return null;
            }
            var hits = new QueryHits();
            hits.Add(left);
            hits.Add(right);
            return hits;
        }
    }

    internal sealed class NotNode : QueryNode
    {
        private readonly QueryNode _inner;

        internal NotNode(QueryNode inner)
        {
            _inner = inner;
        }

        internal override QueryHits Match(StoredDocument doc, string field) => _inner.Match(doc, field) == null ? new QueryHits() : null;
    }

    internal sealed class FieldNode : QueryNode
    {
        private readonly string _field;
        private readonly QueryNode _inner;

        internal FieldNode(string field, QueryNode inner)
        {
            _field = field;
            _inner = inner;
        }

        internal override QueryHits Match(StoredDocument doc, string field) => _inner.Match(doc, _field);
    }

    /// <summary>An xfilter condition: it selects documents and adds no hits.</summary>
    internal sealed class FilterNode : QueryNode
    {
        private readonly string _kind;
        private readonly string _value;

        internal FilterNode(string kind, string value)
        {
            _kind = kind.ToLowerInvariant();
            _value = value ?? string.Empty;
        }

        internal override QueryHits Match(StoredDocument doc, string field)
        {
            bool ok;
            switch (_kind)
            {
                case "name":
                case "ext":
                    ok = TermNode.Wildcard(_value).IsMatch(doc.Name) || TermNode.Wildcard(_value).IsMatch(System.IO.Path.GetFileName(doc.Name.Replace('>', '_')));
                    break;
                case "word":
                    var term = new TermNode(_value);
                    ok = doc.Words().Any(w => term.IsMatch(w.Word));
                    break;
                case "date":
                    string[] range = _value.Split(new[] { "~~" }, StringSplitOptions.None);
                    DateTime from = range.Length > 0 ? ParseDate(range[0], DateTime.MinValue) : DateTime.MinValue;
                    DateTime to = range.Length > 1 ? ParseDate(range[1], DateTime.MaxValue) : DateTime.MaxValue;
                    ok = doc.Modified.Date >= from.Date && doc.Modified.Date <= to.Date;
                    break;
                default:
                    throw new FormatException("Unknown xfilter condition '" + _kind + "'.");
            }
            return ok ? new QueryHits() : null;
        }

        /// <summary>Reads "M03/D05/Y2024" as well as ordinary dates.</summary>
        private static DateTime ParseDate(string text, DateTime fallback)
        {
            text = text.Trim();
            Match m = Regex.Match(text, @"^M(\d+)/D(\d+)/Y(\d+)$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                int year = int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
                int month = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                int day = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                if (year < 1 || year > 9999)
                {
                    return fallback;
                }
                return new DateTime(year, Math.Max(1, month), Math.Max(1, Math.Min(day, DateTime.DaysInMonth(year, Math.Max(1, month)))));
            }
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : fallback;
        }
    }

    internal sealed class QueryParser
    {
        private readonly List<string> _tokens;
        private readonly bool _allWords;
        private int _pos;

        private QueryParser(string request, bool allWords)
        {
            _tokens = Tokenize(request ?? string.Empty);
            _allWords = allWords;
        }

        /// <summary>The request as a tree, or null when it holds no condition.</summary>
        internal static QueryNode Parse(string request, bool allWords)
        {
            var parser = new QueryParser(request, allWords);
            if (parser._tokens.Count == 0)
            {
                return null;
            }
            QueryNode node = parser.parseOr();
            if (parser._pos < parser._tokens.Count)
            {
                throw new FormatException("Unexpected '" + parser._tokens[parser._pos] + "' in search request.");
            }
            return node;
        }

        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c) || c == ',')
                {
                    i++;
                }
                else if (c == '(' || c == ')')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0)
                    {
                        end = text.Length;
                    }
                    tokens.Add("\"" + text.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')' && text[i] != '"' && text[i] != ',')
                    {
                        i++;
                    }
                    tokens.Add(text.Substring(start, i - start));
                }
            }
            return tokens;
        }

        private string peek(int ahead = 0) => _pos + ahead < _tokens.Count ? _tokens[_pos + ahead] : null;

        private bool isKeyword(string token, string keyword) => token != null && string.Equals(token, keyword, StringComparison.OrdinalIgnoreCase);

        private string next()
        {
            if (_pos >= _tokens.Count)
            {
                throw new FormatException("The search request ends too early.");
            }
            return _tokens[_pos++];
        }

        private QueryNode parseOr()
        {
            QueryNode left = parseAnd();
            while (isKeyword(peek(), "or"))
            {
                _pos++;
                left = new BinaryNode(left, parseAnd(), true);
            }
            return left;
        }

        private QueryNode parseAnd()
        {
            QueryNode left = parseUnary();
            while (true)
            {
                string token = peek();
                if (token == null || token == ")" || isKeyword(token, "or"))
                {
                    return left;
                }
                if (isKeyword(token, "and"))
                {
                    _pos++;
                    left = new BinaryNode(left, parseUnary(), false);
                }
                else
                {
                    QueryNode right = parseUnary();
                    if (!_allWords && left is TermNode lt && right is TermNode rt)
                    {
                        left = new PhraseNode(new[] { lt, rt });
                    }
                    else if (!_allWords && left is PhraseNode lp && right is TermNode rt2 && lp.Terms.Count > 0)
                    {
                        left = new PhraseNode(lp.Terms.Concat(new[] { rt2 }));
                    }
                    else
                    {
                        left = new BinaryNode(left, right, false);
                    }
                }
            }
        }

        private QueryNode parseUnary()
        {
            if (isKeyword(peek(), "not"))
            {
                _pos++;
                return new NotNode(parseUnary());
            }
            return parsePrimary();
        }

        private QueryNode parsePrimary()
        {
            string token = next();
            if (token == "(")
            {
                QueryNode inner = parseOr();
                if (next() != ")")
                {
                    throw new FormatException("Missing ')' in search request.");
                }
                return inner;
            }
            if (token.StartsWith("\"", StringComparison.Ordinal))
            {
                var words = Tokenizer.Matches(token.Substring(1)).Cast<Match>().Select(m => new TermNode(m.Value)).ToList();
                if (words.Count == 0)
                {
                    return new NotNode(new NotNode(new TermNode("*")));
                }
                return words.Count == 1 ? (QueryNode)words[0] : new PhraseNode(words);
            }
            if (isKeyword(token, "xfilter") && peek() == "(")
            {
                _pos++;
                QueryNode filter = parseFilterOr();
                if (next() != ")")
                {
                    throw new FormatException("Missing ')' after xfilter.");
                }
                return filter;
            }
            if (isKeyword(peek(), "contains"))
            {
                _pos++;
                return new FieldNode(token, parseUnary());
            }
            string word = token.Trim('.', ';', ':', '!', '&', '|');
            return new TermNode(word.Length == 0 ? token : word);
        }

        private QueryNode parseFilterOr()
        {
            QueryNode left = parseFilter();
            while (isKeyword(peek(), "or") || isKeyword(peek(), "and"))
            {
                bool isOr = isKeyword(next(), "or");
                left = new BinaryNode(left, parseFilter(), isOr);
            }
            return left;
        }

        private QueryNode parseFilter()
        {
            string kind = next();
            string value = next();
            return new FilterNode(kind, value.TrimStart('"'));
        }
    }
}
