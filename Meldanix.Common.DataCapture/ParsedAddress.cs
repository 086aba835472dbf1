using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A postal (US) address split into its parts, as vendor address identifiers are stored
    /// in one text: street line(s), then "City, ST 12345".
    /// </summary>
    public class ParsedAddress
    {
        private static readonly Regex _cityStateZip = new Regex(
            @"^(?<city>.+?)[,\s]+(?<state>[A-Za-z]{2})\.?\s+(?<zip>\d{5}(?:-\d{4})?)$", RegexOptions.Compiled);

        public string FullStreet { get; set; }

        public string Street2 { get; set; }

        public string City { get; set; }

        public string AbbreviatedState { get; set; }

        public string ZipCode { get; set; }

        /// <summary>
        /// Parses <paramref name="address"/>, whose lines are split at <paramref name="lineSeparators"/>
        /// (null: line breaks and commas). The last line holds city, state and ZIP code; the first
        /// is the street and a second the street's second line. With
        /// <paramref name="requireStreet"/> an address with no street line does not parse.
        /// Returns the addresses found, or null when none parses.
        /// </summary>
        public static List<ParsedAddress> ParseAddress(string address, char[] lineSeparators, bool requireStreet)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return null;
            }
            var lines = address.Split(lineSeparators ?? new[] { '\r', '\n', ',' })
                .Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            // "City, ST 12345" splits at its comma: join city and state line back.
            if (lines.Count >= 2 && !_cityStateZip.IsMatch(lines[lines.Count - 1]))
            {
                lines[lines.Count - 2] = lines[lines.Count - 2] + " " + lines[lines.Count - 1];
                lines.RemoveAt(lines.Count - 1);
            }
            if (lines.Count == 0)
            {
                return null;
            }
            var match = _cityStateZip.Match(lines[lines.Count - 1]);
            var streetLines = lines.Take(lines.Count - 1).ToList();
            if (!match.Success || (requireStreet && streetLines.Count == 0))
            {
                return null;
            }
            return new List<ParsedAddress>
            {
                new ParsedAddress
                {
                    FullStreet = streetLines.FirstOrDefault(),
                    Street2 = streetLines.Count > 1 ? string.Join(" ", streetLines.Skip(1)) : null,
                    City = match.Groups["city"].Value.Trim(),
                    AbbreviatedState = match.Groups["state"].Value.ToUpperInvariant(),
                    ZipCode = match.Groups["zip"].Value
                }
            };
        }
    }
}
