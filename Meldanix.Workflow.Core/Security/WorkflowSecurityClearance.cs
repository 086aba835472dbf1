using System;
using Meldanix.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security {
  /// <summary>
  /// Abstract base class representing a security clearance associated with a workflow object.
  /// </summary>
  public abstract class WorkflowSecurityClearance : IWorkflowSecurityClearance {
    #region Variables

    /// <summary>
    /// Milliseconds; used by ValidationTimeoutThreshold unless a subclass overrides it.
    /// </summary>
    internal const long DEFAULT_ACCEPTANCE_THRESHOLD = 50;

    private bool _disposed;

    private DateTime _lastvalidation;
    private bool _lastvalidationresult;

    #endregion

    #region Abstract Methods

    /// <summary>
    /// Gets the properties of the workflow object for this clearance.
    /// </summary>
    public abstract IWorkflowSecurityClearanceProperties Properties { get; }

    /// <summary>
    /// Validates this clearance.
    /// <para />
    /// Individual clearance implementations perform validation of the security clearance through this method.
    /// </summary>
    /// <returns><c>true</c> if the clearance is considered to be valid; <c>false</c>, otherwise.</returns>
    protected abstract bool ValidateImpl();

    /// <summary>
    /// Re-evaluates the clearance.
    /// <para />
    /// Individual clearance implementations perform re-evaluation of the security clearance for its underlying object through this method.
    /// </summary>
    /// <returns>The document privileges associated with this clearance.</returns>
    protected abstract DocumentPrivilege ReEvaluateImpl();

    #endregion Abstract Methods

    /// <summary>
    /// CTOR
    /// </summary>
    public WorkflowSecurityClearance(ISession session,
                            DocumentPrivilege documentPrivilege,
                            IWorkflowSecurityClearanceBroker broker) {

      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.DoNotVerify(broker);

      this.Session = session;
      this.DocumentPrivilege = documentPrivilege;
      this.Broker = broker;
    }

    #region IDisposable

    /// <summary>
    /// Exposed explicit disposal of this security clearance.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Utilizes the Dispose pattern to implement the IDisposable disposal of this security clearance.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing) {

      if (!this._disposed) {

        // A finalizer pass with no map key has nothing to clean up. An explicit Dispose always
        // removes the clearance from the map while a session cache exists.
        if (this.SessionCache != null && (this.SecurityMapKey != null || disposing)) {

          // A finalizer pass here means the clearance was never disposed while still in the map,
          // so a warning is traced.
          if (!disposing) {

            WorkflowTrace.GetWorkflowTrace(this.Session).Write(WorkflowTraceLevel.Warning, string.Format("GC finalized override for content [{0}] before being explicitly disposed.", this.Properties.ContentID));
          }

          WorkflowSecurityClearanceController.TryRemoveFromMap(this);
          this.SecurityMapKey?.Dispose();
        }

        // Set even when nothing was cleaned up, so later Dispose calls do nothing.
        this._disposed = true;
      }
    }

    /// <summary>
    /// Finalizer for this instance, forcing resources to be freed in a timely manner when this object falls out of scope.
    /// </summary>
    ~WorkflowSecurityClearance() {
      this.Dispose(false);
    }

    #endregion IDisposable

    #region Properties

    /// <summary>
    /// Gets information on how to obtain and use a map of the instances of this clearance.
    /// </summary>
    public IWorkflowSecurityClearanceBroker Broker { get; private set; }

    /// <summary>
    /// Gets the mapping key used for cleanup from the Open Sessions map.
    /// </summary>
    public IDisposable SecurityMapKey { get; private set; }

    /// <summary>
    /// Gets the Meldanix.Session that was used to create this clearance.
    /// </summary>
    public ISession Session { get; }

    /// <summary>
    /// Gets the maximum rights granted to this clearance.
    /// </summary>
    public DocumentPrivilege DocumentPrivilege { get; }

    /// <summary>
    /// Gets the session cache specific to the Cabinet that was used to create this clearance.
    /// In the case of a dependent DocClearance, a DocClearance for the associated Cabinet is used to retrieve the session cache.
    /// In this way, a dependent DocClearance ensures that its parent clearance can only be accessed by a session connected to the correct document cabinet.
    /// It is associated with a session from this cabinet.
    /// </summary>
    internal ServerCache SessionCache => this.GetSession()?.Cache;

    /// <summary>
    /// Gets the validation time span in milliseconds that must elapse before this clearance will actually be validated upon request.
    /// </summary>
    public virtual long ValidationTimeoutThreshold => DEFAULT_ACCEPTANCE_THRESHOLD; // value chosen as the standard "acceptance" threshold time span 

    #endregion Properties

    internal Meldanix.Core.Session GetSession() => (Meldanix.Core.Session)this.Session;

    /// <summary>
    /// Called by classes consuming this class to determine whether the underlying object is still accessible by proving itself. 
    /// The meaning of "accessible" depends on the implementation. 
    /// Whereas validating a qualified document privileges clearance would equate to continuing to 
    /// prove the worker has the rightfully needed, but unexercised privileges to a document,
    /// validating a <see cref="Security.WorkflowSecurityClearanceQueue"/>, would be to check 
    /// whether there was a change in the user's task list, and to re-evaluate as to whether the user should still have rights to utilize the underlying queue.
    /// </summary>
    /// <returns>The security clearance status of the object whose work item was used to create this clearance.</returns>
    /// See <see cref="ValidateImpl"/> for further details on validation requests.
    public bool Validate() {

      // if the clearance is not in the map, then validation should return false.
      // need to ensure that only cleared workers are allowed to continue doing work on this object.
      // if the clearance has not timed-out, then use the last result.
      // this avoids frequent server-side work requests.
      if (WorkflowSecurityClearanceController.IsInMap(this)) {
        // Inside the threshold the cached result is returned without calling ValidateImpl. With a
        // threshold of 50 ms, a call 30 ms after the last one reuses that result.
        if (DateTime.Now.Subtract(this._lastvalidation).TotalMilliseconds < WorkflowSecurityClearanceController.GetAcceptanceThreshold(this)) {
          return this._lastvalidationresult;
        }
      }

      bool result = false;

      try {

        // A clearance that is no longer in the map always validates false, even right after an
        // earlier true result.
        if (WorkflowSecurityClearanceController.IsInMap(this)) {
          result = this.ValidateImpl(); // do the actual validation test for this kind of clearance
        }

        return result;
      }
      catch (NotImplementedException) {
        // Clearances that do not implement ValidateImpl count as valid. The finally block stores
        // true as the last result, so a cached repeat within the threshold returns true.
        result = true;
        return result;
      }
      finally {
        // The time and result are stored on every path, including when ValidateImpl throws, and
        // that starts a new threshold window.
        this._lastvalidation = DateTime.Now;
        this._lastvalidationresult = result;
      }
    }

    /// <summary>
    /// A unique Key that is used to map this clearance from the map of outstanding clearances.
    /// <para />
    /// Standard pattern is to use the id of the Content Server object and a map of the various Ids of the active users as the key.
    /// Callers must dispose of this key and can do so by having a using statement around the key.
    /// <para />
    /// The actual map is maintained by the <see cref="WorkflowSecurityClearanceController"/>.
    /// </summary>
    /// <param name="securitymapkey">Unique key that is used to map this clearance from the map of outstanding clearances.</param>
    public void Initialize(IDisposable securitymapkey) {

      Guard.DoNotVerify(securitymapkey);
      
      this.SecurityMapKey = securitymapkey;
    }

    /// <summary>
    /// Calls the method that the implementing clearance uses to re-prove itself. 
    /// On a return that "proves" an equal or better grant of rights, should replace the clearance. 
    /// Initially, Clearances should start out with no rights. Using the overall clearance handling, 
    /// a caller will be able to re-evaluate the clearance until a security level is reached that 
    /// allows an action to be performed on the underlying object.
    /// </summary>
    /// <returns>The re-evaluated security rights bestowed on this clearance.</returns>
    public DocumentPrivilege ReEvaluate() {

      try {
        // Clearances that do not implement ReEvaluateImpl grant no rights.
        return this.ReEvaluateImpl();
      } catch (NotImplementedException) {
        return DocumentPrivilege.None;
      }
    }

    /// <summary>
    /// Create and return the appropriate security clearance for the item based on the work item provided. 
    /// <para />
    /// Callers should dispose of the  <see cref="WorkflowSecurityClearance"/> as soon as the work is completed, either explicitly:
    /// <para />
    /// using (WorkflowSecurityClearance clearance = WorkflowSecurityClearance.For(session, Workitem))
    /// { result = clearance.ReEvaluate(); }
    /// <para />
    /// or programmatically:
    /// <para />
    /// WorkflowSecurityClearance clearance = WorkflowSecurityClearance.For(session, Workitem);
    /// ...work code...
    /// clearance.Dispose();
    /// <para />
    /// Instead of the default privilege which is read, modify can be provided.
    /// </summary>
    /// <param name="session">The CS session being used.</param>
    /// <param name="workItem">The work item the clearance will be for.</param>
    /// <param name="giveModify">Flag to tell the code to create new Privileges(ManageWorkflow, modify) instead of Privilege(ManageWorkflow, View)</param>
    /// <returns></returns>
    public static WorkflowSecurityClearanceProxy For(ISession session,
                                                    IWorkItem workItem,
                                                    bool giveModify = false) {

      Guard.DoNotVerify(session);
      Guard.DoNotVerify(workItem);

      // The session must be an Meldanix.Core.Session, or this cast throws.
      return new WorkflowSecurityClearanceProxy((Meldanix.Core.Session)session,
                                                workItem,
                                                giveModify);
    }

    /// <summary>
    /// Allows disabling of the clearance timeout threshold for this clearance.
    /// <para />
    /// Caller should have using statement for this allocation in order that the enabling of the validation occurs because the session is disposed or goes out of scope.
    /// </summary>
    /// <param name="session">The session tied to the threshold disabler.</param>
    public static IDisposable ThresholdDisabler(Meldanix.Core.Session session) {

      Guard.DoNotVerify(session);

      return new WorkflowSecurityClearanceThresholdDisabler(session);
    }

    /// <summary>
    /// Theis is needed for the cross appdomain context since it cannot express an object of class WorkflowSecurityClearance in serializable form.
    /// <para />
    /// The conversion happens implicitly through the <see cref="WorkflowSecurityClearanceController"/>.
    /// </summary>
    /// <returns>The serializable form of this security clearance.</returns>
    public IWorkflowSecurityClearanceBroker AsSerializable() {
      // Throws if no broker was given to the constructor, since the clearance has no serializable
      // form without one.
      if (this.Broker == null) {
        throw new InvalidOperationException("Workflow security clearance broker not set");
      }
      return this.Broker;
    }
  }

  /// <summary>
  /// Serialization proxy class that holds the enough information about a <see cref="WorkflowSecurityClearance"/>
  /// while being serialized between AppDomains.
  /// </summary>
  public sealed class WorkflowSecurityClearanceBroker : IWorkflowSecurityClearanceBroker {
    private readonly bool _isempty = false;

    private WorkflowSecurityClearanceBroker() {
      // Only an instance built through Empty is marked empty; Invalidate then does nothing.
      this._isempty = true;
    }

    /// <summary>
    /// Ctor
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    internal WorkflowSecurityClearanceBroker(ISession session, DocumentPrivilege privileges, IWorkflowSecurityClearanceProperties properties) {

      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.DoNotVerify(properties);

      this.Session = session;
      this.ContentID = properties.ContentID;
      this.ClearanceType = properties.Type;
      this.DocumentPrivilege = privileges;

      // Every new broker gets a fresh GUID; SetID can replace it so the other side can find the
      // clearance under the same identity.
      ID = System.Guid.NewGuid().ToString();
    }

    /// <summary>
    /// This ensures that the clearance will used the allotted timeout during the down-to-server activation 
    /// process and return within the timeout on the up-path. If the clearance has to be re-evaluated at some point,
    /// this would need to be address.
    /// </summary>
    public string ID { get; private set; }

    public long ContentID { get; }
    public WorkflowSecurityClearanceType ClearanceType { get; }
    public DocumentPrivilege DocumentPrivilege { get; }
    public ISession Session { get; }
    /// <summary>
    /// Each call returns a new empty instance.
    /// </summary>
    public static WorkflowSecurityClearanceBroker Empty {  get { return new WorkflowSecurityClearanceBroker(); } }

    /// <summary>
    /// Removes the Clearance from among the list of identities that are currently allowed to access the referenced object.
    /// </summary>
    public void Invalidate() {

      if (this._isempty == false) 
        WorkflowSecurityClearanceController.TryRemoveFromMap(this);
    }

    /// <summary>
    /// Needed by at least the IN side of the from-AD-to-IN clearance handling
    /// so that a clearance can be located before being added to the map of clearances.
    /// </summary>
    /// <param name="id">The identity value that will be set.</param>
    public void SetID(string id) {

      Guard.DoNotVerify(id);

      this.ID = id;
    }

    public bool IsEmpty() => this._isempty;
  }
}
