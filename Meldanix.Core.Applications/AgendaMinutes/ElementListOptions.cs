using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    /// <summary>
    /// The Maximum number of items to fetch from the server in an element list. -1 will return all items.
    /// </summary>
    internal static class ElementListOptions
    {
        /// <summary>
        /// There are no limits to the number of items that can be sent from the server.
        /// </summary>
        public const long MaxItems = -1L;
    }
}
