/*
 * Checks that DisposableConcurrentDictionary.AddOrReplace, given the very instance already stored
 * under a key, keeps that instance in place and does not dispose it.
 */
using System;
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class DisposableConcurrentDictionaryTests
    {
        private sealed class Resource : IDisposable
        {
            /// <summary>
            /// Set by Dispose, so the test can see whether the dictionary disposed the resource it
            /// still holds.
            /// </summary>
            public bool Disposed;

            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void StoringTheSameValueAgainLeavesItUndisposed()
        {
            var resource = new Resource();
            var dictionary = new DisposableConcurrentDictionary<string, Resource>();
            dictionary.AddOrReplace("page", resource);

            dictionary.AddOrReplace("page", resource);

            Assert.Same(resource, dictionary["page"]);
            Assert.False(resource.Disposed);
        }
    }
}
