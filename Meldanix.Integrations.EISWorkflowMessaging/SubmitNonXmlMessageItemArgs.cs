/*
 * Submission arguments for a non-XML payload. The base holds the raw item type, stream and
 * on-ramp. This class adds the item type the payload is normalized into, plus the normalize script
 * ID from the on-ramp options.
 */
using Meldanix.Types;
using System.IO;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public sealed class SubmitNonXmlMessageItemArgs : SubmitOnRampMessageItemArgs
    {
        #region Constructors
        public SubmitNonXmlMessageItemArgs(
            EISMessageItemType nonXmlMsgItemType,
            EISMessageItemType normalizedMsgItemType,
            Stream xmlStream,
            EisOnRamp onRamp)
            : base(nonXmlMsgItemType, xmlStream, onRamp)
        {
            Guard.VerifyArgumentNotNull(nonXmlMsgItemType, "NonXml EISMessageItemType is null.");

            this.NormalizedMessageItemType = normalizedMsgItemType;
        }
        #endregion Constructors

        #region Properties

        public EISMessageItemType NormalizedMessageItemType { get; private set; }

        public long NormalizeScriptID
        {
            // Read from the on-ramp options on each access.
            get { return this.EisOnRamp.OnRampOptions.NormalizeScriptID; }
        }
        #endregion Properties
    }

}
