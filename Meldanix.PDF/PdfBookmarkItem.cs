namespace Meldanix.PDF
{
    /// <summary>
    /// A bookmark to add to a document: its text, its page (0 based; negative for none) and the
    /// bookmarks beneath it.
    /// </summary>
    public class PdfBookmarkItem
    {
        public PdfBookmarkItem(string name, int page)
        {
            Name = name;
            Page = page;
        }

        public string Name { get; private set; }

        public int Page { get; private set; }

        /// <summary>
        /// Null until the first child is added.
        /// </summary>
        public PdfBookmarkSet Children { get; private set; }

        public PdfBookmarkItem AddChild(string name, int page)
        {
            if (Children == null)
            {
                Children = new PdfBookmarkSet();
            }
            return Children.Add(name, page);
        }
    }
}
