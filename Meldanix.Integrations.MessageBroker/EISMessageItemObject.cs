using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.EISWorkflowMessaging;

namespace Meldanix.Integrations.MessageBroker
{
    /* The EISMessageItemObject is used to describe an EISMessageItem object instance.
     * This will be returned by the EISMessageItemTypeObjectFactory class 
     * upon a call to GetObject.
     */
    //================================================================
    public class EISMessageItemObject : MBOnBaseObjectBase
    {
        // The object type should be the enum value that represents the OnBase
        // object type that this object represents.

        public EISMessageItem MessageItem
        {
            get;
            private set;
        }
        /// <summary>
        /// The base is given EISCategory.EISMessageItem, so the base object's
        /// category matches the factory's ObjectType.
        /// </summary>
        public EISMessageItemObject(long id, EISMessageItem doc) : base(id, EISCategory.EISMessageItem )
        {
            MessageItem = doc;
        }

        // GetMsgContent returns an IMessageContent interface object to EisGateway
        // when the operation defined in the Message Type points to this object type.
        public override IMessageContent GetMessageContent(
          Session session,
          IMessageGeneratorType msgType,
          SerializerOptions arguments = null)
        {
            // Although we could overload the EISMessageItemSerializer, we may have to add more code to it, so we'll separate logic now.
            return new EISMessageItemSerializer(session, msgType, MessageItem, arguments);
        }
    }
}
