/*
 * Carries the inputs for creating one message item: its type, the XML payload stream and an
 * optional source item ID. It also carries a property list and a flag saying whether that list is
 * stored. Derived argument types override those two virtual properties to supply real properties.
 */
using System;
using System.IO;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class CreateMessageItemArgs
    {
        #region Fields
        private Lazy<EisMessageItemProperties> _msgItemPropertyList;
        #endregion Fields

        #region Constructors
        public CreateMessageItemArgs(EISMessageItemType msgItemType, Stream xmlStream, long transformSourceID = 0)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(msgItemType, "EISMessageItemType is null.");
            Meldanix.Types.Guard.VerifyArgumentNotNull(xmlStream, "XmlMessageStream is null.");

            this.EisMessageItemType = msgItemType;
            this.XmlMessageStream = xmlStream;
            this.TransformSourceMessageItemID = transformSourceID;

            // The list is built only on the first read of MessageItemProperties, and the same
            // instance is returned after that, so entries callers add to it stay in place.
            _msgItemPropertyList = new Lazy<EisMessageItemProperties>(() =>
            {
                return new EisMessageItemProperties();
            });
        }
        #endregion Constructors

        #region Properties
        public EISMessageItemType EisMessageItemType { get; private set; }

        public long TransformSourceMessageItemID { get; private set; }

        public Stream XmlMessageStream { get; private set; }

        virtual public EisMessageItemProperties MessageItemProperties
        {
            get
            {
                return _msgItemPropertyList.Value;
            }
        }

        virtual public bool StoreMessageItemProperties
        {
            get
            {
                return false;
            }
        }
        #endregion Properties
    }
}
