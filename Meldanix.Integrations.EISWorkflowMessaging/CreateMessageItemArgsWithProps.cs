using System.Collections.Generic;
using System.IO;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Non OnRamp MessageItem arguements
    /// </summary>
    internal class CreateMessageItemArgsWithProps : CreateMessageItemArgs
    {
        #region Fields

        /// <summary>
        /// May be null; StoreMessageItemProperties would then throw on access.
        /// </summary>
        private EisMessageItemProperties _msgItemPropertyList;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Carries an explicit property list for items that do not come from an on-ramp.
        /// </summary>
        internal CreateMessageItemArgsWithProps(EISMessageItemType msgItemType, Stream xmlStream, long transformSourceID, EisMessageItemProperties propertiesList)
            : base(msgItemType, xmlStream, transformSourceID)
        {
            _msgItemPropertyList = propertiesList;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// List of Message Item Properties tracked on the message
        /// </summary>
        public override EisMessageItemProperties MessageItemProperties
        {
            get { return _msgItemPropertyList; }
        }

        /// <summary>
        /// Flag to indicate that the Message Item Properties should be stored
        /// </summary>
        public override bool StoreMessageItemProperties
        {
            get
            {
                // Properties are stored only when the list has entries.
                return this.MessageItemProperties.HasItems();
            }
        }

        #endregion Public Properties
    }
}
