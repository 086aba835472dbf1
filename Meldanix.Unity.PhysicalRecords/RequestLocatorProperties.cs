using System;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// The RequestLocatorProperties class represents the properties
    /// for a locator request. RequestLocatorProperties is created by using one of the
    /// "CreateRequestLocatorProperties" methods found in the PhysicalRecords class.
    /// At least one of <see cref="Document"/>, <see cref="UniqueID"/>, or <see cref="Locator" />
    /// must be provided.
    /// </summary>
    public sealed class RequestLocatorProperties
    {
        #region Properties
        /// <summary>
        /// Gets or sets delivery instructions associated with this request.
        /// </summary>
        /// <value>The delivery instructions associated with this request.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string DeliveryInstructions { get; set; }

        /// <summary>
        /// Gets the name of the delivery location associated with this request.
        /// </summary>
        /// <value>The name of the delivery location associated with this request.</value>
        /// <returns>A <see cref="DeliveryLocation" />.</returns>
        public DeliveryLocation DeliveryLocation { get; }
        /// <summary>
        /// Gets the document corresponding to this request.
        /// </summary>
        /// <value>The document corresponding to this request.</value>
        /// <returns>A <see cref="Document" />.</returns>
        public Document Document { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is urgent.
        /// </summary>
        /// <value><b>true</b> if this instance is urgent; otherwise, <b>false</b>.</value>
        /// <returns>A <see cref="System.Boolean" />.</returns>
        public bool? IsUrgent { get; set; }

        /// <summary>
        /// Gets the locator corresponding to this request.
        /// </summary>
        /// <value>The locator corresponding to this request.</value>
        /// <returns>A <see cref="Locator" />.</returns>
        public Locator Locator { get; }

        /// <summary>
        /// Gets the number of days after which delivered documents will be checked in automatically.
        /// </summary>
        /// <value>The number of days after which delivered documents will be checked in automatically.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long? NumberOfDays { get; }

        /// <summary>
        /// Gets the reason for this request.
        /// </summary>
        /// <value>The reason for this request.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string Reason { get; }

        /// <summary>
        /// Gets the DateTime associated with when the locator being requested is needed by.
        /// </summary>
        /// <value>The required by DateTime.</value>
        /// <returns>A <see cref="System.DateTime" />.</returns>
        public DateTime RequiredBy { get; }

        /// <summary>
        /// Gets or sets the type for this request.
        /// </summary>
        /// <value>The type for this request.</value>
        /// <returns>A RequestType.</returns>
        public RequestType? Type { get; set; }

        /// <summary>
        /// Gets the unique ID corresponding to this request.
        /// </summary>
        /// <value>The unique ID corresponding to this request.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string UniqueID { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// The shared private constructor runs first, so the fields common to all requests are set
        /// before the identifier.
        /// </summary>
        internal RequestLocatorProperties(Document prmDoc, 
                                          DeliveryLocation deliveryLocation, 
                                          string reason, 
                                          DateTime requiredBy, 
                                          long? numOfDays = null)
            : this(deliveryLocation, reason, requiredBy, numOfDays)
        {
            Document = prmDoc;
        }

        internal RequestLocatorProperties(string uniqueID, 
                                          DeliveryLocation deliveryLocation, 
                                          string reason, 
                                          DateTime requiredBy, 
                                          long? numOfDays = null)
            : this(deliveryLocation, reason, requiredBy, numOfDays)
        {
            UniqueID = uniqueID;
        }

        internal RequestLocatorProperties(Locator locator, 
                                          DeliveryLocation deliveryLocation, 
                                          string reason, 
                                          DateTime requiredBy, 
                                          long? numOfDays = null)
            : this(deliveryLocation, reason, requiredBy, numOfDays)
        {
            Locator = locator;
        }

        /// <summary>
        /// A numOfDays of null means no value was given, which is kept apart from zero.
        /// </summary>
        private RequestLocatorProperties(DeliveryLocation deliveryLocation, 
                                         string reason, 
                                         DateTime requiredBy, 
                                         long? numOfDays = null)
        {
            DeliveryLocation = deliveryLocation;
            Reason = reason;
            RequiredBy = requiredBy;
            NumberOfDays = numOfDays;
        }

        #endregion

        /// <summary>
        /// The same precedence as the other properties classes: Document, then Locator, with 0 and
        /// false when neither is set.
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
            locatorID = 0;
            return false;
        }
    }
}
