using System;
using System.Collections.Generic;

namespace Meldanix.PDF
{
    /// <summary>
    /// Bookmarks to add to a document, in the order they are added.
    /// </summary>
    public class PdfBookmarkSet : List<PdfBookmarkItem>
    {
        public PdfBookmarkItem Add(string name, int page)
        {
            var item = new PdfBookmarkItem(name, page);
            Add(item);
            return item;
        }

        /// <summary>
        /// The first bookmark of this set (not of its children) named <paramref name="name"/>, or null.
        /// </summary>
        public PdfBookmarkItem Find(string name)
        {
            return Find(item => string.Equals(item.Name, name, StringComparison.Ordinal));
        }
    }
}
