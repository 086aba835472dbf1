/*
 * Loads read-only objects of a class whose data comes from a configured Unity script rather than
 * from stored rows. A lookup by composite key first resolves the key to a numeric id. The id
 * lookup then logs the request, calls the private builder and, when allowed, auto-extends the
 * result. The builder finds the class's RetrieveExternalObject script and runs it through the
 * Unity script service with a descriptor. It then wraps the returned values in an object instance
 * and an object.
 */
namespace Meldanix.WorkView.Core.Data
{
  using System;
  using System.Linq;

  using Meldanix.WorkView.Core.Facades;
  using Meldanix.WorkView.Core.Unity;
  using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
  using Meldanix.WorkView.Data;
  using Meldanix.WorkView.Providers;
  using Meldanix.WorkView.Services;

  internal class ExternalUnityScriptObjectDataAccess : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
  {
    /// <summary>
    /// Kept here as well as passed to the base, because the script descriptor is built with it.
    /// </summary>
    private readonly ILegacyWorkView _legacyWorkView;
    private readonly IServiceAccess _serviceAccess;

    internal ExternalUnityScriptObjectDataAccess(
      IClass wvClass,
      IClassProvider classProvider,
      IAttributeProvider attributeProvider,
      IObjectFacade objectFacade,
      IServiceAccessPrivate serviceAccess,
      IObjectProvider objectProvider,
      ILegacyWorkView legacyWorkView)
      : base(wvClass, classProvider, attributeProvider, objectFacade, serviceAccess, objectProvider, legacyWorkView)
    {
      this._legacyWorkView = legacyWorkView;
      _serviceAccess = serviceAccess;
    }

    /// <summary>
    /// Both service properties read through the service access on each call instead of holding the
    /// service in a field.
    /// </summary>
    private IUnityScriptService UnityScriptService
    {
      get { return _serviceAccess.UnityScriptService; }
    }

    private IObjectService ObjectService
    {
      get { return _serviceAccess.ObjectService; }
    }


    /// <summary>
    /// Throws when the class has no RetrieveExternalObject script, or when that script's operation
    /// id for the session's data source is zero or below. Returns null when the script runs but
    /// sets no external object. If several such scripts exist, the first one found is used.
    /// </summary>
    private IObject GetObject(ISession session, IClass wvClass, long id, GetObjectFlags getMode)
    {
      IObject obj = null;
      IUnityScript script = wvClass.UnityScripts.FirstOrDefault(o => o.ScriptType == UnityScriptType.RetrieveExternalObject);
      if (script == null)
      {
        throw new Exception("Unity script not configured for script-filled class: " + wvClass.Name);
      }
      long operationID = script.GetUnityOperationID(session.DataSourceName);
      if (operationID > 0)
      {
        IApplication app = UnityScriptService.GetApplication(session, wvClass);

        // The descriptor carries the application, class and requested id into the script run, and
        // its ExternalObject property is read for the result once the script has executed.
        var unityScriptDescriptor = new WorkViewGetExternalObjectScriptDescriptor(session, _legacyWorkView)
        {
          Application = app,
          Class = wvClass,
          ObjectID = id
        };

        UnityScriptService.ExecuteUnityScript(session, operationID, unityScriptDescriptor, UnityScriptType.RetrieveExternalObject);

        if (unityScriptDescriptor.ExternalObject != null)
        {
          ExternalObject _extObject = unityScriptDescriptor.ExternalObject;

          // The requested id serves as both object id and root id. For id 42 the instance gets
          // object and root id 42 at revision 0, stamped with the session user and DateTime.Now,
          // and takes the script's values.
          ObjectInstance _data = new ObjectInstance(
            session,
            id, // objectID
            id,
            0,
            session.User.Name,
            DateTime.Now,
            ObjectStatus.ObjectIsValid,
            _extObject.Values,
            LegacyWorkView);
          

          // The object reuses the same id, with an empty name, no parent, the class id, zero write
          // status and status id, and holds the instance built above.
          obj = ObjectService.Initialize(session, id, string.Empty, 0,
            wvClass.ID, session.User.Name, DateTime.Now, 0, 0, ObjectStatus.ObjectIsValid, _data);
        }
      }
      else
      {
        throw new  Exception("Unity script operationID not configured for Unity Script-Sourced class: " + wvClass.Name);
      }
      return obj;
    }

    public IObject GetObject(ISession session, long id, GetObjectFlags getMode)
    {
      // Log entry
      this.LogGetExternalObjectEntry(session, "Unity Script Sourced", WVClass, id);

      IObject obj = GetObject(session, WVClass, id, getMode);      
      // Auto-extension runs only on a found object, and only when CheckAllowAutoExtend permits it
      // for this session and mode.
      if(obj != null && CheckAllowAutoExtend(session,getMode))
      {
        AutoExtendExternalObject(session, obj);
      }
      return obj;
    }

    /// <summary>
    /// All three capability checks return false, so objects served here can only be read.
    /// </summary>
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

    public IObject GetObject(ISession session, string objectCompositeKey, GetObjectFlags getMode)
    {
      // The composite key is mapped to a numeric id, creating one if the key has none yet, and the
      // id lookup does the rest.
      long id = ServiceAccess.CompositeKeyService.GetOrCreateExternalObjectBaseID(session, WVClass, objectCompositeKey);
      return GetObject(session, id, getMode);
    }
  }
}
