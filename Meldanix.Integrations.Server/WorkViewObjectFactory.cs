/*
 * Loads a WorkView object for message generation. The operation's ObjectID names the class, and
 * the objectID parameter names the object inside that class. Both providers come from the service
 * provider, and the result is wrapped, together with the object ID, in a WorkViewObject.
 */
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.WorkView;

namespace Meldanix.Integrations.Server
{
    public class WorkViewObjectFactory : IOnBaseObjectFactory
    {
        public EISCategory ObjectType { get { return EISCategory.WorkView; } }

        public IOnBaseObject GetObject(Core.Session session, IMessageGeneratorType msgType, long objectID)
        {
            Guard.VerifyArgumentNotZero(objectID, "wvRootObjectID");
            Guard.VerifyArgumentNotFalse(msgType.Operation.ObjectType == Integrations.Server.EISCategory.WorkView, "msgType.Operation.GetType == EISCategory.WorkView");
            // For example, an operation with ObjectID 7 and an objectID of 1001 looks up class 7
            // and then object 1001 in that class.
            long workViewClassID = msgType.Operation.ObjectID;

            IClass wvClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, workViewClassID);

            EISServiceUtil.VerifyArgumentNotNull(wvClass, "Workview class", workViewClassID);
            // The class is resolved first because GetObject takes the IClass instance, not just
            // its ID.
            IObject wvRootObj = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, wvClass, objectID, GetObjectFlags.LockNone);

            EISServiceUtil.VerifyArgumentNotNull(wvRootObj, string.Format("Cannot find workview object {0} in the class {1}", objectID, workViewClassID));

            WorkViewObject wvObj = new WorkViewObject(objectID, wvRootObj);

            return wvObj;
        }

        public string GetOnBaseObjectName(string dataSourceName, long objectID)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);
            // Names come through GetWVObjectNameFromID, not the document name lookup that the
            // other factories use.
            return dataAccess.GetWVObjectNameFromID(objectID);
        }

        public string GetOnBaseObjectTypeName(string dataSourceName, long objectType)
        {
            return Localization.Strings.GetString("STR_OS_WORKVIEW");
        }
    }
}
