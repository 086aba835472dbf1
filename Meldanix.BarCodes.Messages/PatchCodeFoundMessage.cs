/*
 * Reports a patch code found on a page, storing both the BarCode and the page number for
 * serialization. The user text names only the patch code's type.
 */
using System;
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class PatchCodeFoundMessage : UserVisibleMessage
    {
        public PatchCodeFoundMessage(BarCode patchCode, long pageNumber)
        {
            if (patchCode == null)
                throw new ArgumentNullException(nameof(patchCode));
            // The null check runs first so Type is never read on null. Only barcodes whose Type
            // reports IsPatchCode are accepted, and the page number is checked after that.
            if (!patchCode.Type.IsPatchCode)
                throw new ArgumentException($@"{patchCode.Type} is not a patch code type.");
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));

            PatchCode = patchCode;
            PageNumber = pageNumber;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_PATCHCODEFOUND", PatchCode.Type.Name);
            }
        }

        #endregion

        #region Accessors

        [DataMember]
        public BarCode PatchCode { get; private set; }

        #endregion
    }
}
