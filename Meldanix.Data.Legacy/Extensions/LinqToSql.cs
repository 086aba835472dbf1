using System;

namespace Meldanix.Data.Legacy.Extensions
{
    /// <summary>
    /// Delegate for calls to .GroupBy()
    /// </summary>
    /// <typeparam name="T">IEnumerable type</typeparam>
    /// <typeparam name="TResult">Result type</typeparam>
    /// <param name="t">Type of item on which to perform group function.</param>
    /// <returns>Result of group operation on provided item.</returns>
    public delegate TResult GroupFunc<T, TResult>(T t);
}
