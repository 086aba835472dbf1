using Meldanix.Common.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
  /// <summary>
  /// High level access class for External System/Facility Maps.
  /// </summary>
  public class FacilityExternalSystems
  {

    #region Member variables
    private Session _session = null;

    private ExtSystemDefList _systemDefs = null;

    /// <summary>
    /// Zero marks "not yet resolved"; a lookup that also yields zero is repeated on the next read.
    /// </summary>
    private long _authorizationSystemID = 0;
    private Meldanix.Core.ExternalSystem _authorizationSystem = null;

    private long _verificationSystemID = 0;
    private Meldanix.Core.ExternalSystem _verificationSystem = null;

    private long _releaseToMeditechSystemID = 0;
    private Meldanix.Core.ExternalSystem _releaseToMeditechSystem = null;
    #endregion

    /// <summary>
    /// Prefers an explicit datasource, else copies it from the session once; throws if neither is
    /// available.
    /// </summary>
    private string DataSourceName
    {
      get
      {
        if (!String.IsNullOrEmpty(_dataSourceName))
        {
          return _dataSourceName;
        }
        else if (_session != null)
        {
          _dataSourceName = _session.DataSourceName;
          return _dataSourceName;
        }
        else
        {
          throw new Exception("Facility External System was unable to retrieve Datasource");
        }
      }

      set => _dataSourceName = value;
    }

    /// <summary>
    /// Factory method to load data from session and facility ID
    /// </summary>
    /// <param name="session">Authorized Session</param>
    /// <param name="facilityID">Facility ID</param>
    /// <returns>Instance of Facility External Systems</returns>
    public static FacilityExternalSystems GetFacilityExternalSystems(Session session, long facilityID)
    {
      // Unset type with no facility falls to the type branch, which treats Unset as Meditech.
      return (GetFacilityExternalSystems(session, ExternalSystemType.Unset, facilityID, null));
    }

    /// <summary>
    /// Factory method to load data from session and external system type using external system instance ID
    /// </summary>
    /// <param name="session">Authorized Session</param>
    /// <param name="externalSystemType">External System Type</param>
    /// <returns>Instance of Facility External Systems</returns>
    public static FacilityExternalSystems GetFacilityExternalSystems(Session session, ExternalSystemType externalSystemType)
    {
      return (GetFacilityExternalSystems(session, externalSystemType, 0, null));
    }

    /// <summary>
    /// Factory method to load data from session and facility name
    /// </summary>
    /// <param name="session">Authorized Session</param>
    /// <param name="facilityName">Name of Facility</param>
    /// <returns>Instance of Facility External Systems</returns>
    public static FacilityExternalSystems GetFacilityExternalSystems(Session session, String facilityName)
    {
      return (GetFacilityExternalSystems(session, ExternalSystemType.Unset, 0, facilityName));
    }

    /// <summary>
    /// Factory method to load data from datasource and facility name
    /// </summary>
    /// <param name="dataSource">DataSource Name</param>
    /// <param name="facilityName">Name of Facility</param>
    /// <returns>Instance of Facility External Systems</returns>
    public static FacilityExternalSystems GetFacilityExternalSystems(string dataSource, string facilityName)
    {
      return new FacilityExternalSystems(dataSource, facilityName);
    }

    /// <summary>
    /// Factory method to load data from session and optional params by priority
    /// 
    /// Facility ID > 0 ? Use facility ID
    /// Otherwise FacilityName is not empty ? Use facility name
    /// Otherwise use the External System Type (Meditech when UNSET)
    /// </summary>
    /// <param name="session">Authorized Session</param>
    /// <param name="externalSystemType">External System Type</param>
    /// <param name="facilityID">Facility ID</param>
    /// <param name="facilityName">Name of Facility</param>
    /// <returns>Instance of Facility External Systems</returns>

    public static FacilityExternalSystems GetFacilityExternalSystems(Session session, ExternalSystemType externalSystemType, 
      long facilityID, String facilityName)
    {
      FacilityExternalSystems fes = null;
      // Facility ID beats facility name, and name beats external system type.
      ExternalSystemManager esm = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName);

      if (facilityID > 0)
      {
        fes = new FacilityExternalSystems(session, facilityID);
        // Name comes from the datasource; null when the ID is unknown.
        fes.FacilityName = esm.GetFacilityName(facilityID);
      }

      if (fes == null && !String.IsNullOrEmpty(facilityName))
      {
        fes = new FacilityExternalSystems(session, facilityName);
      }
      
      if (fes == null)
      {
        fes = new FacilityExternalSystems(session, externalSystemType);
      }

      return fes;
    }

     private string _dataSourceName = String.Empty;

    /// <summary>
    /// This is the external system to be used for all requests to its action type, when unset will use Facility (and Facility ID when not null and > 0) to determine external system instance.
    /// </summary>
    private Core.ExternalSystemType ExternalSystemInstanceSpecified = ExternalSystemType.Unset;

    private FacilityExternalSystems(Session session, String facilityName)
    {
      _session = session;
      this.FacilityName = facilityName;

      var provider = Meldanix.Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
      // An unknown name leaves FacilityID at whatever the lookup returns for a miss.
      FacilityID = provider.GetFacilityID(facilityName);
    }

    private FacilityExternalSystems(Session session, long facilityID)
    {
      _session = session;
      this.FacilityID = facilityID;
    }

    private FacilityExternalSystems(String dataSource, String facilityName)
    {
      DataSourceName = dataSource;
      this.FacilityName = facilityName;

      var provider = Meldanix.Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(DataSourceName);
      FacilityID = provider.GetFacilityID(facilityName);
    }

    private FacilityExternalSystems(Session session, ExternalSystemType externalSystemType)
    {
      _session = session;
      // A specified type overrides all facility mapping in GetSystemIDOfRecord and
      // GetExternalSystem.
      ExternalSystemInstanceSpecified = externalSystemType == ExternalSystemType.Unset ? ExternalSystemType.Meditech : externalSystemType;
    }

    private ExtSystemDefList SystemDefs
    {
      get
      {
        if (_systemDefs == null)
        {
          var provider = Meldanix.Core.Data.ExtSystemDefDataAccessRegistry.Instance.GetService().Create(DataSourceName);
          // Read once per instance for the current FacilityID and then reused.
          _systemDefs = provider.GetDefs(FacilityID);
        }

        return _systemDefs;
      }
    }

    /// <summary>
    /// The current facility ID.
    /// </summary>
    public long FacilityID { get; private set; }

    /// <summary>
    /// The current facility name.
    /// </summary>
    public string FacilityName { get; private set; }

    private long GetSystemIDOfRecord(Core.SystemsOfRecord requestAction)
    {
      // A fixed instance type wins over facility definitions for every action.
      if (ExternalSystemInstanceSpecified != ExternalSystemType.Unset)
      {
        return (long)ExternalSystemInstanceSpecified;
      }

      List<Int64> mappedSystemIDs = new List<long>();
      // if no defs for this facility use the default
      if ((SystemDefs == null) || (SystemDefs.Count == 0))
      {
        return ((long)ExternalSystemType.Meditech);
      }
      foreach (Meldanix.Core.ExtSystemDef def in SystemDefs)
      {
        if (def != null)
        {
          Meldanix.Core.SystemsOfRecord actions = (Meldanix.Core.SystemsOfRecord)def.SupportedActions;

          // A definition may carry several action flags; it counts for each flag it sets.
          if (actions.HasFlag(requestAction))
          {
            if (!mappedSystemIDs.Contains(def.ExternalSystemID))
            {
              mappedSystemIDs.Add(def.ExternalSystemID);
            }
          }
        }
      }

      // Exception needed when more than one external system configured for action of interest.
      if (mappedSystemIDs.Count > 1)
      {
        throw new Exception(string.Format("More than one External System ({0}) are configured as the System of Record for {1}",
            GetMappedSystemNames(mappedSystemIDs), requestAction));
      }

      if (mappedSystemIDs.Count == 0)
      {
        // Zero means the facility has definitions but none serves this action.
        return (0);
      }

      return(mappedSystemIDs[0]);
    }

    private string GetMappedSystemNames(List<long> mappedSystems)
    {
      List<string> systemNames = new List<string>();
      foreach (long id in mappedSystems)
      {
        // IDs are cast back to ExternalSystemType to reuse the direct lookup; duplicate names are
        // listed once.
        var system = ExternalSystemManager.GetExternalSystemManager(DataSourceName).GetExternalSystem((ExternalSystemType)id);
        if (system != null && !systemNames.Contains(system.Name))
        {
          systemNames.Add(system.Name);
        }
      }
      return (string.Join(", ", systemNames));
    }

    /// <summary>
    /// The External System ID of the System we send Authorization requests to for the specified Facility.
    /// </summary>
    public long AuthorizationSystemID
    {
      get
      {
        if (_authorizationSystemID == 0)
        {
          _authorizationSystemID = GetSystemIDOfRecord(Core.SystemsOfRecord.Authorization);
        }
        return _authorizationSystemID;
      }
    }

    /// <summary>
    /// The External System that is the external system to send Authorization requests to for the specified Facility.
    /// </summary>
    public Core.ExternalSystem AuthorizationSystem
    {
      get
      {
        if (_authorizationSystem == null)
        {
          var esm = Meldanix.Core.ExternalSystemManager.GetExternalSystemManager(DataSourceName);
          _authorizationSystem = esm.ExternalSystems.Find(AuthorizationSystemID);
        }
        return _authorizationSystem;
      }
    }

    /// <summary>
    /// The External System ID of the System we send Verification requests to for the specified Facility.
    /// </summary>
    public long VerificationSystemID
    {
      get
      {
        if (_verificationSystemID == 0)
        {
          _verificationSystemID = GetSystemIDOfRecord(Core.SystemsOfRecord.Verification);
        }
        return _verificationSystemID;
      }
    }

    /// <summary>
    /// The External System  that is the system to do Verification requests to for the specified Facility.
    /// </summary>
    public Core.ExternalSystem VerificationSystem
    {
      get
      {
        if (_verificationSystem == null)
        {
          var esm = Meldanix.Core.ExternalSystemManager.GetExternalSystemManager(DataSourceName);
          _verificationSystem = esm.ExternalSystems.Find(VerificationSystemID);
        }
        return _verificationSystem;
      }
    }

    /// <summary>
    /// The External System ID of the System that is the "release to Meditech" in this facility configuration.
    /// </summary>
    public long ReleaseToMeditechSystemID
    {
      get
      {
        if (_releaseToMeditechSystemID == 0)
        {
          _releaseToMeditechSystemID = GetSystemIDOfRecord(Core.SystemsOfRecord.ReleaseToMeditech);
        }
        return _releaseToMeditechSystemID;
      }
    }

    /// <summary>
    /// The External System  that is the "release to Meditech" system in this facility configuration.
    /// </summary>
    public Core.ExternalSystem ReleaseToMeditechSystem
    {
      get
      {
        if (_releaseToMeditechSystem == null)
        {
          var esm = Meldanix.Core.ExternalSystemManager.GetExternalSystemManager(DataSourceName);
          _releaseToMeditechSystem = esm.ExternalSystems.Find(ReleaseToMeditechSystemID);
        }
        return _releaseToMeditechSystem;
      }
    }

    /// <summary>
    /// Per-instance cache, including null results, so a missing system is not looked up again.
    /// </summary>
    private Dictionary<ExternalSystemType, ExternalSystem> esMappings;

    /// <summary>
    /// Get an external system for a specified facility
    /// 
    /// If UNSET, use facility Id
    /// </summary>
    /// <param name="systemType">External  System Type</param>
    /// <returns>External System</returns>
    public ExternalSystem GetExternalSystem(ExternalSystemType systemType)
    {
      if (esMappings == null)
      {
        esMappings = new Dictionary<ExternalSystemType, ExternalSystem>();
      }

      if (!esMappings.ContainsKey(systemType))
      {
        ExternalSystemManager esm = ExternalSystemManager.GetExternalSystemManager(DataSourceName);

        ExternalSystem es = null;
        // When an instance type is fixed, every requested type resolves to that same system.
        if (ExternalSystemInstanceSpecified != ExternalSystemType.Unset)
        {
          es = esm.GetExternalSystem(ExternalSystemInstanceSpecified);
        }
        else
        {
          es = esm.GetExternalSystem(systemType, this.FacilityID);
        }

        esMappings.Add(systemType, es);
      }

      return esMappings[systemType];
    }

    /// <summary>
    /// The the type of system currently use based on the supared system and instance.
    /// </summary>
    /// <param name="systemType">Type of system.</param>
    /// <param name="throwIfMissing">Flag to throw if not specified.</param>
    /// <returns>Type of external system supported in instance.</returns>
    public ExternalSystemType GetExternalSystemInstanceType(ExternalSystemType systemType, bool throwIfMissing = false)
    {
      ExternalSystem system = GetExternalSystem(systemType);
      // Without the throw flag, a missing system returns the requested type unchanged.
      if (system == null && throwIfMissing)
      {
        throw new NullReferenceException(String.Format("Null External System returned for External System {0}", systemType));
      }
      if (system != null)
      {
        // The instance ID is cast back to the enum, so instance IDs double as type values.
        return (ExternalSystemType)system.ID;
      }
      return systemType;
    }

    /// <summary>
    /// Systems whose definitions lack the NotForReportCapture flag; with no definitions, Meditech,
    /// ORBIT2 and ORBIT3 by default.
    /// </summary>
    public List<long> GetMappedReportCaptureExternalSystemIDs()
    {
      List<Int64> mappedSystemIDs = new List<long>();
      // if no defs for this facility use the default
      if ((SystemDefs == null) || (SystemDefs.Count == 0))
      {
        var res = new long[] { (long)ExternalSystemType.Meditech, (long)ExternalSystemType.ORBIT2, (long)ExternalSystemType.ORBIT3 };
        mappedSystemIDs.AddRange(res);
        
        return mappedSystemIDs;
      }

      foreach (Core.ExtSystemDef def in SystemDefs)
      {
        if (def != null)
        {
          Core.SystemsOfRecord actions = (Core.SystemsOfRecord)def.SupportedActions;

          // the Report Capture Authentication Source is determined by all external systems mapped to the
          // report capture item that are not flagged as not for report capture
          if (!actions.HasFlag(Core.SystemsOfRecord.NotForReportCapture))
          {
            if (!mappedSystemIDs.Contains(def.ExternalSystemID))
            {
              mappedSystemIDs.Add(def.ExternalSystemID);
            }
          }
        }
      }

      return mappedSystemIDs;
    }
  }
}
