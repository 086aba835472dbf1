using System;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// Represents a checked out locator which represents where the physical record actually resides.
    /// </summary>
    public sealed class LocatorCheckOut : UnityObject
    {
        /// <summary>
        /// Date that the Locator was checked out.
        /// </summary>
        public DateTime CheckedOutDate { get; internal set; }

        /// <summary>
        /// User that checked out the locator.
        /// </summary>
        public User CheckedOutUser
        {
            // Looked up again on every read from the stored user ID.
            get { return this.Application.Core.GetUser(CheckedOutUserID, true); }
        }

        /// <summary>
        /// Delivery location that this locator should be delivered to for immediate access.
        /// </summary>
        public DeliveryLocation DeliveryLocation
        {
            // Resolved again on every read, going through the cache or the service in the list's
            // Find.
            get { return this.Application.PhysicalRecords.DeliveryLocations.Find(DeliveryLocationID); }
        }

        /// <summary>
        /// Expected date that the locator will be returned.
        /// </summary>
        public DateTime ExpectedReturnDate { get; internal set; }

        /// <summary>
        /// The associated Locator object.
        /// </summary>
        public Locator Locator
        {
            // Loaded by DocumentID, which holds the locator ID, and kept once it is non-null.
            get { return _locator ?? (_locator = this.Application.PhysicalRecords.GetLocator(DocumentID)); }
            internal set { _locator = value; }
        }
        private Locator _locator;

        /// <summary>
        /// Reason that the locator was checked out.
        /// </summary>
        public string Reason { get; internal set; }

        /// <summary>
        /// Represents the status of the checked out locator.
        /// </summary>
        public LocatorCheckOutStatus Status { get; internal set; }

        /// <summary>
        /// A unique identifier that represents the checked out locator.
        /// </summary>
        public string UniqueID { get; internal set; }

        /// <summary>
        /// User that should be in possession of the physical record for immediate use.
        /// </summary>
        public User UserWithPosession
        {
            // Looked up again on every read from the stored ID.
            get { return this.Application.Core.GetUser(UserWithPosessionID, true); }
        }

        /// <summary>
        /// Internal CheckedOutUser ID value.
        /// </summary>
        internal long CheckedOutUserID { get; set; }

        /// <summary>
        /// Internal delivery location ID value.
        /// </summary>
        internal long DeliveryLocationID { get; set; }

        /// <summary>
        /// Internal locator ID value.
        /// </summary>
        internal long DocumentID { get; set; }

        /// <summary>
        /// Internal UserWithPosession ID value.
        /// </summary>
        internal long UserWithPosessionID { get; set; }

        /// <summary>
        /// Constructs a new LocatorCheckOut object.
        /// </summary>
        /// <param name="application">The application definition.</param>
        internal LocatorCheckOut(Application application) : base(application)
        {
        }
    }
}
