namespace Meldanix.Unity.ECommerce
{
    using System.Collections.Generic;

    /// <summary>
    ///     Contains the information used to generate the CustomDataElement for eCommerce PlugIns.
    /// </summary>
    public sealed class ECommerceGenerateCustomDataElementEventArgs : ECommerceEventArgs
    {
        /// <summary>
        ///     Gets a dictionary that represents a <c>CustomData</c> element that is submitted as a component of a transaction submission to a merchant processor.
        /// </summary>
        public Dictionary<string, string> CustomDataElement { get; }

        /// <summary>
        ///     Gets the transaction id either an Order ID or an Enterprise ID.
        /// </summary>
        public string TransactionID { get; }

        internal ECommerceGenerateCustomDataElementEventArgs(DocumentList documents, string transactionID)
            : base(documents)
        {
            // Null and empty transaction IDs are both rejected before any state is set.
            if (string.IsNullOrEmpty(transactionID))
            {
                throw ArgumentExceptions.StringNullOrEmpty("transactionID", transactionID);
            }

            TransactionID = transactionID;
            // Starts empty per event so handlers fill in their own entries; the dictionary itself
            // cannot be replaced.
            CustomDataElement = new Dictionary<string, string>();
        }
    }
}
