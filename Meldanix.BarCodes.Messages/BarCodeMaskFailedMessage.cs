/*
 * Reports that a barcode mask could not be applied for a named keyword type. The keyword type name
 * is required and appears in the localized text. The exception is optional and, when given, is
 * kept only as serializable detail that Text never shows.
 */
using System;
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeMaskFailedMessage : UserVisibleMessage
    {
        public BarCodeMaskFailedMessage(string keywordTypeName, Exception exception)
        {
            RContract.RequiresNotNull(keywordTypeName, nameof(keywordTypeName));

            KeywordTypeName = keywordTypeName;
            // A null exception is accepted and leaves ExceptionDetail null; matching that, its
            // DataMember below is not marked IsRequired.
            if (exception != null)
            {
                ExceptionDetail = new System.ServiceModel.ExceptionDetail(exception);
            }
        }

        #region Accessors

        [DataMember(IsRequired = true)]
        public string KeywordTypeName { get; private set; }

        [DataMember]
        public System.ServiceModel.ExceptionDetail ExceptionDetail { get; private set; }

        #endregion

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_BC_MASK_INVALID", KeywordTypeName);
            }
        }

        #endregion
    }
}
