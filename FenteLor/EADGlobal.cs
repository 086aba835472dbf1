namespace FenteLor
{
    /// <summary>
    /// Array helper that the table definitions of the capture tables (Schema.CapFlow.cs) build
    /// their column and index lists with.
    /// </summary>
    internal static class EADGlobal
    {
        /// <summary>
        /// A new array holding the items of <paramref name="array"/> followed by
        /// <paramref name="items"/>, in that order.
        /// </summary>
        internal static T[] appendArray<T>(T[] array, params T[] items)
        {
            var result = new T[array.Length + items.Length];
            array.CopyTo(result, 0);
            items.CopyTo(result, array.Length);
            return result;
        }
    }
}
