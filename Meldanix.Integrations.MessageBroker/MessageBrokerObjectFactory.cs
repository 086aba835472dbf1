/*
 * Chooses implementations by object category. For EISMessageItem it builds a new
 * EISMessageItemTypeObjectFactory or OnBaseEISMessageItemType on every call, and every other
 * category is delegated to OnBaseObjectFactory.
 */
using Meldanix.Integrations.Server;
using Meldanix.Core;

namespace Meldanix.Integrations.MessageBroker
{
    /* This class returns the proper OnBaseObject, IOnBaseType instance 
     * based on the selected Source Type.
     */
    //================================================================
    public class MessageBrokerObjectFactory
    {
        //--------------------------------------------------
        public static IOnBaseObjectFactory GetOnBaseObjectFactory(EISCategory objectType)
        {
            IOnBaseObjectFactory objFactory = null;

            // Only this one category is handled here, and every other value is passed through
            // unchanged.
            if (objectType == EISCategory.EISMessageItem)
            {
                objFactory = new EISMessageItemTypeObjectFactory();
            }
            else
            {
                return OnBaseObjectFactory.GetOnBaseObjectFactory(objectType);
            }

            return objFactory;
        }

        //--------------------------------------------------
        public static IOnBaseType GetOnBaseType(Session session, IMessageGeneratorType messagingType)
        {
            IOnBaseType obType = null;

            // The category comes from the message type's operation rather than from a separate
            // argument.
            if (messagingType.Operation.ObjectType == EISCategory.EISMessageItem)
            {
                obType = new OnBaseEISMessageItemType(session, messagingType);
            }
            else
            {
                return OnBaseObjectFactory.GetOnBaseType(session, messagingType);
            }

            return obType;
        }
    }
}
