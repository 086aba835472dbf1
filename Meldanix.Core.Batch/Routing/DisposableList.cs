using System;
using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Allows managed object to be disposed of at one time.
    /// </summary>
    /// <typeparam name="T">Must inherit from IDisposable.</typeparam>
    public sealed class DisposableList<T>
        : List<T>, IDisposable where T : IDisposable
    {
        public void Dispose()
        {
            // Null entries are skipped; the items are disposed but stay in the list.
            foreach (IDisposable item in this)
            {
                if (item != null)
                {
                    // An exception from one item stops the loop, so later items are not disposed.
                    item.Dispose();
                }
            }
        }
    }
}
