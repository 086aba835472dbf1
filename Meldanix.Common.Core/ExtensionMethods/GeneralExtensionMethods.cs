using System;

namespace Meldanix.Common.Core.ExtensionMethods
{
    public static class GeneralExtensionMethods
    {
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
