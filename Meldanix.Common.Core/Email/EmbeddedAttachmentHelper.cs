using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// Finds the attachments a message's HTML body shows inline: those it refers to by content id
    /// ("cid:" URLs).
    /// </summary>
    public static class EmbeddedAttachmentHelper
    {
        private static readonly Regex ContentIdReference = new Regex(@"cid:([^""'\s>)]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The content ids the HTML body refers to with "cid:" (compared ignoring case); an empty
        /// set for a null or empty body.
        /// </summary>
        public static HashSet<string> ParseEmbeddedImages(string htmlBody)
        {
            var contentIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(htmlBody))
            {
                return contentIds;
            }

            foreach (Match match in ContentIdReference.Matches(htmlBody))
            {
                contentIds.Add(match.Groups[1].Value);
            }

            return contentIds;
        }
    }
}
