namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the options you can use when re-indexing a <see cref="Rendition"/>
    /// when using <see cref="Storage.ReindexRendition"/>
    /// </summary>
    /// <example>
    /// The following illustrates how to re-index a <see cref="Rendition"/>.
    /// <code>
    /// app.Storage.ReindexRendition(app.Storage.CreateReindexRenditionProperties(myRendition, newFileType));
    /// </code>
    /// </example>
    public sealed class ReindexRenditionProperties : UnityObject
    {
        private StoreDocumentOptions _options;

        /// <summary>
        /// Represents the <see cref="FileType"/>
        /// that the <see cref="Rendition"/> is being reindexed to.
        /// </summary>
        public FileType FileType { get; internal set; }

        /// <summary>
        /// Additional indexing options. Currently, only two options are permitted: SkipWorkflow
        /// and SkipAutoFoldering.
        /// </summary>
        /// <exception cref="System.ArgumentException">Invalid options specified.</exception>
        public StoreDocumentOptions Options
        {
            get { return _options; }
            set
            {
                // The same mask rule as for documents applies: any bit outside SkipWorkflow and
                // SkipAutoFoldering throws, and None is allowed.
                if ((value | (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                    != (StoreDocumentOptions.SkipWorkflow | StoreDocumentOptions.SkipAutoFoldering))
                {
                    throw ArgumentExceptions.Custom("value", "Invalid options specified.");
                }

                _options = value;
            }
        }

        /// <summary>
        /// Represents the <see cref="Rendition"/>
        /// of the <see cref="Document"/> being reindexed.
        /// </summary>
        public Rendition Rendition { get; internal set; }

        #region Ctor

        internal ReindexRenditionProperties(Application application, Rendition rendition, FileType fileType)
            : base(application)
        {
            // Both values come from the factory, which already null-checked them and rejected a
            // file type already used in the rendition's revision.
            Rendition = rendition;
            FileType = fileType;
        }

        #endregion
    }
}
