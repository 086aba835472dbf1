using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// An object borrowed from a <see cref="DisposableObjectPool{T}"/>; disposing it hands the
    /// object back.
    /// </summary>
    public sealed class DisposableResource<T> : IDisposable {
        private Action _release;

        public DisposableResource(T resource, Action release) {
            Resource = resource;
            _release = release;
        }

        public T Resource { get; }

        public void Dispose() {
            _release?.Invoke();
            _release = null;
        }
    }
}
