/*
 * A stateless message saying a patch code caused the back of a page to be deleted. Its text is one
 * fixed localized string.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class PatchCodeDeletedBackOfPageMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_DELETE_PATCH_CODE_BACK");
            }
        }

        #endregion
    }
}
