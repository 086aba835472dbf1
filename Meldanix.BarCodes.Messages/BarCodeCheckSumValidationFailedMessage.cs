/*
 * Builds a warning-level user message for a barcode on a given page that was read but whose
 * checksum did not validate. Its text reuses the barcode description from BarCodeDetectedMessage
 * and puts a localized invalid-checksum prefix in front of it. As a result, the detected message
 * and the failed-checksum message describe a barcode the same way.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeCheckSumValidationFailedMessage : UserVisibleMessage
    {
        public BarCodeCheckSumValidationFailedMessage(long pageNumber, BarCode barCode)
        {
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            if (barCode == null)
                throw new ArgumentNullException(nameof(barCode));
            // Only a barcode whose checksum failed may be wrapped; one that reports a valid
            // checksum is rejected with ArgumentException.
            if (barCode.IsCheckSumValid)
                throw new ArgumentException("The checksum is actually valid.", nameof(barCode.IsCheckSumValid));

            PageNumber = pageNumber;
            BarCode = barCode;
        }

        #region UserVisibleMessage Implementation

        /// <summary>
        /// IsWarning is fixed to true for every instance of this type.
        /// </summary>
        public override bool IsWarning
        {
            get
            {
                return true;
            }
        }

        public override string Text
        {
            get
            {
                // The localized prefix and the shared barcode description are joined by one space.
                return FString.Format($"{Strings.GetString("STR_UC_INVALID_CHECKSUM")} { BarCodeDetectedMessage.TranslateBarCodeDetectedMessage(BarCode)}", CultureInfo.CurrentCulture);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Retrieves the BarCode that this failure represents.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BarCode BarCode { get; private set; }

        #endregion
    }
}
