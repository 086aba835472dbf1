namespace Meldanix.Core
{
    using Meldanix.Core.Text;

    /// <summary>
    /// Contains the <see cref="Document"/> result and, if applicable, the information that
    /// was searched and a linked <see cref="ITextSearchItem"/> in the source document.
    /// </summary>
    public abstract class CrossReferenceResult
    {
        /// <summary>
        /// The document result.
        /// </summary>
        public abstract Document Document { get; }
        
        /// <summary>
        /// The optional text search item that linked to the source search. Will be <see langword="null"/>
        /// for a keyword search.
        /// </summary>
        public abstract ITextSearchItem TextSearchItem { get; }
    }

    /// <summary>
    /// Default <see cref="CrossReferenceResult"/>.
    /// </summary>
    internal class DefaultCrossReferenceResult : CrossReferenceResult
    {
        /// <summary>
        /// Null for keyword and document query results; set only for external text search results.
        /// </summary>
        private ExternalTextQueryItem _item;
        private Document _document;

        /// <summary>
        /// textSearchItem may be null; TextSearchItem then returns null.
        /// </summary>
        internal DefaultCrossReferenceResult(Document document, ExternalTextQueryItem textSearchItem)
        {
            _document = document;
            _item = textSearchItem;
        }

        /// <inheritdoc/>
        public override Document Document
        {
            get
            {
                return _document;
            }
        }

        /// <inheritdoc/>
        public override ITextSearchItem TextSearchItem
        {
            get
            {
                return _item;
            }
        }
    }
}
