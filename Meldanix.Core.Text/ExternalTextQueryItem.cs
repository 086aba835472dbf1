/*
 * Ties a single search hit to the document it was found in, and to the rendition when one is
 * given. Document and rendition are fixed at construction, while every hit value is read again
 * from the wrapped item on each get.
 */
using Meldanix.Common;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// Forwards every hit property to the wrapped item and adds the document, plus the rendition
	/// when constructed from one.
	/// </summary>
	public class ExternalTextQueryItem : ITextSearchItem
	{
        private ITextSearchItem _item;
        private Document _document;
        private Rendition _rend;

        /// <summary>
        /// Rendition stays null for items created from a document.
        /// </summary>
        internal ExternalTextQueryItem(Document document, ITextSearchItem item)
        {
            _item = item;
            _document = document;
        }

        /// <summary>
        /// A null rendition throws here because its Document is read; neither constructor checks
        /// the item for null.
        /// </summary>
        internal ExternalTextQueryItem(Rendition rend, ITextSearchItem item)
        {
            _item = item;
            _rend = rend;
            _document = rend.Document;
        }

        /// <summary>
        /// These values are nullable, and a null from the wrapped item is passed through unchanged.
        /// </summary>
        public long? Page
        {
            get { return _item.Page; }
        }

        public long? Line
        {
            get { return _item.Line; }
        }

        public long? LineIndex
        {
            get { return _item.LineIndex; }
        }

        public long? Length
        {
            get { return _item.Length; }
        }

        public string LineText
        {
            get { return _item.LineText; }
        }

        public long? XPos
        {
            get { return _item.XPos; }
        }

        public long? YPos
        {
            get { return _item.YPos; }
        }

        public long? SizeX
        {
            get { return _item.SizeX; }
        }

        public long? SizeY
        {
            get { return _item.SizeY; }
        }

        /// <summary>
        /// Set in both constructors, taken from the rendition in the second one.
        /// </summary>
        public Document Document
        {
            get { return _document; }
        }

        public Rendition Rendition
        {
            get { return _rend; }
        }
	}
}
