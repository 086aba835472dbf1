namespace Meldanix.Unity.ECommerce
{
    using System;
    using Event;

    /// <summary>
    ///     A base class that forms the basis of the eCommerce event arguments.
    /// </summary>
    public abstract class ECommerceEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets a collection of <see cref="Document"/>, representing the documents being ordered.
        /// </summary>
        public DocumentList Documents { get; }

        /// <summary>
        ///     Initializes an instance of the <see cref="ECommerceEventArgs"/> class using a collection of <see cref="Document"/>
        ///     representing the documents being ordered.
        /// </summary>
        /// <param name="documents">The collection of the <see cref="Document"/>, representing the documents being ordered.</param>
        /// <exception cref="ArgumentNullException"><c>documents</c> cannot be <c>null</c>.</exception>
        protected ECommerceEventArgs(DocumentList documents)
        {
            // Rejects null so every derived event args can use Documents without checking.
            if (documents == null)
            {
                throw ArgumentExceptions.ObjectNull("documents");
            }

            Documents = documents;
        }
    }
}
