using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    /// <summary>
    /// Defines a message that indicates that a BarCode command started a MIK Group with the value
    /// of the specified keyword.
    /// </summary>
    [DataContract]
    public sealed class BarCodeStartedMIKGroupMessage : UserVisibleMessage
    {
        /// <summary>
        /// The keyword value must not be null. An empty string passes the check.
        /// </summary>
        public BarCodeStartedMIKGroupMessage(string keywordValue)
        {
            // The value is required both here and in the data contract, so the formatted text
            // always has its argument.
            RContract.RequiresNotNull(keywordValue, nameof(keywordValue));

            KeywordValue = keywordValue;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_BARCODE_MIKG_START", KeywordValue);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the value of the keyword that was used to start the MIK Group.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string KeywordValue { get; private set; }

        #endregion
    }
}
