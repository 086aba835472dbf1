/*
 * Reports that a barcode script failed to run, capturing the thrown exception as a serializable
 * ExceptionDetail.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeScriptFailedMessage : UserVisibleMessage
    {
        public BarCodeScriptFailedMessage(Exception exception)
        {
            RContract.RequiresNotNull(exception, nameof(exception));
            ExceptionDetail = new ExceptionDetail(exception);
        }

        #region Accessors

        [DataMember]
        public ExceptionDetail ExceptionDetail { get; private set; }

        #endregion
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                // Both slots of the template come from the captured exception. For example, a
                // FormatException supplies its full type name "System.FormatException" and its
                // message text.
                return Strings.GetString("STR_BCSCRIPT_FAILEDRUN", ExceptionDetail.Type, ExceptionDetail.Message);
            }
        }

        #endregion
    }
}
