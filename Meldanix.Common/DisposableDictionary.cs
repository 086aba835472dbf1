using System;
using System.Collections.Generic;

namespace Meldanix.Common
{
    /// <summary>
    /// A dictionary with <see cref="IDisposable" /> objects
    /// </summary>
    public sealed class DisposableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDisposable
    {
        private bool _isDisposed;

        /// <summary>
        /// Calls <see cref="IDisposable.Dispose()" /> for each nonnull object contained in
        /// the collecction
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // Only values are disposed, never keys; values that are null or not IDisposable
                // are skipped.
                foreach (TValue val in Values)
                {
                    IDisposable iDisp = val as IDisposable;
                    if (iDisp != null)
                    {
                        iDisp.Dispose();
                    }
                }

                // After this, later calls do nothing, so items added after disposal are never
                // disposed by this dictionary.
                Clear();
                _isDisposed = true;
            }
        }
    }
}
