using System;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// The <see cref="CheckOutLocatorProperties" /> class represents the properties
    /// for a checkout. CheckOutLocatorProperties is created by using one of the
    /// "CreateCheckOutLocatorProperties" methods found in the PhysicalRecords class.
    /// </summary>
    /// <remarks>
    /// <para>At least one of the following should be provided when checking out a physical record:</para>
    /// <list type="bullet"> 
    ///     <item> <see cref="Document" /> </item> 
    ///     <item> <see cref="Locator" /> </item> 
    ///     <item> <see cref="UniqueID" /> </item> 
    ///     <item> <see cref="Request" /> </item>   
    ///     <item> If the locator's <see cref="CustodyType" /> is not <b>JobRequestOnly</b>, then <see cref="DeliveryLocation" /> and <see cref="Reason" /> must both be provided. </item> 
    /// </list>
    /// </remarks>
    public sealed class CheckOutLocatorProperties
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the delivery location associated with this request.
        /// </summary>
        /// <value>The name of the delivery location associated with this request.</value>
        /// <returns>A <see cref="DeliveryLocation"/>.</returns>
        public DeliveryLocation DeliveryLocation { get; set; }

        /// <summary>
        /// Gets optionally any document corresponding to this request.
        /// </summary>
        /// <value>The document corresponding to this request.</value>
        /// <returns>A <see cref="Document" />.</returns>
        public Document Document { get; }

        /// <summary>
        /// Gets optionally any locator corresponding to this request.
        /// </summary>
        /// <value>The locator corresponding to this request.</value>
        /// <returns>A <see cref="Locator" />.</returns>
        public Locator Locator { get; }

        /// <summary>
        /// Gets or sets the number of days after which delivered documents will be checked in automatically.
        /// </summary>
        /// <value>The number of days after which delivered documents will be checked in automatically.</value>
        /// <returns>A <see cref="System.Int64" />.</returns>
        public long? NumberOfDays { get; set; }

        /// <summary>
        /// Gets or sets the reason for this request.
        /// </summary>
        /// <value>The reason for this request.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string Reason { get; set; }

        /// <summary>
        /// Gets optionally any request corresponding to this request.
        /// </summary>
        /// <value>The request.</value>
        /// <returns>A <see cref="Request" />.</returns>
        public Request Request { get; }

        /// <summary>
        /// Gets optionally any unique ID corresponding to this request.
        /// </summary>
        /// <value>The unique ID corresponding to this request.</value>
        /// <returns>A <see cref="System.String" />.</returns>
        public string UniqueID { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Each constructor sets exactly one identifier, so through the factory methods only one
        /// source is ever present.
        /// </summary>
        internal CheckOutLocatorProperties(Document prmDoc)
        {
            Document = prmDoc;
        }

        internal CheckOutLocatorProperties(string uniqueID)
        {
            UniqueID = uniqueID;
        }

        internal CheckOutLocatorProperties(Request request)
        {
            Request = request;
        }

        internal CheckOutLocatorProperties(Locator locator)
        {
            Locator = locator;
        }

        #endregion

        /// <summary>
        /// Document is checked before Locator, and a Document's ID serves as the locator ID.
        /// UniqueID and Request are not considered here; CheckOutLocator tests them afterwards.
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
