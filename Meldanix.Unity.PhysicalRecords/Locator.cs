namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Locator class containing information about the physical storage of a specific record.
    /// </summary>
    public sealed class Locator : UnityObject, IIndexedByID
    {
        /// <summary>
        /// Description of the contents of the physical file.
        /// </summary>
        public string ContentsDescription { get; internal set; }

        /// <summary>
        /// The Document associated with this Locator. This will be the document that
        /// represents where this locator is stored.
        /// </summary>
        public Document Document
        {
            // Loaded once by the locator's own ID and then kept; a null result is fetched again on
            // the next read.
            get { return _document ?? (_document = this.Application.Core.GetDocumentByID(ID)); }
            internal set { _document = value; }
        }

        private Document _document;

        /// <summary>
        /// General description of the physical location of the record.
        /// </summary>
        public string LocationDescription { get; internal set; }

        /// <summary>
        /// Gets the repository to which this locator belongs.
        /// </summary>
        public Repository Repository
        {
            // Resolved again on every read rather than stored.
            get { return this.Application.PhysicalRecords.Repositories.Find(RepositoryID); }
        }

        /// <summary>
        /// The first level of sub location information. This often represents a shelf like down to the nearest file box.
        /// </summary>
        public string SubLocation1 { get; internal set; }

        /// <summary>
        /// The second level of sub location information. This could represent the Shelf and Box description.
        /// </summary>
        public string SubLocation2 { get; internal set; }

        /// <summary>
        /// The third level of sub location information.
        /// </summary>
        public string SubLocation3 { get; internal set; }

        /// <summary>
        /// The last level of sub location information. This could the shelf, box, and exact file folder name.
        /// </summary>
        public string SubLocation4 { get; internal set; }

        /// <summary>
        /// Represents a unique Identifier.
        /// </summary>
        public string UniqueID { get; internal set; }

        /// <summary>
        /// Gets the ID of this locator.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Internal Repository ID value.
        /// </summary>
        internal long RepositoryID { get; set; }

        /// <summary>
        /// Constructs a new Locator object.
        /// </summary>
        /// <param name="app">The application definition.</param>
        internal Locator(Application app)
            : base(app)
        {
        }
    }
}
