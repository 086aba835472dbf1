using System.Collections.Generic;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// The hits a text search collects, kept in memory in the order they were found.
    /// </summary>
    public class PagedList<T> : List<T>
    {
    }
}
