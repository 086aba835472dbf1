using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
  /// <summary>
  /// Class to manage all the External Systems and "mapping" tables.
  /// </summary>
  public class ExternalSystemManager
  {
    /// <summary>
    /// All caches below start null and are filled once on first use; nothing here clears them, so
    /// later database changes are not seen by this instance.
    /// </summary>
    private string _dataSourceName = null;

    private ExternalSystemList _externalSystems = null;
    private Dictionary<long, ExternalSystemDocumentTypeList> _externalDocumentTypes = null;
    private Dictionary<long, Dictionary<long, ExternalSystemKeywordTypeList>> _externalKeywordTypes = null;
    private Dictionary<long, ExternalSystemValueList> _externalSystemValues = null;

    /// <summary>
    /// Private so instances come only from GetExternalSystemManager, which caches one manager per
    /// datasource.
    /// </summary>
    private ExternalSystemManager(string dataSourceName)
    {
      _dataSourceName = dataSourceName;
    }

    /// <summary>
    /// Get the ExternalSystemManager for the given datasource.
    /// </summary>
    /// <param name="dataSourceName"></param>
    /// <returns></returns>
    public static ExternalSystemManager GetExternalSystemManager(string dataSourceName)
    {
      // The datasource collection calls load only when no manager is cached yet for this name
      // under this cache key.
      return (CoreUtility.GetDatasourceCollection<ExternalSystemManager>(dataSourceName, dsn =>
        load(dsn), CacheKey.ExternalSystemManager));
    }

    /// <summary>
    /// Internal Load of ExternalSystemManager...nothing is initially read from the database.
    /// </summary>
    /// <param name="dsn">Datasource Name</param>
    /// <returns>External System Manager for given datasource</returns>
    static private ExternalSystemManager load(string dsn)
    {
      // Construction does no database reads; each cache is filled lazily by its own accessor.
      return (new ExternalSystemManager(dsn));
    }

    /// <summary>
    /// Get all system External Systems.
    /// </summary>
    public ExternalSystemList ExternalSystems
    {
      get
      {
        // Double-checked locking: the unlocked test skips the lock once filled, and the second
        // test inside the lock keeps two threads from both loading.
        if (_externalSystems == null)
        {
          lock (this)
          {
            if (_externalSystems == null)
            {
              DataObjectList<externalsystem> externalSystems =
                SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetExternalSystems();

              // The list is filled before it is assigned, so a thread taking the unlocked path
              // never sees a partly filled list.
              ExternalSystemList systems = new ExternalSystemList(); // from DB Objects
              foreach (externalsystem es in externalSystems)
                systems.Add(new ExternalSystem(_dataSourceName, es));
              _externalSystems = systems;
            }
          }
        }
        return (_externalSystems);
      }
    }

    /// <summary>
    /// Get a specific External System object.  
    /// </summary>
    /// <param name="externalSystem">ExternalSystemType</param>
    /// <param name="facilityID">0 for system specific settings or > 0 for specific facility settings</param>
    /// <returns>External System </returns>
    public ExternalSystem GetExternalSystem(ExternalSystemType externalSystem, long facilityID = 0)
    {
      long esID = (long)externalSystem;
      // With no facility, type values above 100 are looked up directly as an instance ID; lower
      // values with a facility of zero also fall through to the same direct lookup.
      if ((facilityID == 0) && (esID > 100))
      {
        return (ExternalSystems.Find(esID));
      }
      // A positive facility swaps the type value for the instance ID the datasource maps to that
      // facility; a negative facility leaves the type value as the ID.
      if (facilityID > 0)
        esID = SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetExternalSystemID(externalSystem, facilityID);
      return (ExternalSystems.Find(esID));
    }

    /// <summary>
    /// Get the External System Keyword Types mapping list based on the External System ID and Document Type.
    /// Please use the external system object when possible.  
    /// </summary>
    /// <param name="externalSystemID">External System ID</param>
    /// <param name="documentTypeID">Document Type ID</param>
    /// <returns>Mapping List</returns>
    public ExternalSystemKeywordTypeList GetKeywordTypes(long externalSystemID, long documentTypeID)
    {
      // Loads every keyword type mapping for all systems at once, then serves requests from the
      // two-level cache.
      if (_externalKeywordTypes == null)
      {
        lock (this)
        {
          if (_externalKeywordTypes == null)
          {
            DataObjectList<keytypexextsystem> keyTypeXrefs =
              SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetExternalKeywordTypes();

            // Outer key is the external system number, inner key is the document type number
            // (itemtypenum).
            Dictionary<long, Dictionary<long, ExternalSystemKeywordTypeList>> kwTypes = new Dictionary<long, Dictionary<long, ExternalSystemKeywordTypeList>>();
            KeywordTypeList keyTypes = KeywordType.GetKeywordTypes(_dataSourceName);
            foreach (keytypexextsystem xref in keyTypeXrefs)
            {
              Dictionary<long, ExternalSystemKeywordTypeList> extSysKeyTypes = null;
              if (!kwTypes.TryGetValue(xref.extsystemnum, out extSysKeyTypes))
              {
                extSysKeyTypes = new Dictionary<long, ExternalSystemKeywordTypeList>();
                kwTypes.Add(xref.extsystemnum, extSysKeyTypes);
              }
              ExternalSystemKeywordTypeList extKeyTypeList = null;
              if (!extSysKeyTypes.TryGetValue(xref.itemtypenum, out extKeyTypeList))
              {
                extKeyTypeList = new ExternalSystemKeywordTypeList();
                extSysKeyTypes.Add(xref.itemtypenum, extKeyTypeList);
              }

              // add the custom properties object
              KeywordType kt = keyTypes.Find(xref.keytypenum);
              // only add if the KeywordType are valid and were found, otherwise skip (it is possible due to permissions they dont exist in mapping)
              if (kt != null)
                extKeyTypeList.Add(new ExternalSystemKeywordType(_dataSourceName, kt, xref));
            }
            _externalKeywordTypes = kwTypes;
          }
        }
      }

      // Unknown system or document type yields a new empty list rather than null, so callers can
      // enumerate without checks.
      Dictionary<long, ExternalSystemKeywordTypeList> kwLstDict = null;
      _externalKeywordTypes.TryGetValue(externalSystemID, out kwLstDict);

      ExternalSystemKeywordTypeList keywordTypes = null;
      if ((kwLstDict == null) || (!kwLstDict.TryGetValue(documentTypeID, out keywordTypes)))
        keywordTypes = new ExternalSystemKeywordTypeList();

      return (keywordTypes);
    }

    /// <summary>
    /// Get the External System Document Type mapping list based on the External System ID. 
    /// Please use the external system object when possible.  
    /// </summary>
    /// <param name="externalSystemID"></param>
    /// <returns>Mapping List</returns>
    public ExternalSystemDocumentTypeList GetDocumentTypes(long externalSystemID)
    {
      // Build the External System Document Types
      if (_externalDocumentTypes == null)
      {
        // Same double-checked pattern as ExternalSystems; the dictionary is populated before it is
        // assigned.
        lock (this)
        {
          if (_externalDocumentTypes == null)
          {
            DataObjectList<doctypexextsystem> docTypeXrefs =
              SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetExternalDocumentTypes();

            // Keyed by external system number; a system appears here even if every one of its
            // document types was skipped.
            Dictionary<long, ExternalSystemDocumentTypeList> docTypeDict = new Dictionary<long, ExternalSystemDocumentTypeList>();
            DocumentTypeList docTypes = DocumentType.GetDocumentTypes(_dataSourceName);
            foreach (doctypexextsystem xref in docTypeXrefs)
            {
              ExternalSystemDocumentTypeList dtList = null;
              if (!docTypeDict.TryGetValue(xref.extsystemnum, out dtList))
              {
                dtList = new ExternalSystemDocumentTypeList();
                docTypeDict.Add(xref.extsystemnum, dtList);
              }

              // add the custom properties object
              DocumentType dt = docTypes.Find(xref.itemtypenum);
              // only add if the Document Type are valid and were found, otherwise skip (it is possible due to permissions they dont exist in mapping)
              if (dt != null)
                dtList.Add(new ExternalSystemDocumentType(_dataSourceName, dt, xref));
            }
            _externalDocumentTypes = docTypeDict;
          }
        }
      }

      // An unmapped system gets a new empty list on each call; it is not added to the cache.
      ExternalSystemDocumentTypeList result = null;
      if (!_externalDocumentTypes.TryGetValue(externalSystemID, out result))
      {
        result = new ExternalSystemDocumentTypeList();
      }

      return result;
    }

    /// <summary>
    /// Get the External System Values based on the External System ID.
    /// Please use the external system object when possible.  
    /// </summary>
    /// <param name="externalSystemID">ESID from ExternalSystem object</param>
    /// <returns>Key, Value Pairs specific to external system</returns>
    public ExternalSystemValueList GetValues(long externalSystemID)
    {
      // Builds the values for all systems in one read, grouped by external system number.
      if (_externalSystemValues == null)
      {
        lock (this)
        {
          if (_externalSystemValues == null)
          {
            // Build the External System Values
            DataObjectList<extsystemvalues> extSysValues =
              SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetExternalSystemValues();

            Dictionary<long, ExternalSystemValueList> valuesDict = new Dictionary<long, ExternalSystemValueList>();
            foreach (extsystemvalues esv in extSysValues)
            {
              ExternalSystemValueList esvList = null;
              if (!valuesDict.TryGetValue(esv.extsystemnum, out esvList))
              {
                esvList = new ExternalSystemValueList();
                valuesDict.Add(esv.extsystemnum, esvList);
              }

              // add the custom properties object
              esvList.Add(new ExternalSystemValue(_dataSourceName, esv));
            }
            _externalSystemValues = valuesDict;
          }
        }
      }

      // Returns an empty list for a system with no stored values, never null.
      ExternalSystemValueList result = null;
      if (!_externalSystemValues.TryGetValue(externalSystemID, out result))
      {
        result = new ExternalSystemValueList();
      }

      return result;
    }

    /// <summary>
    /// Method to return the External System Instance ID for a specified external system when not UNSET, otherwise based 
    /// on specified Facility Name.  If the Facility Name is not provided by the datasource, the Facility ID will also be stored in the datasource.
    /// </summary>
    /// <param name="externalSystemTypeID">ID of the external systems over all type.</param>
    /// <param name="facilityID">The ID of the facility, zero is invalid.</param>
    /// <param name="facilityName">The name of the facility.</param>
    /// <returns>The numeric ID of the external system instance associated with the facility, zero if external isn't configured for facility.</returns>
    public long GetExternalSystemInstanceID(long externalSystemTypeID, long facilityID, string facilityName)
    {
      ISystemDataAccess provider = SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
      // A name is used only when no facility ID was given; an unknown name yields whatever
      // GetFacilityID returns for a miss.
      if (facilityID == 0 && !string.IsNullOrEmpty(facilityName))
        facilityID = provider.GetFacilityID(facilityName);

      // The type ID is cast to ExternalSystemType without range checks, so any long is accepted.
      var system = GetExternalSystem((ExternalSystemType)externalSystemTypeID, facilityID);

      if (system != null)
      {
        return system.ID;
      }

      // Zero means no external system instance was found for this type and facility.
      return 0;
    }

    /// <summary>
    /// Method get facility ID for a facility name, if not exists return 0
    /// </summary>
    /// <param name="facilityName">Name of Facility</param>
    /// <returns>Facility ID if found, 0 if not</returns>
    public long GetFacilityID(string facilityName)
    {
      // Null or empty names return 0 without a datasource call.
      if (string.IsNullOrEmpty(facilityName))
      {
        return 0;
      }

      return SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetFacilityID(facilityName);
    }

    /// <summary>
    /// Method get facility name for a facility id, if not exists return null
    /// </summary>
    /// <param name="facilityID">ID of Facility</param>
    /// <returns>Facility Name if found, null if not</returns>
    public string GetFacilityName(long facilityID)
    {
      return SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName).GetFacilityName(facilityID);
    }
  }
}
