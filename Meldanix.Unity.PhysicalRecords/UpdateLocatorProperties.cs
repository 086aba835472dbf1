namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// The <see cref="UpdateLocatorProperties"/> class represents the properties
    /// for a locator update. UpdateLocatorProperties is created by using one of the
    /// "CreateUpdateLocatorProperties" methods found in PhysicalRecords.
    /// </summary>
    public sealed class UpdateLocatorProperties
    {
        #region Properties

        /// <summary>
        /// Gets or sets the description of the contents located at the repository location represented by this locator.
        /// </summary>
        /// <value>The description of the contents located at the repository location represented by this locator.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string ContentsDescription { get; set; }

        /// <summary>
        /// Gets the document being updated.
        /// </summary>
        /// <value>The document being updated.</value>
        /// <returns>A <see cref="Document" />.</returns>
        public Document Document { get; }

        /// <summary>
        /// Gets or sets the description of the location of the physical record represented by this locator.
        /// </summary>
        /// <value>The description of the location of the physical record represented by this locator.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string LocationDescription { get; set; }

        /// <summary>
        /// Gets or sets the repository.
        /// </summary>
        /// <value>The repository.</value>
        /// <returns>A <see cref="Repository" />.</returns>
        public Repository Repository { get; set; }

        /// <summary>
        /// Gets or sets the first-order sub location string.
        /// </summary>
        /// <value>The first-order sub location string.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string SubLocation1 { get; set; }

        /// <summary>
        /// Gets or sets the second-order sub location string.
        /// </summary>
        /// <value>The second-order sub location string.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string SubLocation2 { get; set; }

        /// <summary>
        /// Gets or sets the third-order sub location string.
        /// </summary>
        /// <value>The third-order sub location string.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string SubLocation3 { get; set; }

        /// <summary>
        /// Gets or sets the fourth-order sub location string.
        /// </summary>
        /// <value>The fourth-order sub location string.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string SubLocation4 { get; set; }

        /// <summary>
        /// Gets or sets the corresponding document's unique id if it is being tracked by the repository.
        /// </summary>
        /// <value>The corresponding document's unique id if it is being tracked by the repository.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string UniqueID { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only the Document is fixed; every other field is optional and starts null.
        /// </summary>
        internal UpdateLocatorProperties(Document prmDoc)
        {
            Document = prmDoc;
        }

        #endregion
    }
}
