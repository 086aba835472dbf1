/*
 * A stateless message announcing the start of barcode processing. It takes no arguments, has no
 * data members, and its text is one fixed localized string.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeProcessingStartedMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_BARCODE_START");
            }
        }

        #endregion
    }
}
