/*
 * Reports that a barcode value triggered an auto-fill keyword set and keeps the keyword value that
 * did so. The value is required, set once in the constructor and serialized. It is the only
 * argument inserted into the localized text.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeTriggeredAutoFillKeywordSetMessage : UserVisibleMessage
    {
        public BarCodeTriggeredAutoFillKeywordSetMessage(string keywordValue)
        {
            RContract.RequiresNotNull(keywordValue, nameof(keywordValue));

            KeywordValue = keywordValue;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                // The value is passed to the template as given, with no trimming or formatting, so
                // an empty string yields the template with an empty slot.
                return Strings.GetString("STR_UC_BARCODE_AUTOFILL_KEYWORDADDED", KeywordValue);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the value of the keyword that was set.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string KeywordValue { get; private set; }

        #endregion
    }
}
