using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    /// <summary>
    /// Defines a message that indicates that a BarCode script command set the value of a keyword.
    /// </summary>
    [DataContract]
    public sealed class BarCodeSetKeywordValueMessage : UserVisibleMessage
    {
        /// <summary>
        /// Both the keyword type name and the value must not be null. Each is required in the data
        /// contract and both go into the text, in that order.
        /// </summary>
        public BarCodeSetKeywordValueMessage(string keywordTypeName, string keywordValue)
        {
            RContract.RequiresNotNull(keywordTypeName, nameof(keywordTypeName));
            RContract.RequiresNotNull(keywordValue, nameof(keywordValue));

            KeywordTypeName = keywordTypeName;
            KeywordValue = keywordValue;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                // The argument order must match the placeholders of the string resource: type name
                // first, then value.
                return Strings.GetString("STR_UC_BARCODE_KEYWORD_SET", KeywordTypeName, KeywordValue);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the name of the keyword type that was set.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string KeywordTypeName { get; private set; }

        /// <summary>
        /// Gets the value that was set.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string KeywordValue { get; private set; }

        #endregion
    }
}
