/*
 * A page-deletion message from barcode processing that adds no data beyond the base page number.
 * Only the localized string returned by Text distinguishes it from the other discard messages.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeDiscardedDocumentTypeMessage : PageDeletedByBarCodeMessage
    {
        public BarCodeDiscardedDocumentTypeMessage(long pageNumber)
            : base(pageNumber)
        {
            // Nothing additional to do.
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_BARCODE_DISCARD_DOCTYPE_PAGE");
            }
        }

        #endregion
    }
}
