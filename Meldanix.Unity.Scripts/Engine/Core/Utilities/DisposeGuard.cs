/*
 * Throws ObjectDisposedException, named by the instance's runtime type, when the caller's disposed
 * flag is set; otherwise it returns.
 */
using System;

namespace Meldanix.Unity.Scripts.Engine.Core.Utilities
{
    internal class DisposeGuard
    {
        public static void IsNotDisposed<TObject>(TObject instance, bool isDisposed)
            where TObject : IDisposable
        {
            if (!isDisposed)
                return;

            throw new ObjectDisposedException(instance.GetType().FullName);
        }
    }
}
