using System;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Represents a physical repository in Unity that may contain physical documents
    /// stored under the type of custody specified in <see cref="CustodyType" />.
    /// </summary>
    public sealed class Repository : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Filled on first read by a server call, or set directly by internal code; once set it is
        /// not fetched again.
        /// </summary>
        private DeliveryLocationList _deliveryLocations;

        #region Properties

        /// <summary>
        /// Gets a description of the repository's content.
        /// </summary>
        /// <value>A description of the repository's content.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string ContentsDescription { get; internal set; }

        /// <summary>
        /// Gets the custodytype for the repository, which determines if the repository tracks physical custody of documents.
        /// </summary>
        /// <value>The custodytype for the repository, which determines if the repository tracks physical custody of documents.
        /// </value>
        /// <returns>A <see cref="CustodyType" />.</returns>
        public CustodyType CustodyType { get; internal set; }

        /// <summary>
        /// Gets a list of delivery locations associated with the repository.
        /// </summary>
        /// <value>The list of customer delivery locations. </value>
        /// <returns>A <see cref="PhysicalRecords.DeliveryLocationList"/>.</returns>
        public DeliveryLocationList DeliveryLocations
        {
            // ID must be set before the first read, or the lookup uses whatever ID the object
            // holds at that time.
            get { return _deliveryLocations ?? (_deliveryLocations = Application.PhysicalRecords.GetDeliveryLocationsForRepository(ID)); }
            internal set { _deliveryLocations = value; }
        }

        /// <summary>
        /// Gets a description of the repository.
        /// </summary>
        /// <value>A description of the repository.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string Description { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether transfer of custody is allowed at this repository.
        /// </summary>
        /// <value>An integer that indicates whether transfer of custody is allowed at this repository.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        internal long TransferOfCustody { get; set; }

        /// <summary>
        /// Gets a value indicating whether transfer of custody is allowed at this repository.
        /// </summary>
        /// <value><b>true</b> if transfer of custody is allowed at this repository; otherwise, <b>false</b>.</value>
        /// <returns>A <see cref="System.Boolean" />.</returns>
        public bool IsCustodyTransferAllowed => TransferOfCustody == 1;

        /// <summary>
        /// Gets the localization string for the Location Description locator value.
        /// </summary>
        /// <value>The localization string for the Location Description locator value.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string LocationDescriptionName { get; internal set; }

        /// <summary>
        /// Get the maximum number of days that a locator can be checked out to another user. 
        /// A locator cannot be checked out for a length of time longer than this value.
        /// </summary>
        /// <value>The maximum number of days that a locator can be checked out to another user. 
        /// It is possible that a locator record can be created by a method that does not 
        /// enforce this value.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long MaxCheckOutDays { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the default is used if value of a user-supplied parameter exceeds the maximum value.
        /// </summary>
        /// <value><b>true</b> if the default is used if value of a user-supplied parameter exceeds the maximum value; otherwise, <b>false</b>.</value>
        /// <returns>A <see cref="System.Boolean" />.</returns>
        public bool MaximumIsDefault { get; internal set; }

        /// <summary>
        /// Gets specific rules for the repository.
        /// </summary>
        /// <value>Specific rules for the repository.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string Rules { get; internal set; }

        /// <summary>
        /// Gets the localization string for the first-order sub location locator value.
        /// </summary>
        /// <value>The localization string for the first-order sub location locator value.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string SubLocation1Name { get; internal set; }

        /// <summary>
        /// Gets the localization string for the second-order sub location locator value.
        /// </summary>
        /// <value>The localization string for the second-order sub location locator value.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string SubLocation2Name { get; internal set; }

        /// <summary>
        /// Gets the localization string for the third-order sub location locator value.
        /// </summary>
        /// <value>The localization string for the third-order sub location locator value.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string SubLocation3Name { get; internal set; }

        /// <summary>
        /// Gets the localization string for the fourth-order sub location locator value.
        /// </summary>
        /// <value>The localization string for the fourth-order sub location locator value.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string SubLocation4Name { get; internal set; }

        /// <summary>
        /// Gets the maximum number of characters allowed in the sub-location locator value.
        /// </summary>
        /// <value>The maximum number of characters allowed in the sub-location locator value.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long SubLocationMaxLength { get; internal set; }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        /// <value>The unique ID.</value>
        /// <returns>A <see cref="System.String"/>.</returns>
        public string UniqueID { get; internal set; }

        /// <summary>
        /// Gets the unique System ID that identifies the repository in Unity.
        /// </summary>
        /// <value>The unique System ID that identifies the repository in Unity.It corresponds to 
        /// a PhysRecID value in the Physical Records Data module.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long ID { get; internal set; }

        /// <summary>
        /// The unique display name for the repository in Unity.
        /// </summary>
        /// <value>The unique display name for the repository in Unity.It corresponds to 
        /// a PhysRepository value in the Physical Records Data module.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string Name { get; internal set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Properties are filled through internal setters after construction, so a new instance
        /// holds defaults until then.
        /// </summary>
        internal Repository(Application app) : base(app)
        {
        }

        #endregion
    }
}
