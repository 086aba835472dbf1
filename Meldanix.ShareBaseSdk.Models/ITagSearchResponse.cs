/*
 * Result of a tag search: a total count plus documents grouped under string keys.
 */
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Models
{
    public interface ITagSearchResponse
    {
        long TotalCount { get; }

        Dictionary<string, List<IShareBaseDocument>> Embedded { get; }
    }
}
