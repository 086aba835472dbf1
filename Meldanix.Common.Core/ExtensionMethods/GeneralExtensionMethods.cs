using System;

namespace Meldanix.Common.Core.ExtensionMethods
{
    public static class GeneralExtensionMethods
    {
        /// <summary>True when the sequence has no items.</summary>
        public static bool None<T>(this System.Collections.Generic.IEnumerable<T> source)
        {
            return !System.Linq.Enumerable.Any(source);
        }

        /// <summary>
        /// Disposes the object when there is one; null is passed over.
        /// </summary>
        public static void SafeDispose(this IDisposable disposable)
        {
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
