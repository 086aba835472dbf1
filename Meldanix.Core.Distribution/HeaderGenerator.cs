/*
 * Finds backslash-marked header lines in a distribution message and separates them from the body.
 * TryGenerateOnBaseHeader takes the text after a \Header marker. TryGenerateNormalHeader reads
 * \EmailHeader lines to pick a mail priority. Both methods remove every matched line from the
 * message and report whether any was found.
 */
using System;
using System.Text.RegularExpressions;
using System.Net.Mail;
using Meldanix;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Utility to determine header embedded within the distribution context for processing
    /// </summary>
    public class HeaderGenerator
    {
        /// <summary>
        /// Tries to generate an OnBase header from the provided message
        /// </summary>
        public bool TryGenerateOnBaseHeader(string message, out string header, out string messageBody)
        {
            header = string.Empty;
            // When nothing matches, the header is empty and the body is the untouched message.
            messageBody = message;
            if (_header.IsMatch(message))
            {
                foreach (Match m in _header.Matches(message))
                {
                    // Substring(7) drops the seven-character \Header marker. If there are several
                    // matches, only the last one's text is kept, with its line feed and any
                    // carriage return removed.
                    header = m.Groups[0].Value.Substring(7);
                    header = Regex.Replace(header, @"\n|\r", string.Empty);
                }
                messageBody = _header.Replace(message, string.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to generate the header for a normal SMTP message
        /// </summary>
        public bool TryGenerateNormalHeader(string message, out MailPriority priority, out string messageBody)
        {
            priority = MailPriority.Normal;
            // Unlike the OnBase variant, a message with no match yields an empty body, not the
            // original text.
            messageBody = string.Empty;
            if (_emailHeader.IsMatch(message))
            {
                foreach (Match m in _emailHeader.Matches(message))
                {
                    // Substring(13) skips the twelve-character \EmailHeader marker and one more
                    // character. Each matched line can override the priority set by an earlier
                    // line.
                    string header = m.Groups[0].Value.Substring(13);

                    // A line that mentions priority is never checked for importance words.
                    if (header.Contains("priority", StringComparison.OrdinalIgnoreCase))
                    {
                        // Matching is by substring, so 'priority: 5' gives Low and 'priority: 1'
                        // gives High. A value such as '15' gives Low because 5 is checked first.
                        if (header.Contains("5", StringComparison.OrdinalIgnoreCase))
                        {
                            priority = MailPriority.Low;
                        }
                        else if (header.Contains("1", StringComparison.OrdinalIgnoreCase))
                        {
                            priority = MailPriority.High;
                        }
                    }
                    else if (header.Contains("importance", StringComparison.OrdinalIgnoreCase))
                    {
                        if (header.Contains("low", StringComparison.OrdinalIgnoreCase))
                        {
                            priority = MailPriority.Low;
                        }
                        else if (header.Contains("high", StringComparison.OrdinalIgnoreCase))
                        {
                            priority = MailPriority.High;
                        }
                    }
                }

                messageBody = _emailHeader.Replace(message, string.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both patterns need a line feed after the marker line, so a marker on a final line with
        /// no line break is not found.
        /// </summary>
        private static Regex _header = new Regex(@"(\\Header.*\n)");
        private static Regex _emailHeader = new Regex(@"(\\EmailHeader.*\n)");

    }
}
