using Meldanix.WorkView;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Core.Facades;

namespace Meldanix.WorkView.Core
{
  #region BasicDataObjectContainer Class
  /// <summary>
  /// Class that contains a data object.
  /// The data object is wrapped in this class so that the cast operation in the IClassTriggerManager interface
  /// does not have to be specified explicitly.
  /// </summary>
  public class BasicDataObjectContainer<Tdataobject> where Tdataobject : Meldanix.Data.DataObject
  {
    /// <summary>
    /// Never null; the constructor rejects null.
    /// </summary>
    private Tdataobject dataObject;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dataObject">The data object to contain</param>
    public BasicDataObjectContainer(Tdataobject dataObject)
    {
      Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataObject");
      
      this.dataObject = dataObject;
    }

    /// <summary>
    /// The data object that was passed to the constructor.
    /// </summary>
    public Tdataobject DataObject
    {
      get
      {
        return dataObject;
      }
    }

    /// <summary>
    /// Makes format-preserving copy of the data object contained within this container.
    /// </summary>
    public Tdataobject GetDataObjectCopy()
    {
      // Returns a clone, so changes to the copy do not reach the contained object.
      return (Tdataobject)this.dataObject.Clone();
    }

  }
  #endregion

  #region ClassTriggerManagerFactory Class
  /// <summary>
  /// A Core-implemented class that implements IClassTriggerManagerFactory, which provides a way for services
  /// to get the Core implementation of instantiating new IClassTriggerManager objects based on ObjectID.
  /// </summary>
  internal class ClassTriggerManagerFactory : IClassTriggerManagerFactory
  {
    /// <summary>
    /// All five dependencies are checked for null up front and handed to every manager this factory
    /// creates.
    /// </summary>
    private IProviderAccess _providerAccess;
    private IDataObjectHelper _dataObjectHelper;
    private ILegacyWorkView _legacyWorkView;
    private IObjectFacade _objectFacade;
    private IEquationProcessorFactory _equationProcessorFactory;

    #region Constructors

    public ClassTriggerManagerFactory(IProviderAccess providerAccess,
      IDataObjectHelper dataObjectHelper, ILegacyWorkView legacyWorkView, IObjectFacade objectFacade,
      IEquationProcessorFactory equationProcessorFactory)
    {
      Meldanix.Common.Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
      Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      Meldanix.Common.Guard.VerifyArgumentNotNull(legacyWorkView, "legacyWorkView");
      Meldanix.Common.Guard.VerifyArgumentNotNull(objectFacade, "objectFacade");
      Meldanix.Common.Guard.VerifyArgumentNotNull(equationProcessorFactory, "equationProcessorFactory");
      
      this._providerAccess = providerAccess;
      this._dataObjectHelper = dataObjectHelper;
      this._legacyWorkView = legacyWorkView;
      this._objectFacade = objectFacade;
      this._equationProcessorFactory = equationProcessorFactory;
    }
    
    #endregion

    #region CreateClassTriggerManager_DoNotUse Method
    /// <summary>
    /// Returns a newly created IClassTriggerManager object that can be used to process class triggers
    /// </summary>
    /// <param name="session">
    /// The Session that the IClassTriggerManager object will use.
    /// </param>
    /// <returns>An IClassTriggerManager object</returns>
    public IClassTriggerManager CreateClassTriggerManager_DoNotUse(ISession session)
    {
      // Creates a manager bound to no object. Callers should prefer the object or ID overloads.
      return new ClassTriggerManager(this._providerAccess, this._dataObjectHelper, this._objectFacade,
        session, this._equationProcessorFactory, this, this._legacyWorkView);
    }
    #endregion

    #region CreateClassTriggerManager(IObject) Method
    /// <summary>
    /// Returns a newly created IClassTriggerManager object that can be used to process class triggers
    /// </summary>
    /// <param name="session">
    /// The Session that the IClassTriggerManager object will use.
    /// </param>
    /// <param name="wvObject">
    /// The WV object that is initialized with the data representing the class trigger currently being fired.
    /// A WV object reference is passed in so that the work can be done without having to load the object again.
    /// </param>
    /// <returns>An IClassTriggerManager object</returns>
    public IClassTriggerManager CreateClassTriggerManager(ISession session, IObject wvObject)
    {
      // Reuses the already loaded object instead of reloading it from its ID.
      return new ClassTriggerManager(this._providerAccess, this._dataObjectHelper, this._objectFacade,
        session, wvObject, this._equationProcessorFactory, this, this._legacyWorkView);
    }
    #endregion

    #region CreateClassTriggerManager(ObjectID) Method
    /// <summary>
    /// Returns a newly created IClassTriggerManager object that can be used to process class triggers
    /// </summary>
    /// <param name="session">
    /// The Session that the IClassTriggerManager object will use.
    /// </param>
    /// <param name="objectID">
    /// The WV object to associate with this class trigger manager
    /// </param>
    /// <returns>An IClassTriggerManager object</returns>
    public IClassTriggerManager CreateClassTriggerManager(ISession session, long objectID)
    {
      // Passes the factory itself in, so the new manager can create further managers when triggers
      // cascade.
      return new ClassTriggerManager(this._providerAccess, this._dataObjectHelper, this._objectFacade,
        session, objectID, this._equationProcessorFactory, this, this._legacyWorkView);
    }
    #endregion
  }
  #endregion
}
