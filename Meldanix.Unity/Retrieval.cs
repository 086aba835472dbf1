namespace Meldanix.Unity
{
    /// <summary>
    /// Provides access to specialized providers for retrieving the contents of supported file formats
    /// </summary>
    public sealed class Retrieval : UnityObject
    {
        /// <summary>
        ///  Provides access to a <see cref="DefaultDataProvider"/> for retrieving the contents of the rendition as a <see cref="FileRetrievalResult"/>.
        /// </summary>
        public DefaultDataProvider Default => new DefaultDataProvider(Application);

        /// <summary>
        /// Provides access to an <see cref="IImageDataProvider"/> for retrieving the contents of the rendition as an image.
        /// </summary>
        public ImageDataProvider Image => new ImageDataProvider(Application);

        /// <summary>
        /// Provides access to an <see cref="INativeDataProvider"/> for retrieving the contents of the rendition as a native file.
        /// </summary>
        public NativeDataProvider Native => new NativeDataProvider(Application);

        /// <summary>
        /// Provides access to an <see cref="IPDFDataProvider"/> for retrieving the contents of the rendition as a PDF.
        /// </summary>
        public PDFDataProvider PDF => new PDFDataProvider(Application);

        /// <summary>
        /// Provides access to an <see cref="ITextDataProvider"/> for retrieving the contents of the rendition as a text file.
        /// </summary>
        public TextDataProvider Text => new TextDataProvider(Application);

        internal Retrieval(Application app)
            : base(app)
        { }
    }
}
