using System;
using Meldanix.Unity;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// Client-side jobs of the Unity API that need no server: its cache.
    /// </summary>
    public class UnityApiTests
    {
        private sealed class Disposable : IDisposable
        {
            public bool Disposed;

            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void AValueStoredAgainUnderItsOwnKeyStaysUsable()
        {
            var cache = (Cache)Activator.CreateInstance(typeof(Cache), true);
            var value = new Disposable();
            cache["key"] = value;

            cache["key"] = value;

            Assert.Same(value, cache["key"]);
            Assert.False(value.Disposed);
        }
    }
}
