/*
 * Adds ids and names as request parameters, each list joined into one string with a fixed
 * separator character. Returns true if either was added, so false means both were null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Unity.Extensions
{
    internal static class RequestExtensions
    {
        public static bool TryAddIdsOrNames(this Meldanix.Types.Request request, ICollection<long> ids, ICollection<string> names)
        {
            bool rvalue = false;
            if (ids != null && ids.Count > 0)
            {
                request.AddParameter(
                    "ids",
                    string.Join("\uF102", ids.Select(i => i.ToString()).ToArray()));

                rvalue = true;
            }

            if (names != null && names.Count > 0)
            {
                request.AddParameter("names", string.Join("\uF102", names.ToArray()));
                rvalue = true;
            }

            return rvalue;
        }
    }
}
