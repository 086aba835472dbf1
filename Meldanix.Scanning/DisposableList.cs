using System;
using System.Collections.Generic;

namespace Meldanix.Scanning
{
    /// <summary>
    /// A variant of <see cref="List{T}"/> that implements a <see cref="Dispose"/> method which disposes all contained items.
    /// </summary>
    /// <typeparam name="T">The type of items in the list must be <see cref="IDisposable"/>.</typeparam>
    public sealed class DisposableList<T> : List<T>, IDisposable
        where T : IDisposable
    {
        /// <inheritdoc />
        public void Dispose()
        {
            // Null items are skipped. An exception from one item stops the rest from being
            // disposed.
            foreach (var item in this)
            {
                item?.Dispose();
            }
        }
    }
}
