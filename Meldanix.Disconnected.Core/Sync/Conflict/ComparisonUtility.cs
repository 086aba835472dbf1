/*
 * Equality helpers for sync conflict checks, written as extension methods named Compare that
 * return true when two items count as equal. Each overload reduces its type to a few fields, and
 * most of those fields are tested through the generic IComparable overload.
 */
using Meldanix.Disconnected.Core.Data.Obsolete;
using System;
using System.Linq.Expressions;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    internal static class ComparisonUtility
    {
        /// <summary>
        /// True only when CompareTo reports zero, so equality follows the type's own ordering
        /// rather than Equals; for strings this is the culture-sensitive comparison.
        /// </summary>
        public static bool Compare<T>(this T item, T otherItem) where T : IComparable<T>
        {
            return item.CompareTo(otherItem) == 0;
        }

        /// <summary>
        /// Two documents count as equal when their document dates match; no other field is looked
        /// at.
        /// </summary>
        public static bool Compare(this DocumentDataObject item, DocumentDataObject otherItem)
        {
            return (item.DocumentDate).Compare(otherItem.DocumentDate);
        }

        /// <summary>
        /// Pages match only when both the document ID and the page number agree.
        /// </summary>
        public static bool Compare(this DocumentPageDataObject page, DocumentPageDataObject otherPage)
        {
            if (page.DocumentID != otherPage.DocumentID)
            {
                return false;
            }
            if (page.Page != otherPage.Page)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Notes match only when the revision ID and every listed field agree; the checks run in
        /// order and stop at the first difference.
        /// </summary>
        public static bool Compare(this NoteDataObject item, NoteDataObject otherItem)
        {
            if (item.RevisionID != otherItem.RevisionID)
            {
                return false;
            }
            if (!(item.Title).Compare(otherItem.Title))
            {
                return false;
            }
            if (!(item.Text).Compare(otherItem.Text))
            {
                return false;
            }
            if (!(item.Page).Compare(otherItem.Page))
            {
                return false;
            }
            if (!(item.X).Compare(otherItem.X))
            {
                return false;
            }
            if (!(item.Y).Compare(otherItem.Y))
            {
                return false;
            }
            if (!(item.Width).Compare(otherItem.Width))
            {
                return false;
            }
            if (!(item.Height).Compare(otherItem.Height))
            {
                return false;
            }
            return true;
        }
    }
}
