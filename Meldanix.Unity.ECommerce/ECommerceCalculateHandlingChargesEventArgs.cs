namespace Meldanix.Unity.ECommerce
{
    /// <summary>
    ///     Contains the information used for calculating handling charges.
    /// </summary>
    public sealed class ECommerceCalculateHandlingChargesEventArgs : ECommerceEventArgs
    {
        /// <summary>
        ///     Gets or sets the combined convenience charges for every document in the <see cref="ECommerceEventArgs.Documents"/> collection.
        /// </summary>
        public decimal ConvenienceCharge { get; set; }

        /// <summary>
        ///     Gets or sets the combined service charges for every document in the <see cref="ECommerceEventArgs.Documents"/> collection.
        /// </summary>
        public decimal HandlingCharge { get; set; }

        /// <summary>
        ///     Gets the subtotal of the charges for the documents in the <see cref="ECommerceEventArgs.Documents"/> collection.
        /// </summary>
        public decimal SubTotal { get; }

        internal ECommerceCalculateHandlingChargesEventArgs(DocumentList documents, decimal subTotal)
            : base(documents)
        {
            // SubTotal is fixed at construction; scripts adjust only the convenience and handling
            // charges.
            SubTotal = subTotal;
        }
    }
}
