using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The one-item sequence that the medical records code asks for with item.AsEnumerable():
    /// a chart ID, a document ID, a string or a single object handed to a method that takes many.
    /// Declared in this namespace, so within it item.AsEnumerable() wraps the item (a string
    /// becomes a sequence of one string, not of its characters); every AsEnumerable call here
    /// means one item.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            yield return item;
        }
    }
}
