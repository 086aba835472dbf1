using Meldanix.Localization;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Integrations.EISWorkflowMessaging;

namespace Meldanix.Integrations.MessageBroker
{
    //================================================================
    /* The EISMessageItemTypeObjectFactory class implements the 
     * IOnBaseObjectFactory interface, which defines all the methods 
     * that allow EisGateway to operate upon all the objects and object 
     * types that are available to the WorkFlow EIS Module.
     */
    public class EISMessageItemTypeObjectFactory : IOnBaseObjectFactory    
    {
        // All of the methods defined in the interface need to be
        // implemented in the EISMessageItemTypeObjectFactory class, which is 
        // registered with the WorkFlow EIS Module as the supported Object Factory 
        // that defines methods appropriate for "EISMessageItemType".

        public EISCategory ObjectType
        {
            get { return EISCategory.EISMessageItem; }
        }

        // GetObject returns an IOnBaseObject interface object to EISGateway
        // when it is decided that the received OnBase/EISMessage object is 
        // an EISMessageItem.  
        public IOnBaseObject GetObject(Session session, IMessageGeneratorType msgType, long objectID)
        {
            // Rejects a zero ID and any message type whose operation is not in the EISMessageItem
            // category before loading anything.
            Guard.VerifyArgumentNotZero(objectID, "EIS Message Item");
            Guard.VerifyArgumentNotFalse(
                msgType.Operation.ObjectType == EISCategory.EISMessageItem,
                "Message Type does not belong to EISMessageItemType category.");

            // FromID may return null for an unknown ID. The guard below turns that into an
            // argument error instead of wrapping null.
            EISMessageItem eisMessageItem = EISMessageItem.FromID(session, objectID);

            Guard.VerifyArgumentNotNull(eisMessageItem, "EISMessageItem");
            return new EISMessageItemObject(objectID, eisMessageItem);
        }

        // GetOnBaseObjectName returns the string name of an EISMessageItem object which
        // will then be utilized by EventViewer
        public string GetOnBaseObjectName(string dataSourceName, long objectID)
        {
            // not really used.
            return "";
        }

        // GetOnBaseObjectTypeName returns the string name of an EISMessageItemType object which
        // will then be utilized by EventViewer
        public string GetOnBaseObjectTypeName(string dataSourceName, long objectType)
        {
            // Returns the same localized label whatever objectType is passed.
            return Strings.GetString("STR_RC_EISMESSAGEITEMTYPE");
        }
    }
}
