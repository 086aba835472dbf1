using System;
using System.Collections.Concurrent;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// A concurrent bag of disposable objects that disposes them all when it is disposed.
    /// </summary>
    public class DisposableConcurrentBag<T> : ConcurrentBag<T>, IDisposable where T : IDisposable {
        public void Dispose() {
            T item;
            while (TryTake(out item)) {
                item.Dispose();
            }
        }
    }
}
