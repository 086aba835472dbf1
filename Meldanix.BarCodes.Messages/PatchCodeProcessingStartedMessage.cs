/*
 * A stateless message announcing the start of patch code processing. Its text is a single
 * localized string with no arguments.
 */
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class PatchCodeProcessingStartedMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_PATCH_CODE_STARTED");
            }
        }

        #endregion
    }
}
