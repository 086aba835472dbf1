/*
 * A barcode-triggered page-deletion message that keeps just the page number in its base class. It
 * differs from the sibling discard messages only in the fixed localized string its Text returns.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeDiscardedKeywordBackMessage : PageDeletedByBarCodeMessage
    {
        public BarCodeDiscardedKeywordBackMessage(long pageNumber)
            : base(pageNumber)
        {
            // Nothing additional to do.
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_BARCODE_DISCARD_KEYWORD_BACK");
            }
        }

        #endregion
    }
}
