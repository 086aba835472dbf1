namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// The <see cref="CheckInLocatorProperties"/> class represents the properties
    /// for a checkin. CheckInLocatorProperties is created by using one of the
    /// "CreateCheckInLocatorProperties" methods found in the PhysicalRecords class.
    /// At least one of <see cref="Document"/>, <see cref="UniqueID"/>, or <see cref="Locator" />
    /// must be provided.
    /// </summary>
    public sealed class CheckInLocatorProperties
    {
        #region Properties

        /// <summary>
        /// Gets optionally any document representing the locator being checked in.
        /// </summary>
        /// <value>A document representing the locator being checked in.</value>
        /// <returns>A <see cref="Document" />.</returns>
        public Document Document { get; }

        /// <summary>
        /// Gets optionally any locator being checked in.
        /// </summary>
        /// <value>The locator being checked in.</value>
        /// <returns>A <see cref="Locator" />.</returns>
        public Locator Locator { get; }

        /// <summary>
        /// Gets optionally any unique ID of the locator being checked in.
        /// </summary>
        /// <value>The unique ID of the locator being checked in.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string UniqueID { get; }

        #endregion

        #region Constructors

        internal CheckInLocatorProperties(Document prmDoc)
        {
            Document = prmDoc;
        }

        internal CheckInLocatorProperties(string uniqueID)
        {
            UniqueID = uniqueID;
        }

        internal CheckInLocatorProperties(Locator locator)
        {
            Locator = locator;
        }

        #endregion

        /// <summary>
        /// Document is checked before Locator, and a Document's ID is used as its locator ID. When
        /// neither is set, it returns false with locatorID set to 0.
        /// </summary>
        internal bool TryGetLocatorID(out long locatorID)
        {
            if (Document != null)
            {
                locatorID = Document.ID;
                return true;
            }
            if (Locator != null)
            {
                locatorID = Locator.ID;
                return true;
            }
            // Zero is only a placeholder for the out parameter; callers must rely on the return
            // value.
            locatorID = 0;
            return false;
        }
    }
}
