/*
 * Reads system-level configuration and reference data through an ISystemContext and turns the raw
 * rows into domain lists and objects, passing the stored data source name to every ConvertTo call.
 * Most public methods are thin calls to the context. A few add logic: a schema version gate before
 * the system tables are read, a numeric split in the external system lookup, MAC address handling
 * in the workstation lookups, and an update-then-insert for feature usage. Methods that make
 * several related reads open a sustained connection from the context and dispose it when their
 * using block ends. Callers can hold one across several calls through ObtainSustainedConnection.
 */
#pragma warning disable

using Meldanix.Core.Authentication.ActiveDirectory.Enhanced;
using Meldanix.Core.Authentication.Ldap;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data access layer (DAL) for domain objects and services.
    /// </summary>
    public class SystemDataAccessAdapter : ISystemDataAccess
    {
        /// <summary>
        /// Passed to every ConvertTo call; both fields are set only in the constructor.
        /// </summary>
        string _dataSourceName;
        ISystemContext _context;
        /// <summary>
        /// Internal, so instances are created only from within this assembly; neither argument is
        /// checked here, so a null context fails on the first call that uses it.
        /// </summary>
        internal SystemDataAccessAdapter(string dataSourceName, ISystemContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Verify whether the maxnum keys have been over run.  
        /// </summary>
        public bool VerifyMaxNumKeyUnder32bit(bool use64bit)
        {
            var numKeyMaximum = _context.GetMaximumMaxNumKey();
            // Returns false once the largest key reaches int.MaxValue (2,147,483,647), whatever
            // use64bit says; only the warning below depends on the flag.
            if (numKeyMaximum >= int.MaxValue)
            {
                return false;
            }

            // The warning threshold is int.MaxValue - 500000 = 2,146,983,647, so a maximum of
            // 2,147,000,000 with use64bit false logs a warning and still returns true.
            if (!use64bit && numKeyMaximum > int.MaxValue - 500000)
            {
                WarningLogWriter.Write(
                    $"A maxnum value is close to overflow: {numKeyMaximum}");
            }

            return true;
        }

        public void GetSystemTables(ref systemtable sysTable, ref systemtableex sysexTable, ref licensetable licTable)
        {
            // The version check and the three table reads run inside one sustained connection
            // scope, which is disposed when the block exits, including when the exception below is
            // thrown.
            using (_context.ObtainSustainedConnection())
            {
                var currentDatabaseVersion = _context.GetDbVersion();
                // This is an ordinal, case-insensitive string comparison. A stored version that
                // sorts below DatabaseSchema.MainVersion throws before any ref argument is
                // assigned, so the caller's values stay as they were.
                if (String.Compare(currentDatabaseVersion, DatabaseSchema.MainVersion, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    throw new UnsupportedDatabaseVersionException(
                        "The current version of this database does not support this version of Core Services. Current database version is '" +
                        currentDatabaseVersion + "' minimum required database version is '" + DatabaseSchema.MainVersion + "'");
                }

                sysTable = _context.GetSystemTable();
                licTable = _context.GetLicenseTable();
                sysexTable = _context.GetSystemTableEx();
            }
        }

        // Returns obsysKey in sysKeyTable
        public void GetSystemKeyTable(ref obsystemkey sysKeyTable)
        {
            // Any exception from the context is swallowed and reported only as a null table, so
            // callers must test for null rather than catch.
            try
            {
                sysKeyTable = _context.GetSystemKeyTable();
            }
            catch
            {
                sysKeyTable = null;
            }
        }

        public cryptoconfig GetCryptConfigTable()
        {
            // Same pattern: any failure reading the crypto configuration yields null instead of an
            // exception.
            try
            {
                return _context.GetCryptConfigTable();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Values above 100 return themselves when a definition exists, and 0 otherwise. Values up
        /// to 100 return the matched row's extsystemnum; with no match, they return the input when
        /// the facility has no mapping, and 0 when it has one.
        /// </summary>
        public long GetExternalSystemID(ExternalSystemType externalSystemType, long facilityID)
        {
            // exernalsystemtype is an enum of type Long (64b)
            var extsystemresult = (long)externalSystemType;

            // System server-related-keys, that are an Int > 100 are system keys.
            // This is the best method we have for discerning SSRK from EXTSYSTEM
            // HL7/DICOM are both > 100
            if (extsystemresult > 100)
            {
                // Example: a type value of 150 returns 150 when a definition exists for that
                // facility and 0 when it does not; exactly 100 is not above 100 and takes the path
                // below.
                var extsystemdef = _context.GetExternalSystemDefination(extsystemresult, facilityID);
                if (extsystemdef == null)
                {
                    return 0;
                }

                return extsystemresult;
            }

            // If we have an extsystemtype < 100, check to see if we have a defn for external system with a matching extsystemnum.
            var selectedExtSystemOn1 = _context.GetExternalSystem(extsystemresult, facilityID);
            if (selectedExtSystemOn1 == null)
            {
                // No external system matched, so the result depends only on whether the facility
                // has a mapping; when one is present the answer is 0.
                var facilityMapping = _context.GetMappingByFacilityNum(facilityID);
                if (facilityMapping == null)
                {
                    // OK - we didn't find the specific facility mapping, so get the default one
                    return extsystemresult;
                }
                return 0;
            }
            // A match returns the row's own extsystemnum, not the input value.
            return selectedExtSystemOn1.extsystemnum;
        }

        public DataObjectList<externalsystem> GetExternalSystems()
        {
            // The four external system getters return every row, converted under this data source
            // name; no filtering happens here.
            return _context.GetExternalSystems().ConvertTo<externalsystem, DataObjectList<externalsystem>>(_dataSourceName);
        }

        public DataObjectList<keytypexextsystem> GetExternalKeywordTypes()
        {
            return _context.GetExternalKeywordTypes().ConvertTo<keytypexextsystem, DataObjectList<keytypexextsystem>>(_dataSourceName);
        }

        public DataObjectList<doctypexextsystem> GetExternalDocumentTypes()
        {
            return _context.GetExternalDocumentTypes().ConvertTo<doctypexextsystem, DataObjectList<doctypexextsystem>>(_dataSourceName);
        }

        public DataObjectList<extsystemvalues> GetExternalSystemValues()
        {
            return _context.GetExternalSystemValues().ConvertTo<extsystemvalues, DataObjectList<extsystemvalues>>(_dataSourceName);
        }

        public InstitutionList GetInstitutions()
        {
            using (_context.ObtainSustainedConnection())
            {
                // Institutions and their disk group rows are read under one sustained connection.
                var institutions = _context.GetInstitutions().ConvertTo<institutions, InstitutionList>(_dataSourceName);
                foreach (instdiskgroup institutionDiskGroup in _context.GetInstitutionDiskGroup())
                {
                    // Disk group rows whose institution is not in the list are skipped. If several
                    // rows name the same institution, the last one read sets its default disk
                    // group and flags.
                    Institution inst = institutions.Find(institutionDiskGroup.institution);
                    if (inst != null)
                    {
                        inst.DefaultDiskgroupID = institutionDiskGroup.diskgroupnum;
                        // Set the default dg flags
                        inst.DefaultDiskgroupFlags = institutionDiskGroup.flags;
                    }
                }
                return institutions;
            }
        }



        public DocumentTemplateList GetDocumentTemplates()
        {
            return _context.GetDocumentTemplates().ConvertTo<doctemplate, DocumentTemplateList>(_dataSourceName);
        }

        public UserGDocTemplateList GetDocumentTemplatesForUser(User user)
        {
            UserGDocTemplateList userGDocTemplateList = new UserGDocTemplateList();

            // user must not be null, since its ID is read here. Each row is wrapped in a new
            // UserGDocTemplate in the order returned, and no rows gives an empty list.
            foreach (usergdoctemplate selectedGDocTemplate in _context.GetDocumentTemplatesForUser(user.ID))
            {
                UserGDocTemplate userGDocTemplate = new UserGDocTemplate(selectedGDocTemplate);
                userGDocTemplateList.Add(userGDocTemplate);
            }

            return userGDocTemplateList;
        }


        public SystemSettingsList GetSystemSettings()
        {
            return _context.GetSystemSettings().ConvertTo<systemsettings, SystemSettingsList>(_dataSourceName);
        }

        #region EULA

        public DataObjectList<eulaevents> GetEULAInfoForCurrentVersion(long majorVersion)
        {
            return _context.GetEULAInfoForCurrentVersion(majorVersion).ConvertTo<eulaevents, DataObjectList<eulaevents>>(_dataSourceName);
        }

        #endregion

        #region LDAP

        public LdapServerSettingsList GetLdapSettings()
        {
            return _context.GetLdapSettings().ConvertTo<ldapsettings, LdapServerSettingsList>(_dataSourceName);
        }

        public bool GetSystemLockoutStatus()
        {
            var systemLockout = _context.GetSystemLockoutStatus();
            // Any non-null lockout record means the system is locked out; the record's contents
            // are not inspected.
            return systemLockout != null;
        }

        public LdapTrustedDomainList GetLdapTrustedDomains()
        {
            return _context.GetLdapTrustedDomains().ConvertTo<ldapdomains, LdapTrustedDomainList>(_dataSourceName);
        }
        #endregion

        #region Product Feature Usage

        public void UpdateProductFeatureUsage(long shiftedValue, DateTime now)
        {
            using (_context.ObtainSustainedConnection())
            {
                // The update runs first, and zero affected rows is taken to mean no row exists yet
                // for this product value. A new one is then inserted with a count of 1 and the
                // given time, and both steps share the sustained connection.
                if (_context.UpdateProductFeatureUsage(shiftedValue, now) == 0)
                {
                    var productUsageCount = new productusagecount
                    {
                        IsNew = true,
                        usagecount = 1,
                        lastlogon = now,
                        obproductid = shiftedValue
                    };

                    _context.InsertProductFeatureUsage(productUsageCount);
                }
            }
        }

        #endregion

        public WorkstationList GetAllWorkstations()
        {
            return _context.GetAllWorkstations().ConvertTo<registeredusers, WorkstationList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a Workstation object, or null if none exists
        /// </summary>
        public Workstation GetWorkstation(long wsid)
        {
            var workstation = _context.GetWorkstation(wsid);
            if (workstation == null)
            {
                return null;
            }
            return workstation.ConvertTo<registeredusers, Workstation>(_dataSourceName);
        }

        /// <summary>
        /// Returns a Workstation object, or null if none exists
        /// </summary>
        public Workstation GetWorkstationByMachineID(string machineID)
        {
            var workstation = _context.GetWorkstationByMachineID(machineID);
            if (workstation == null)
            {
                return null;
            }

            return workstation.ConvertTo<registeredusers, Workstation>(_dataSourceName);
        }

        public Workstation GetWorkstation(string escapedClientComputerName, string clientMacAddress,
                                          bool useMachineIDForWorkstationSearch)
        {
            // A MAC address equal to the all-X value, compared case-insensitively, is treated as
            // invalid. The lookup then uses the escaped computer name instead and throws when that
            // name is empty.
            if (string.Compare(clientMacAddress,
                               "XXXXXXXXXXXX",
                               true,
                               System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                if (string.IsNullOrEmpty(escapedClientComputerName))
                {
                    throw new InvalidOperationException("Invalid MAC Address and no client name. Cannot register workstation");
                }

                var workstation = _context.GetWorkstationByRegisterName(escapedClientComputerName);
                if (workstation == null)
                {
                    return null;
                }
                return workstation.ConvertTo<registeredusers, Workstation>(_dataSourceName);
            }

            // Otherwise the '~'-separated MAC list is matched; with the flag set, the context
            // method used limits the match to workstations whose machine ID is not yet filled in.
            if (useMachineIDForWorkstationSearch)
            {
                var workstationByMachineID = _context.GetWorkstationByMacAddressWhereMachineIdIsNotAlreadyFilledIn(generateMacAddressWhereClause(clientMacAddress));

                if (workstationByMachineID == null)
                {
                    return null;
                }

                // Check RegisteredUsers for a workstation with the clientMacAddress that has a 
                // machine ID of null or empty.  return the register user associate with the first
                // found registered user
                return workstationByMachineID.ConvertTo<registeredusers, Workstation>(_dataSourceName);
            }
            else
            {
                var workstationByMac = _context.GetWorkstationByMacAddress(generateMacAddressWhereClause(clientMacAddress));
                if (workstationByMac == null)
                {
                    return null;
                }
                return workstationByMac.ConvertTo<registeredusers, Workstation>(_dataSourceName);
            }
        }

        public Workstation GetWorkstationByMachineNameAndMACAddresses(string escapedClientComputerName, string clientMacAddress)
        {
            // Unlike GetWorkstation, an empty name always throws here, whatever the MAC value.
            if (string.IsNullOrEmpty(escapedClientComputerName))
            {
                throw new InvalidOperationException("Invalid client name. Cannot register workstation");
            }

            var workstation = _context.GetWorkstationByMachineNameAndMACAddresses(escapedClientComputerName, generateMacAddressWhereClause(clientMacAddress));
            if (workstation == null)
            {
                return null;
            }
            return workstation.ConvertTo<registeredusers, Workstation>(_dataSourceName);
        }

        /// <summary>
        /// Copies the split MAC values into a list for the context query; for example "AA~BB" gives
        /// "AA" and "BB", and an empty string gives one empty entry.
        /// </summary>
        private IEnumerable<string> generateMacAddressWhereClause(string clientMacAddress)
        {
            var formattedMacAddressList = new List<string>();
            foreach (string formattedMacAddress in loadMACAddresses(clientMacAddress))
            {
                 formattedMacAddressList.Add(formattedMacAddress);
            }

            return formattedMacAddressList;
        }

        private static string[] loadMACAddresses(string clientMacAddress)
        {
            // A null clientMacAddress throws NullReferenceException here, and empty segments from
            // doubled '~' are kept.
            return clientMacAddress.Split(new char[] { '~' });
        }

        public SecDomainList GetSecDomains()
        {
            return _context.GetSecDomains().ConvertTo<secdomain, SecDomainList>(_dataSourceName);
        }

        public SecSettings GetSecSettings()
        {
            var sectinfo = _context.GetSecSettings();
            if (sectinfo == null)
            {
                return null;
            }
            return sectinfo.ConvertTo<secsettings, SecSettings>(_dataSourceName);
        }

        public OBGroupMappingMap GetSecPrincipals()
        {

            var mappingMap = new OBGroupMappingMap();
            // Principals are grouped by UserGroupNum: the first principal for a group creates its
            // list and later ones append to it, keeping the order the context returns.
            foreach (SecPrincipal selectedSecPrincipal in _context.GetSecPrincipals().ConvertTo<secprincipal, DataObjectList<SecPrincipal>>(_dataSourceName))
            {
                DataObjectList<SecPrincipal> selectedSecPrincipals;
                if (!mappingMap.TryGetValue(selectedSecPrincipal.UserGroupNum, out selectedSecPrincipals))
                {
                    selectedSecPrincipals = new DataObjectList<SecPrincipal>();
                    mappingMap.Add(selectedSecPrincipal.UserGroupNum, selectedSecPrincipals);
                }
                selectedSecPrincipals.Add(selectedSecPrincipal);
            }

            return mappingMap;
        }

        public long GetFacilityID(string facilityName)
        {
            // A null or empty name means no facility and gives 0 without a query, while a
            // non-empty name that matches no facility throws.
            if (string.IsNullOrEmpty(facilityName))
            {
                return 0;
            }

            var facilityObj = _context.GetFacilityById(facilityName, facilityName);

            if (facilityObj == null)
            {
                throw new Exception(string.Format("Facility {0} is unknown.", facilityName));
            }
            return facilityObj.facilitynum;
        }

        public string GetFacilityName(long facilityID)
        {
            var medfacility = _context.GetFacilityByName(facilityID);

            if (medfacility == null)
            {
                return null;
            }

            // The HL7 facility name is preferred when it is non-empty; for example, an empty
            // facilitynamehl7 returns facilityname instead.
            var facilityName = medfacility.facilitynamehl7;
            if (!string.IsNullOrEmpty(facilityName))
            {
                return facilityName;
            }
            return medfacility.facilityname;
        }

        public DateTime GetDBTime()
        {
            // DateTimeOffset.DateTime keeps the database clock time without applying the offset,
            // with Kind Unspecified; GetUTCDBTime converts to UTC instead.
            return _context.GetDatabaseDateTimeOffset().DateTime;
        }

        public DateTime GetUTCDBTime()
        {
            return _context.GetDatabaseDateTimeOffset().UtcDateTime;
        }

        /// <summary>
        /// Lets callers group several adapter calls under one context connection scope; the caller
        /// owns the returned handle and must dispose it.
        /// </summary>
        public IDisposable ObtainSustainedConnection()
        {
            return _context.ObtainSustainedConnection();
        }

        #region Saving
        /// <summary>
        /// Update returns the context's row count and Insert returns its success flag; neither
        /// checks IsNew or IsDirty, unlike Save.
        /// </summary>
        public long Update(Workstation registeredUsers)
        {
            return _context.UpdateRegisteredusers(registeredUsers.As<Workstation, registeredusers>());
        }

        public bool Insert(Workstation registeredUsers)
        {
            return _context.InsertRegisteredusers(registeredUsers.As<Workstation, registeredusers>());
        }

        public bool Save(Workstation registeredUsers)
        {
            var dataObject = registeredUsers.As<Workstation, registeredusers>();
            // New objects are inserted; dirty ones are updated, with success meaning at least one
            // row changed. Unchanged ones return false without touching the database.
            if (dataObject.IsNew)
            {
                return _context.InsertRegisteredusers(dataObject);
            }
            else if (dataObject.IsDirty)
            {
                var rowsAffected = _context.UpdateRegisteredusers(dataObject);
                return rowsAffected != 0;
            }
            return false;
        }
        #endregion
    }
}
