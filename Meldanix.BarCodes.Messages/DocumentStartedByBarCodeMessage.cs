/*
 * A stateless message saying a barcode started a new document. It has no data members, and its
 * text is one fixed localized string.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class DocumentStartedByBarCodeMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_SEPBARCODE");
            }
        }

        #endregion
    }
}
