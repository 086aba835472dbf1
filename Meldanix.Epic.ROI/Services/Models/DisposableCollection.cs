/*
 * A read-only list of disposable items that disposes every item when the list itself is disposed.
 * Null items are skipped. An exception from one item is swallowed so the rest still get disposed.
 * An exception from the enumeration itself is also swallowed. A second Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal sealed class DisposableCollection<T> : ReadOnlyCollection<T>, IDisposableCollection<T>
        where T : IDisposable
    {
        private bool _isDisposed;

        public DisposableCollection(IList<T> list)
            : base(list)
        {
        }
        
        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless; items are not disposed twice.
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                try
                {
                    foreach (var item in this)
                    {
                        try
                        {
                            if (item != null)
                            {
                                item.Dispose();
                            }
                        }
                        catch
                        {
                            // Don't rethrow
                        }
                    }
                }
                catch
                {
                    // Don't rethrow
                }
            }

            // Set even if some items threw, so no item gets a second disposal attempt.
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
