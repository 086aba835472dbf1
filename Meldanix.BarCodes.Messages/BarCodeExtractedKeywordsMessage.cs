/*
 * A stateless progress message announcing keyword extraction from barcodes. It has no constructor
 * arguments or data members, and its text is one localized string looked up on each read.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeExtractedKeywordsMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_EXTRACTINGKEYWORDS");
            }
        }

        #endregion
    }
}
