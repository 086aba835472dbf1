/*
 * Reports that patch code detection on a page threw, mirroring the barcode detection failure
 * message. The exception is held as a serializable ExceptionDetail. Only its message is shown,
 * inside a localized template.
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
    public sealed class PatchCodeDetectionFailedMessage : UserVisibleMessage
    {
        public PatchCodeDetectionFailedMessage(long pageNumber, Exception exception)
        {
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            RContract.RequiresNotNull(exception, nameof(exception));

            PageNumber = pageNumber;
            // Text reads only the Message of this captured detail; the type and stack trace are
            // kept for serialization but not displayed.
            ExceptionDetail = new ExceptionDetail(exception);
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_PATCH_CODE_DETECTION_FAILED", ExceptionDetail.Message);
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
