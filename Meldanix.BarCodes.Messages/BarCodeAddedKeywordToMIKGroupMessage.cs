using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    /// <summary>
    /// Defines a message that indicates that a BarCode command set the value of a keyword and added
    /// it to the MIK Group.
    /// </summary>
    [DataContract]
    public sealed class BarCodeAddedKeywordToMIKGroupMessage : UserVisibleMessage
    {
        /// <summary>
        /// The keyword value must not be null, because it is both required in the contract and
        /// formatted into the text.
        /// </summary>
        public BarCodeAddedKeywordToMIKGroupMessage(string keywordValue)
        {
            RContract.RequiresNotNull(keywordValue, nameof(keywordValue));

            KeywordValue = keywordValue;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                // The localized text names the value that was added, not the keyword type.
                return Strings.GetString("STR_UC_ADDMIKGKEYWORD", KeywordValue);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the value of the keyword that was added to the MIK Group.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string KeywordValue { get; private set; }

        #endregion
    }
}
