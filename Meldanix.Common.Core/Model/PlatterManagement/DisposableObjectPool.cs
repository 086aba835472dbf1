using System;
using System.Collections.Concurrent;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// A pool of disposable objects made on demand by the factory; a borrowed object goes back
    /// to the pool when its <see cref="DisposableResource{T}"/> is disposed, and disposing the
    /// pool disposes every pooled object.
    /// </summary>
    public class DisposableObjectPool<T> : IDisposable where T : IDisposable {
        private readonly Func<T> _factory;
        private readonly ConcurrentBag<T> _objects = new ConcurrentBag<T>();

        public DisposableObjectPool(Func<T> factory) {
            _factory = factory;
        }

        public DisposableResource<T> GetObjectDisposable() {
            T item;
            if (!_objects.TryTake(out item)) {
                item = _factory();
            }
            return new DisposableResource<T>(item, () => _objects.Add(item));
        }

        public void Dispose() {
            T item;
            while (_objects.TryTake(out item)) {
                item.Dispose();
            }
        }
    }
}
