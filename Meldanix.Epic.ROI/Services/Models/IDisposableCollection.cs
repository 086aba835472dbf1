using System;
using System.Collections.Generic;

namespace Meldanix.Epic.ROI.Services.Models
{
    /// <summary>
    /// A read-only list of disposable items that disposes them all when disposed itself.
    /// </summary>
    internal interface IDisposableCollection<T> : IReadOnlyList<T>, IDisposable
        where T : IDisposable
    {
    }
}
