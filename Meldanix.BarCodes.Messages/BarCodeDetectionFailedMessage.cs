/*
 * Reports that barcode detection on a page threw. The exception is kept as a serializable
 * ExceptionDetail rather than the Exception itself, so the message can be sent through a data
 * contract. The user text shows only the exception's message inside a localized template.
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
    public sealed class BarCodeDetectionFailedMessage : UserVisibleMessage
    {
        public BarCodeDetectionFailedMessage(long pageNumber, Exception exception)
        {
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            RContract.RequiresNotNull(exception, nameof(exception));

            PageNumber = pageNumber;
            // The page is checked and stored before the exception is captured. Text later reads
            // only the Message of this ExceptionDetail.
            ExceptionDetail = new ExceptionDetail(exception);
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_BAR_CODE_DETECTION_FAILED", ExceptionDetail.Message);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Retrieves details about the exception that caused this failed detection.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ExceptionDetail ExceptionDetail { get; private set; }

        #endregion
    }
}
