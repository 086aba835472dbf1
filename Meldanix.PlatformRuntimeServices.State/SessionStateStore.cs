/*
 * Wraps a shared IStateStore and prefixes every key with a scope, so separate sessions can use one
 * store without their keys clashing. Each method builds the scoped key and forwards the call to
 * the matching sync or async store method.
 */
using Meldanix.StateStore.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.PlatformRuntimeServices.State
{
    internal class SessionStateStore : ISessionState
    {
        private readonly IStateStore _stateStore;
        private readonly string _scope;

        public SessionStateStore(IStateStore stateStore, string scope)
        {
            _stateStore = stateStore ?? throw new ArgumentNullException(nameof(stateStore));
            _scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public byte[] Get(string key)
        {
            return _stateStore.GetValue(CreateKeyWithScope(key));
        }

        public async Task<byte[]> GetAsync(string key, CancellationToken cancellationToken = default)
        {
            return await _stateStore.GetValueAsync(CreateKeyWithScope(key));
        }

        public void Remove(string key)
        {
            _stateStore.RemoveKey(CreateKeyWithScope(key));
        }

        public async Task RemoveAsync(string key, CancellationToken cancellationToken = default)
        {
            await _stateStore.RemoveKeyAsync(CreateKeyWithScope(key));
        }

        public bool Set(string key, byte[] value)
        {
            _stateStore.SetValue(CreateKeyWithScope(key), value);
            // Returns true whenever the store call returns. An exception from the store propagates
            // instead of producing false.
            return true;
        }

        public async Task<bool> SetAsync(string key, byte[] value, CancellationToken cancellationToken = default)
        {
            await _stateStore.SetValueAsync(CreateKeyWithScope(key), value);
            return true;
        }

        private string CreateKeyWithScope(string key)
        {
            // Example: scope "cart" and key "id" give "cart:id". A null key gives "cart:", because
            // interpolation renders null as an empty string.
            return $"{_scope}:{key}";
        }
    }
}
