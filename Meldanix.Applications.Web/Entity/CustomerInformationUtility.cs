using System.Collections.Generic;

namespace Meldanix.Applications.Web.Entity
{
    public static class CustomerInformationUtility
    {
        /// <summary>
        /// Extension method that allows you to insert an item into a list that maintains an
        /// ordering specified by the comparer.
        /// 
        /// Useful for sorting on the fly
        /// </summary>
        /// <param name="list">List to act on</param>
        /// <param name="item">Item to insert</param>
        /// <param name="comparer">The IComparer to use to sort the list</param>
        public static void InsertInOrder<T>(this IList<T> list, T item, IComparer<T> comparer = null)
        {
            if (comparer == null)
            {
                comparer = Comparer<T>.Default;
            }

            int index = 0;
            while (index < list.Count && comparer.Compare(list[index], item) < 0)
            {
                index++;
            }

            list.Insert(index, item);
        }
    }
}
