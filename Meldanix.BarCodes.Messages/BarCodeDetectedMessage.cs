/*
 * Reports a barcode found on a page and carries the BarCode so it can be serialized. The text is
 * built from the barcode's type name, position and value. The static
 * TranslateBarCodeDetectedMessage helper is also called by the checksum-failure message, so both
 * render a barcode identically.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeDetectedMessage : UserVisibleMessage
    {
        public BarCodeDetectedMessage(long pageNumber, BarCode barCode)
        {
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            RContract.RequiresNotNull(barCode, nameof(barCode));

            PageNumber = pageNumber;
            BarCode = barCode;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return TranslateBarCodeDetectedMessage(BarCode);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Retrieves the BarCode that this message represents.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BarCode BarCode { get; private set; }

        #endregion

        internal static string TranslateBarCodeDetectedMessage(BarCode barCode)
        {
            // X and Y are formatted to two decimals in the current culture, so 12.5 becomes
            // "12.50", or "12,50" under a comma-decimal culture. They are then passed with the
            // type name and value to the localized template.
            return Strings.GetString("STR_BARCODEDETECTED", barCode.Type.Name,
                barCode.Location.X.ToString("0.00", CultureInfo.CurrentCulture),
                barCode.Location.Y.ToString("0.00", CultureInfo.CurrentCulture),
                barCode.Value);
        }
    }
}
