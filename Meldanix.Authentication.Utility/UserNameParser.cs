namespace Meldanix.Authentication.Utility
{
    using System.Text.RegularExpressions;

    public static class UserNameParser
    {
        /// <summary>
        /// For example, "user@example" gives user "user" and domain "example".
        /// </summary>
        private static readonly Regex _userPattern1 =
            new Regex(@"^(?<user>[^@]+)@(?<domain>[^@]+)$", RegexOptions.Singleline);

        private static readonly Regex _userPattern2 =
            new Regex(@"^(?<domain>[^\\]+)\\(?<user>[^\\]+)$", RegexOptions.Singleline);

        private static readonly Regex[] _userPatterns = new[] { _userPattern1, _userPattern2 };

        /// <summary>
        /// Null input throws from Regex.Match.
        /// </summary>
        public static string GetUsername(string value)
        {
            foreach (var userPattern in _userPatterns)
            {
                var match = userPattern.Match(value);
                if (match.Success)
                {
                    return match.Groups["user"].Value;
                }
            }

            return value;
        }

        public static ParseResult Parse(string value)
        {
            return Parse(value, false);
        }

        public static ParseResult Parse(string value, bool nomatchreturnsinputvalue)
        {
            foreach (var userPattern in _userPatterns)
            {
                var match = userPattern.Match(value);
                if (match.Success)
                {
                    return new ParseResult(match);
                }
            }

            if (nomatchreturnsinputvalue)
            {
                return new ParseResult(value, string.Empty);
            }
            else
            {
                // Match.Empty has no named groups, so both Domain and Username come out as empty
                // strings.
                return new ParseResult(Match.Empty);
            }
        }

        public class ParseResult
        {
            private readonly string _userName;
            private readonly string _domain;

            public string Domain => _domain;

            public string Username => _userName;

            internal ParseResult(Match match)
            {
                this._domain = match.Groups["domain"].Value;
                this._userName = match.Groups["user"].Value;
            }

            internal ParseResult(string username, string domain)
            {
                this._domain = domain;
                this._userName = username;
            }
        }
    }
}
