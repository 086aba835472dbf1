/*
 * A List of disposable items that disposes each element it holds when the list itself is disposed,
 * running that element loop at most once per instance.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    internal class DisposableList<T> : List<T>, IDisposableList<T> where T : IDisposable
    {
        #region Private Members

        /// <summary>
        /// Set after the first Dispose call, so repeated calls do nothing.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructors

        public DisposableList()
        {}

        public DisposableList(IEnumerable<T> range) : base(range)
        {
            Guard.VerifyArgumentNotNull(range, "range");
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Elements are not removed, so the list still holds them after disposal.
                    foreach (T obj in this)
                    {
                        obj.Dispose();
                    }
                }
                _disposed = true;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
