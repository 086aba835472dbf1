/*
 * Reads an external object for a WorkView class through an XML data manager that the injected
 * factory supplies for the session and class, and wraps the returned attribute values in a live
 * object. The string overload turns a composite key into a numeric base ID and then follows the
 * numeric path. When the data manager returns no attributes, null is returned. The three
 * capability checks each report false, so this reader only reads.
 */
using Meldanix.Common;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.XmlDataMapping;
using System;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// ExternalObjectDataAccess which obtains an objects data by LOB Broker(Trek).
    /// </summary>
    /// <remarks>Queries the external object using TREk's XML services.</remarks>
    internal class ExternalLOBBrokerObjectDataAccess 
        : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
    {
        private readonly ILobDataManagerFactory _lobDataManagerFactory;

        internal ExternalLOBBrokerObjectDataAccess(
            IClass wvClass,
            IClassProvider classProvider,
            IAttributeProvider attributeProvider,
            IObjectFacade objectFacade,
            IServiceAccessPrivate serviceAccess,
            ILobDataManagerFactory lobDataManagerFactory,
            IObjectProvider objectProvider,
            ILegacyWorkView legacyWorkView)
            : base(wvClass, classProvider, attributeProvider, objectFacade, serviceAccess, objectProvider, legacyWorkView)
        {
            _lobDataManagerFactory = lobDataManagerFactory;
        }

        public IObject GetObject(Meldanix.ISession session, long id, GetObjectFlags getMode)
        {
            // Its return value is ignored, so this reader does not auto-extend the object it
            // returns.
            CheckAllowAutoExtend(session, getMode);

            LogGetExternalObjectEntry(session, "LOB Broker Sourced", WVClass, id);

            // The cast requires the manager built for this class to implement IXmlDataManager; any
            // other manager type raises InvalidCastException here.
            var lobDataManager = (IXmlDataManager)_lobDataManagerFactory.GetLobDataManager(session, WVClass);

            IAttributeValueList attributes = lobDataManager.GetObjectData(id, false);

            // Null attributes mean the broker has no data for this id, so the caller gets null
            // rather than an empty object.
            if (attributes == null)
            {
                return null;
            }

            // The instance receives id for its first two identifier arguments and 0L for the
            // third, with the session user and local clock as audit values; only the attribute
            // values come from the broker.
            IObjectInstance instance = ObjectFactory.CreateObjectInstance(session,
                                                                          id,
                                                                          id,
                                                                          0L,
                                                                          session.User.Name,
                                                                          DateTime.Now,
                                                                          ObjectStatus.Live,
                                                                          attributes);

            // The wrapper gets an empty string, this class's ID, zeros for the other numeric
            // fields and Live status, and it holds the instance built above.
            return ObjectFactory.CreateObject(session,
                                              id,
                                              string.Empty,
                                              0L,
                                              WVClass.ID,
                                              session.User.Name,
                                              DateTime.Now,
                                              0L,
                                              0L,
                                              ObjectStatus.Live,
                                              instance);
        }

        public bool CanCreateObjectType() => false;

        public bool CanUpdateObjectType() => false;

        public bool CanDeleteObjectType() => false;

        public IObject GetObject(Meldanix.ISession session, string objectCompositeKey, GetObjectFlags getMode)
        {
            // The key is resolved to a base ID, which may be created during the call; the numeric
            // overload then does the read with getMode unchanged.
            long objectID = ServiceAccess.CompositeKeyService.GetOrCreateExternalObjectBaseID(session, WVClass, objectCompositeKey);
            return GetObject(session, objectID, getMode);
        }
    }
}
