using System.Collections.Generic;

namespace Meldanix
{
    /// <summary>
    /// Enumerates the core objects of one kind.
    /// </summary>
    public interface ICoreObjectProvider<T> : IEnumerable<T>
    {
    }
}
