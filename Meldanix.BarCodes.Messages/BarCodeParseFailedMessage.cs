/*
 * Reports a barcode parse failure with a fixed localized caption. The causing exception is
 * captured as an ExceptionDetail, but none of its content appears in the user text.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Meldanix.Localization;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeParseFailedMessage : UserVisibleMessage
    {
        public BarCodeParseFailedMessage(Exception exception)
        {
            RContract.RequiresNotNull(exception, nameof(exception));
            ExceptionDetail = new ExceptionDetail(exception);
        }

        #region Accessors

        /// <summary>
        /// This property has no DataMember attribute, so the DataContract serializer skips it and
        /// it is null on a deserialized copy.
        /// </summary>
        public ExceptionDetail ExceptionDetail { get; private set; }

        #endregion

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STRCAP_PARSEFIELDERROR");
            }
        }

        #endregion
    }
}
