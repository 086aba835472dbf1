/*
 * Joins URL pieces with single slashes. BuildUrl parses the first part as an absolute URI, drops
 * blank later parts and hands the rest to AppendToURL, which trims slashes at each join.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.SignatureIntegrations;

namespace Meldanix.Core.SignatureIntegrations.Services
{
    public static class URLBuilder
    {
        public static string AppendToURL(this string baseURL, params string[] segments) =>
            string.Join("/",
                new[] { baseURL.TrimEnd('/') }
                .Concat(
                    from s in segments
                    select s.Trim('/')
            ));

        public static string BuildUrl(string firstPart, string secondPart = "", string thirdPart = "", string fourthPart = "", string fifthPart = "")
        {
            var uri = new Uri(firstPart);
            var urlParts = new List<string>();
            if (!string.IsNullOrWhiteSpace(secondPart)) { urlParts.Add(secondPart); }
            if (!string.IsNullOrWhiteSpace(thirdPart)) { urlParts.Add(thirdPart); }
            if (!string.IsNullOrWhiteSpace(fourthPart)) { urlParts.Add(fourthPart); }
            if (!string.IsNullOrWhiteSpace(fifthPart)) { urlParts.Add(fifthPart); }
            return uri.ToString().AppendToURL(urlParts.ToArray());
        }
    }
}
