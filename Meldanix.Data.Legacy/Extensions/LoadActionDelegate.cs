using System;

namespace Meldanix.Data.Legacy.Extensions
{
    /// <summary>
    /// Action to perform after successful retrieval of an item from the database.
    /// </summary>
    /// <typeparam name="T"><see cref="Type"/> of item to perform action on.</typeparam>
    /// <param name="t">Item to perform action on.</param>
    public delegate void LoadAction<T>(T t);
    /// <summary>
    /// Action to perform after successful retrieval of an item from the database.
    /// </summary>
    /// <typeparam name="T1"><see cref="Type"/> of item to perform action on.</typeparam>
    /// <typeparam name="T2"><see cref="Type"/> of item to perform action on.</typeparam>
    /// <param name="t1">Item to perform action on.</param>
    /// /// <param name="t2">Item to perform action on.</param>
    public delegate void LoadAction<T1, T2>(T1 t1, T2 t2);
}
