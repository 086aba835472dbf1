/*
 * Declares system-wide reads and writes: system, license, key and crypto configuration tables,
 * external systems and their mappings, institutions, templates, settings, LDAP and domain security
 * configuration, facilities, workstations and database time. The factory builds an accessor from a
 * data source name only.
 */
namespace Meldanix.Core.Data
{
    public interface ISystemDataAccess
    {
        bool VerifyMaxNumKeyUnder32bit(bool use64bit);
        /// <summary>
        /// Fills caller-supplied table objects through ref parameters instead of returning them, so
        /// one call loads all three tables together.
        /// </summary>
        void GetSystemTables(ref FenteLor.systemtable sysTable, ref FenteLor.systemtableex sysexTable, ref FenteLor.licensetable licTable);
        void GetSystemKeyTable(ref FenteLor.obsystemkey sysKeyTable);
        FenteLor.cryptoconfig GetCryptConfigTable();
        long GetExternalSystemID(ExternalSystemType externalSystemType, long facilityID);
        Meldanix.Data.Legacy.DataObjectList<FenteLor.externalsystem> GetExternalSystems();
        Meldanix.Data.Legacy.DataObjectList<FenteLor.keytypexextsystem> GetExternalKeywordTypes();
        Meldanix.Data.Legacy.DataObjectList<FenteLor.doctypexextsystem> GetExternalDocumentTypes();
        Meldanix.Data.Legacy.DataObjectList<FenteLor.extsystemvalues> GetExternalSystemValues();
        InstitutionList GetInstitutions();
        DocumentTemplateList GetDocumentTemplates();
        UserGDocTemplateList GetDocumentTemplatesForUser(User user);
        SystemSettingsList GetSystemSettings();
        Meldanix.Data.Legacy.DataObjectList<FenteLor.eulaevents> GetEULAInfoForCurrentVersion(long majorVersion);
        Meldanix.Core.Authentication.Ldap.LdapServerSettingsList GetLdapSettings();
        bool GetSystemLockoutStatus();
        Meldanix.Core.Authentication.Ldap.LdapTrustedDomainList GetLdapTrustedDomains();
        void UpdateProductFeatureUsage(long shiftedValue, System.DateTime now);
        WorkstationList GetAllWorkstations();
        Workstation GetWorkstation(long wsid);
        Workstation GetWorkstationByMachineID(string machineID);
        /// <summary>
        /// Finds a workstation by escaped computer name and MAC address, with a bool switching
        /// whether machine ID is used in the search; the next method takes the same name and
        /// address without that switch.
        /// </summary>
        Workstation GetWorkstation(string escapedClientComputerName, string clientMacAddress, bool useMachineIDForWorkstationSearch);
        Workstation GetWorkstationByMachineNameAndMACAddresses(string escapedClientComputerName, string clientMacAddress);
        Meldanix.Core.Authentication.ActiveDirectory.Enhanced.SecDomainList GetSecDomains();
        Meldanix.Core.Authentication.ActiveDirectory.Enhanced.SecSettings GetSecSettings();
        Meldanix.Core.Authentication.ActiveDirectory.Enhanced.OBGroupMappingMap GetSecPrincipals();
        long GetFacilityID(string facilityName);
        string GetFacilityName(long facilityID);
        /// <summary>
        /// Two clock reads come from the database: one as the database returns it and one in UTC.
        /// </summary>
        System.DateTime GetDBTime();
        System.DateTime GetUTCDBTime();
        /// <summary>
        /// Returns an IDisposable that callers hold for the span of work needing one connection and
        /// dispose to release it.
        /// </summary>
        System.IDisposable ObtainSustainedConnection();
        /// <summary>
        /// Update returns a long while Insert and Save return a bool; all three take a Workstation.
        /// </summary>
        long Update(Workstation registeredUsers);
        bool Insert(Workstation registeredUsers);
        bool Save(Workstation registeredUsers);
    }

    public interface ISystemDataAccessFactory
    {
        ISystemDataAccess Create(string dataSourceName);
    }
}
