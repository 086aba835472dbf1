using System;
using System.Collections.Concurrent;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// A pool of reusable objects: GetObject hands out a pooled object, or makes a new one with the
    /// generator when the pool is empty; PutObject returns an object to the pool for the next caller.
    /// </summary>
    public class ObjectPool<T> {
        private readonly ConcurrentBag<T> _objects = new ConcurrentBag<T>();
        private readonly Func<T> _objectGenerator;

        public ObjectPool(Func<T> objectGenerator) {
            _objectGenerator = objectGenerator ?? throw new ArgumentNullException(nameof(objectGenerator));
        }

        public T GetObject() {
            return _objects.TryTake(out T item) ? item : _objectGenerator();
        }

        public void PutObject(T item) {
            _objects.Add(item);
        }
    }
}
