/*
 * Arguments for a message item arriving through an on-ramp, which supplies both the item's
 * properties and whether they are stored.
 */
using Meldanix.Types;
using System.IO;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class SubmitOnRampMessageItemArgs : CreateMessageItemArgs
    {
        #region Constructors

        /// <summary>
        /// parentMessageItemID is passed to the base as its transform source ID.
        /// </summary>
        public SubmitOnRampMessageItemArgs(EISMessageItemType msgItemType, Stream xmlStream, EisOnRamp onRamp, long parentMessageItemID = 0)
            : base(msgItemType, xmlStream, parentMessageItemID)
        {
            Guard.VerifyArgumentNotNull(onRamp, "EisOnRamp is null");

            this.EisOnRamp = onRamp;
        }
        #endregion Constructors

        #region Properties

        public EisOnRamp EisOnRamp { get; private set; }

        override public EisMessageItemProperties MessageItemProperties
        {
            get
            {
                // Builds a new list on every read, so changes made to a returned list are not seen
                // on the next read.
                return this.EisOnRamp.GenerateMessageItemProperties();
            }
        }

        override public bool StoreMessageItemProperties
        {
            get
            {
                return this.EisOnRamp.OnRampOptions.IsMsgPropertiesSupported;
            }
        }
        #endregion Properties
    }
}
