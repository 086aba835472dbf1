/*
 * Loads read-only objects of a class whose attribute values come from a WCF data manager for that
 * class. The id lookup logs the request, asks the manager for the object's data, and builds an
 * object instance and an object around it through ObjectFactory. A composite-key lookup resolves
 * the key to an id first. Create, update and delete are all reported as unsupported.
 */
namespace Meldanix.WorkView.Core.Data
{
  using System;

  using Meldanix.WorkView.Core.Facades;
  using Meldanix.WorkView.Data;
  using Meldanix.WorkView.Providers;
  using Meldanix.WorkView.Services;
  using Meldanix.WorkView.XmlDataMapping;

  internal class ExternalWCFObjectDataAccess : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
  {
    private readonly IWcfDataManagerFactory _wcfDataManagerFactory;

    internal ExternalWCFObjectDataAccess(
      IClass wvClass,
      IClassProvider classProvider,
      IAttributeProvider attributeProvider,
      IObjectFacade objectFacade,
      IServiceAccessPrivate serviceAccess,
      IWcfDataManagerFactory wcfDataManagerFactory,
      IObjectProvider objectProvider,
      ILegacyWorkView legacyWorkView)
      : base(wvClass, classProvider, attributeProvider, objectFacade, serviceAccess, objectProvider, legacyWorkView)
    {
      _wcfDataManagerFactory = wcfDataManagerFactory;
    }

    public IObject GetObject(ISession session, long id, GetObjectFlags getMode)
    {
      IObject obj = null;
      // Decided before the remote call, but applied only to an object that was actually built.
      bool autoExtend = CheckAllowAutoExtend(session, getMode);

      // Log entry
      this.LogGetExternalObjectEntry(session, "Web Service Sourced", WVClass, id);
      var data = _wcfDataManagerFactory.GetWcfDataManager(session, WVClass).GetObjectData(id, false);

      // No data for the id yields null, and neither an instance nor auto-extension is attempted.
      if (data == null)
      {
        return null;
      }

      // The id is reused as root id at revision 0, stamped with the session user and the current
      // time.
      var objectInstance = ObjectFactory.CreateObjectInstance(
        session,
        objectId: id, // objectID
        objectInstanceId: id, // rootID
        revisionId: 0,
        revisionBy: session.User.Name,
        revisionDate: DateTime.Now,
        activeStatus: ObjectStatus.ObjectIsValid,
        attributeValues: data);

      obj = ObjectFactory.CreateObject(
        session,
        objectId: id,
        objectName: string.Empty,
        parentObjId: 0,
        classId: WVClass.ID,
        createdBy: session.User.Name,
        createdDate: DateTime.Now,
        writeStatus: 0,
        statusID: 0,
        activeStatus: ObjectStatus.ObjectIsValid,
        instanceData: objectInstance);

      if (autoExtend)
      {
        AutoExtendExternalObject(session, obj);
      }

      return obj;
    }

    public IObject GetObject(ISession session, string objectCompositeKey, GetObjectFlags getMode)
    {
      long id = ServiceAccess.CompositeKeyService.GetOrCreateExternalObjectBaseID(session, WVClass, objectCompositeKey);
      return GetObject(session, id, getMode);
    }

    public bool CanCreateObjectType()
    {
      return false;
    }

    public bool CanUpdateObjectType()
    {
      return false;
    }

    public bool CanDeleteObjectType()
    {
      return false;
    }
  }
}
