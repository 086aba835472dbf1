using System.Collections.Generic;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Helpers on single disconnected objects.
    /// </summary>
    internal static class DisconnectedObjectExtensions
    {
        /// <summary>
        /// A sequence holding only item, as DataObjectLoader and the conflict resolvers take
        /// their objects.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(this T item) where T : DisconnectedObject
        {
            return new T[] { item };
        }
    }
}
