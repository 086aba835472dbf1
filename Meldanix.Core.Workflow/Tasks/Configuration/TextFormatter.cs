using System;
using System.Text;
using System.Text.RegularExpressions;

using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// This class formats the input text based on the keywords.
    /// Give a string as input containing keywords in form of %K and we will get the string
    /// with the formatting of the keywords applied.
    /// </summary>
    internal class TextFormatter
    {
        #region private data members
        /// <summary>
        /// Only stored here; no member shown reads it, so keyword lookups do not depend on it.
        /// </summary>
        private IRepository _repository;
        private string _keyWordSeparator = "-";
        private string _lastKeyWordSeparator = "-";
        private bool _formatForHTML;

        /// <summary>
        /// Shared by every instance and built once; empty means not yet built, so the pattern is
        /// assembled on first use.
        /// </summary>
        private static string _regExprString = string.Empty;
        private static readonly object _staticLock = new object();

        #endregion private data members

        #region public routines

        /// <summary>
        /// Initializes a new instance of the TextFormatter class.
        /// </summary>
        /// <param name="repository">The repository to use to lookup keyword values.</param>
        public TextFormatter(IRepository repository)
            : this(repository, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TextFormatter class.
        /// </summary>
        /// <param name="repository">The repository to use to lookup keyword values.</param>
        /// <param name="formatForHTML">
        /// True if the text should be formatted as HTML; otherwise false.
        /// </param>
        public TextFormatter(IRepository repository, bool formatForHTML)
        {
            _repository = repository;
            _formatForHTML = formatForHTML;
        }

        #endregion public routines

        #region public properties
        /// <summary>
        /// Gets or sets whether the text should be formatted for HTML
        /// </summary>
        public bool FormatForHTML
        {
            get
            {
                return _formatForHTML;
            }
            set
            {
                _formatForHTML = value;
            }
        }

        /// <summary>
        /// Gets or sets the separtor to be used between the string values for keywords that have multiple values
        /// </summary>
        public string KeywordSeparator
        {
            get
            {
                return _keyWordSeparator;
            }
            set
            {
                _keyWordSeparator = value;
            }
        }

        /// <summary>
        /// Gets or sets the separtor to be used between the last two string values for keywords that have multiple values
        /// </summary>
        public string LastKeywordSeparator
        {
            get
            {
                return _lastKeyWordSeparator;
            }
            set
            {
                _lastKeyWordSeparator = value;
            }
        }

        #endregion public properties

        #region private properties
        private String RegExprString
        {
            get
            {
                // Double-checked lazy build: the unlocked test skips the lock once the pattern
                // exists, and the second test inside the lock stops two threads from both building
                // it.
                if (String.IsNullOrEmpty(_regExprString))
                {
                    lock (_staticLock)
                    {
                        if (String.IsNullOrEmpty(_regExprString))   // double-check
                        {
                            // we want to replace the %K13043 notations
                            StringBuilder sb = new StringBuilder(32);
                            // The literal "%%" alternative comes first so an escaped percent is
                            // matched as a pair before any single-letter keyword can claim the
                            // second percent.
                            sb.AppendFormat(@"%%|");
                            sb.AppendFormat(@"{0}|", BuildExpr('D', true, true));       // can be D1 or D2 always followed by a number
                            sb.AppendFormat(@"{0}|", BuildExpr('I', true, true));       // can be I1 or I2  always followed by a number
                            sb.AppendFormat(@"{0}|", BuildExpr('T', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('N', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('U', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('R', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('C', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('#', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('P', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('B', false, false));     // does not have number
                            sb.AppendFormat(@"{0}|", BuildExpr('L', false, true));      // can be L1 or L2  always followed by a number
                            sb.AppendFormat(@"{0}|", BuildExpr('Q', false, true));      // can be Q1 or Q2  always followed by a number
                            sb.AppendFormat(@"{0}|", BuildExpr('S', false, false));     // does not have number
                            // A K keyword takes exactly five digits and an optional suffix of one
                            // or two digits or an asterisk, e.g. "%K13043.2" or "%K13043.*".
                            sb.Append(@"%K\d{5}(\.((\d{1,2})|(\*)))?|");
                            sb.Append(@"%(L|U|C|W)\(K\d{5}(\.((\d{1,2})|(\*)))?\)|");
                            sb.Append(@"%V(\w)*|");
                            // The closing parenthesis is optional here, so "%U(Vname" matches too;
                            // MatchEval handles both endings.
                            sb.Append(@"%(L|U|C|W)\(V(\w)*(\)?)|");
                            // \r for \r\n compilitibily
                            sb.Append(@"\r\n");
                            _regExprString = sb.ToString();
                        }
                    }
                }
                return _regExprString;
            }
        }
        #endregion private properties
        
        #region public methods

        /// <summary>
        /// Expands the text.
        /// </summary>
        /// <param name="text">Text containing keywords.</param>
        /// <returns>Returns the expanded text.</returns>
        public string ExpandText(string text)
        {
            System.Text.RegularExpressions.MatchEvaluator me = MatchEval;
            // The one-second timeout makes a runaway match throw RegexMatchTimeoutException
            // instead of hanging the caller.
            Regex r = new Regex(RegExprString, RegexOptions.None, TimeSpan.FromSeconds(1));
            string sFinal = r.Replace(text, me);

            return sFinal;
        }

        /// <summary>
        /// Expands the text.
        /// </summary>
        /// <param name="text">Text containing keywords.</param>
        /// <returns>Returns the expanded text.</returns>
        public string ExpandTextMaskAllEncryptedKWs(string text)
        {
            System.Text.RegularExpressions.MatchEvaluator me = MatchEval;
            Regex r = new Regex(RegExprString, RegexOptions.None, TimeSpan.FromSeconds(1));
            // Same pattern and evaluator as ExpandText, so the output is identical for the same
            // input.
            string sFinal = r.Replace(text, me);

            return sFinal;
        }

        #endregion public methods

        #region private routines

        private enum FormatType
        {
            None,
            UpperCase,
            LowerCase,
            Capitalize,
            CapitalizeWords
        }

        /// <summary>
        /// Callback to allow formatting of expandable keywords
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private string MatchEval(Match m)
        {
            FormatType ft = FormatType.None;
            string sKeyword = m.Value;
            string sReplacement = m.Value;

            // Ordinal comparison so culture rules never change how these fixed tokens are
            // recognized.
            if (sKeyword.Equals("%%", System.StringComparison.Ordinal))
            {
                sReplacement = "%";
            }
            else if (sKeyword.Equals("\r\n", System.StringComparison.Ordinal))
            {
                // Without HTML formatting a line break is returned unchanged.
                if (_formatForHTML)
                {
                    sReplacement = "<br>";
                }
            }
            else
            {
                // Only the wrapped form has '(' at index 2, e.g. "%U(T"; a plain "%T" keeps
                // FormatType.None.
                if (sKeyword.Length >= 3 && sKeyword[2] == '(')
                {
                    // processes the format type
                    switch (sKeyword[1])
                    {
                        case 'U':
                            ft = FormatType.UpperCase;
                            break;
                        case 'L':
                            ft = FormatType.LowerCase;
                            break;
                        case 'C':
                            ft = FormatType.Capitalize;
                            break;
                        case 'W':
                            ft = FormatType.CapitalizeWords;
                            break;
                        default:
                            ft = FormatType.None;
                            break;
                    }
                    // gets the keyword %L(%A1)
                    if (sKeyword.EndsWith(")"))
                    {
                        // Strips the "%X(" prefix and the ")" and puts back a single '%': "%U(T)"
                        // becomes "%T", length 5 - 4 = 1 character kept.
                        sKeyword = String.Format("%{0}", sKeyword.Substring(3, sKeyword.Length - 4));
                    }
                    else
                    {
                        // Same without a closing parenthesis: "%L(Vname" becomes "%Vname".
                        sKeyword = String.Format("%{0}", sKeyword.Substring(3, sKeyword.Length - 3));
                    }
                }

                // replace the keyword
                sReplacement = FormatText(ft, sKeyword);
            }

            return sReplacement;
        }

        /// <summary>
        /// Formats the text string based on the format type the string should be converted to.
        /// </summary>
        /// <param name="formatType">The FormatType used to format the string.</param>
        /// <param name="text">The string to format.</param>
        /// <returns>The formatted string.</returns>
        private string FormatText(FormatType formatType, string text)
        {
            string formattedText;

            switch (formatType)
            {
                case FormatType.LowerCase:
                    // ToLower and ToUpper use the current culture, so results can differ between
                    // machines.
                    formattedText = text.ToLower();
                    break;
                case FormatType.UpperCase:
                    formattedText = text.ToUpper();
                    break;
                case FormatType.Capitalize:
                    formattedText = FormatTextCapitalize(text);
                    break;
                case FormatType.CapitalizeWords:
                    formattedText = FormatTextCapitalizeWords(text);
                    break;
                default:
                    formattedText = text;
                    break;
            }

            return formattedText;
        }

        private string FormatTextCapitalize(string text)
        {
            //the first char is important here
            Match match = Regex.Match(text, @"\w");
            if (!match.Success)
            {
                // Text with no word character, e.g. "%%" or "", comes back unchanged.
                return text;
            }

            string s1 = text[match.Index].ToString();
            s1 = s1.ToUpper();

            string s2 = text.Substring(match.Index + 1);
            // Everything after the first word character is lowered: "%aBC" becomes "%Abc".
            s2 = s2.ToLower();

            return string.Format("{0}{1}{2}", text.Substring(0, match.Index), s1, s2);
        }

        private string FormatTextCapitalizeWords(string text)
        {
            // Splitting on word boundaries yields alternating word and non-word pieces, so each
            // word gets its first letter raised and the rest lowered.
            string[] textSplit = Regex.Split(text, @"\b");
            StringBuilder s = new StringBuilder(text.Length);
            foreach (string splitEntry in textSplit)
            {
                s.Append(FormatTextCapitalize(splitEntry));
            }
            return s.ToString();
        }

        private string BuildExpr(char token, bool matchOne, bool matchTwo)
        {
            StringBuilder sb = new StringBuilder();
            // for KW's that match one or two, match them then match L(KW)
            if (matchOne & matchTwo)
            {
                // The negative lookahead keeps "%U" from consuming the start of a wrapped form
                // like "%U(T)", leaving that to the second alternative.
                sb.AppendFormat(@"%{0}(1|2)?(?!\()|", token);
                sb.AppendFormat(@"%(L|U|C|W)\({0}(1|2)?\)", token);
            }
            else if (matchOne)
            {
                sb.AppendFormat(@"%{0}(1)?(?!\()|", token);
                sb.AppendFormat(@"%(L|U|C|W)\({0}(1)?\)", token);
            }
            else if (matchTwo)
            {
                sb.AppendFormat(@"%{0}(2)?(?!\()|", token);
                sb.AppendFormat(@"%(L|U|C|W)\({0}(2)?\)", token);
            }
            else
            {
                // Yields two alternatives joined by '|', e.g. for 'T': "%T(?!\()|%(L|U|C|W)\(T\)".
                sb.AppendFormat(@"%{0}(?!\()|", token);
                sb.AppendFormat(@"%(L|U|C|W)\({0}\)", token);
            }
            return sb.ToString();
        }
        #endregion private routines
    }
}
