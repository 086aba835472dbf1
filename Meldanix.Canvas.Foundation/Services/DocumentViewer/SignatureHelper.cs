/*
 * Expands signature text templates by replacing tokens with values from the document's session
 * user, today's date or the document's keyword values. It also turns stored signature image
 * coordinates into a location model. GetExpandedString runs the compiled pattern over the template
 * and passes each match to expandAutoNameTokens, which reads the named groups token, keyid, start
 * and min. An exception while expanding one token is logged, and that token becomes an empty
 * string.
 */
using System;
using System.Text.RegularExpressions;
using Meldanix.Canvas.Services;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.Signatures;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Canvas.Foundation.Services.DocumentViewer
{
    internal static class SignatureHelper
    {
        /// <summary>
        /// Alternatives are tried left to right, so D1 and D2 come before D and %D1 is not taken as
        /// %D plus a literal 1. A K token takes optional keyid digits and an optional %S suffix
        /// that matches only when a dot follows the start digits. For example, %K12%S3.8 gives
        /// keyid 12, start 3 and min 8.
        /// </summary>
        private static readonly Regex _signatureTextRegEx = new Regex(@"%((?<token>N|D1|D2|D|BN|I1|I2|U|R|#|C)|(?<token>K)(?<keyid>\d*)(%S(?<start>\d*)(\.(?<min>\d*)))?)|\<(?<token>D1|d1|D2|d2)\>", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Text outside matches, and percent sequences that fit no alternative, stay unchanged.
        /// Each match is replaced by what expandAutoNameTokens returns, which may be empty.
        /// </summary>
        internal static string GetExpandedString(Document document, Session session, string tokenString)
        {
            return _signatureTextRegEx.Replace(tokenString, match => expandAutoNameTokens(match, document, session, false));
        }

        internal static SignatureLocationModel CreateSignatureLocationModel(SignatureImageLocations location)
        {
            return new SignatureLocationModel()
            {
                PageID = location.PageNumber,
                SignatureTop = (double)location.SignatureLocationTop,
                SignatureBottom = (double)location.SignatureLocationBotton,
                SignatureLeft = (double)location.SignatureLocationLeft,
                SignatureRight = (double)location.SignatureLocationRight,
                RegionUnits = location.RegionUnits
            };
        }

        private static string expandAutoNameTokens(Match match, Document document, Session session, bool localized)
        {
            try
            {
                var token = match.Groups["token"].Value;

                if (token.IsNotNullOrEmpty())
                {
                    // Only the token's first character picks the branch. So D, D1 and D2 all give
                    // today's date, while BN, I1, I2, R, # and C fall to the default and expand to
                    // nothing.
                    switch (token[0].ToString().ToUpperInvariant())
                    {
                        case "N":
                            // Names come from the document's own session. The session argument is
                            // used only below, to resolve the keyword type's data source.
                            return document.Session.User.RealName;
                        case "U":
                            return document.Session.User.Name;
                        case "D":
                            return DateTimeFormatUtility.ToString(DateTime.Today, DateTimeFormat.DateOnly);
                        case "T":
                            return "%T";
                        case "K":
                            // An empty keyid group, as in a bare %K, makes this conversion throw;
                            // the catch below logs it and the token expands to empty. A zero id
                            // returns empty without a lookup.
                            var keywordTypeId = Convert.ToInt64(match.Groups["keyid"].Value);
                            if (keywordTypeId <= 0)
                            {
                                return string.Empty;
                            }

                            // With maxOccurs fixed at 1, the loop stops after the first keyword
                            // whose value is non-empty.
                            var maxOccurs = 1;
                            var occursThusFar = 0;
                            
                            // Keywords not found on document, do not expand
                            if (!document.TryGetKeywords(KeywordType.FromID(session.DataSourceName, keywordTypeId), out var keywords))
                            {
                                return string.Empty;
                            }

                            // start is a one-based character position, so 0 or 1 keeps the whole
                            // value.
                            var groupStart = match.Groups["start"].Value;
                            var start = 0;
                            if (groupStart.Length > 0)
                            {
                                start = Convert.ToInt32(groupStart);
                            }

                            var groupMin = match.Groups["min"].Value;
                            var min = 0;
                            if (groupMin.Length > 0)
                            {
                                min = Convert.ToInt32(groupMin);
                            }

                            var sb = new System.Text.StringBuilder(128);
                            foreach (var keyword in keywords)
                            {
                                string valueString = null;

                                if (occursThusFar >= maxOccurs)
                                {
                                    break;
                                }

                                if (keyword.IsBlank)
                                {
                                    valueString = string.Empty;
                                }
                                else
                                {
                                    valueString = keyword.GetLocalizedString(ForceSecurityMask.Normal);
                                }

                                // Blank keywords and empty strings do not count toward maxOccurs,
                                // so a later non-empty value is used instead.
                                if (!string.IsNullOrEmpty(valueString))
                                {
                                    occursThusFar++;

                                    // Example with start 3 and min 8: ABCDEFG becomes CDEFG
                                    // through Substring(2) and is padded with three trailing
                                    // spaces. A value AB is shorter than start, so it becomes
                                    // empty and is padded to eight spaces.
                                    if (valueString.Length < start)
                                    {
                                        valueString = string.Empty;
                                    }
                                    else if (start > 0)
                                    {
                                        valueString = valueString.Substring(start - 1);
                                    }

                                    if (valueString.Length < min)
                                    {
                                        valueString = valueString.PadRight(min);
                                    }

                                    if (sb.Length > 0)
                                    {
                                        sb.Append(" - ");
                                    }

                                    sb.Append(valueString);
                                }
                            }

                            return sb.ToString();
                        // keep this at the end
                        default:
                            return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Swallowing the error here keeps one bad token from aborting the whole Replace
                // call.
                ErrorViewerWriter.Write(
                    0,
                    string.Concat("Error expanding document name: ", ex.Message),
                    Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return string.Empty;
        }
    }
}
