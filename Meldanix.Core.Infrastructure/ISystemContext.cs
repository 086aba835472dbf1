/*
 * Declares system-wide data access: the system, license, key and crypto configuration records,
 * external system mappings, institutions, templates, settings, LDAP and security data, workstation
 * registration records and facilities. Workstation lookups come in several forms, by ID, machine
 * ID, registered name, MAC addresses or a name plus MAC addresses, and each returns one
 * registeredusers record.
 */
using System;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface ISystemContext
    {
        long GetMaximumMaxNumKey();

        string GetDbVersion();

        systemtable GetSystemTable();

        licensetable GetLicenseTable();

        systemtableex GetSystemTableEx();

        obsystemkey GetSystemKeyTable();

        cryptoconfig GetCryptConfigTable();

        /// <summary>
        /// extsystemdef and externalsystem are both selected by external system ID and then
        /// facility ID, in that order.
        /// </summary>
        extsystemdef GetExternalSystemDefination(long esID, long facilityID);

        externalsystem GetExternalSystem(long esID, long facilityID);

        extsystemdef GetMappingByFacilityNum(long facilityID);

        IEnumerable<externalsystem> GetExternalSystems();

        IEnumerable<keytypexextsystem> GetExternalKeywordTypes();

        IEnumerable<doctypexextsystem> GetExternalDocumentTypes();

        IEnumerable<extsystemvalues> GetExternalSystemValues();

        IEnumerable<institutions> GetInstitutions();

        IEnumerable<instdiskgroup> GetInstitutionDiskGroup();

        IEnumerable<doctemplate> GetDocumentTemplates();

        IEnumerable<usergdoctemplate> GetDocumentTemplatesForUser(long ID);

        IEnumerable<systemsettings> GetSystemSettings();

        IEnumerable<eulaevents> GetEULAInfoForCurrentVersion(long majorVersion);

        IEnumerable<ldapsettings> GetLdapSettings();

        systemlockout GetSystemLockoutStatus();

        IEnumerable<ldapdomains> GetLdapTrustedDomains();

        /// <summary>
        /// Takes a precomputed shifted value and the caller's timestamp. This method returns a
        /// long, while InsertProductFeatureUsage returns nothing.
        /// </summary>
        long UpdateProductFeatureUsage(long shiftedValue, DateTime now);

        void InsertProductFeatureUsage(productusagecount puc);

        IEnumerable<registeredusers> GetAllWorkstations();

        registeredusers GetWorkstation(long wsid);

        registeredusers GetWorkstationByMachineID(string machineID);

        registeredusers GetWorkstationByRegisterName(string escapedClientComputerName);

        registeredusers GetWorkstationByMacAddress(IEnumerable<string> macAddresses);

        registeredusers GetWorkstationByMacAddressWhereMachineIdIsNotAlreadyFilledIn(IEnumerable<string> macAddresses);

        registeredusers GetWorkstationByMachineNameAndMACAddresses(string escapedClientComputerName, IEnumerable<string> clientMacAddress);

        IEnumerable<secdomain> GetSecDomains();

        secsettings GetSecSettings();

        IEnumerable<secprincipal> GetSecPrincipals();

        /// <summary>
        /// Takes two strings, facilityName and facilitynamehl7, not a numeric ID.
        /// </summary>
        medfacility GetFacilityById(string facilityName, string facilitynamehl7);

        /// <summary>
        /// Takes the numeric facilityID, not a name.
        /// </summary>
        medfacility GetFacilityByName(long facilityID);

        /// <summary>
        /// Returns an IDisposable handle that the caller owns and should dispose, for example in a
        /// using block.
        /// </summary>
        IDisposable ObtainSustainedConnection();

        DateTimeOffset GetDatabaseDateTimeOffset();

        long UpdateRegisteredusers(registeredusers registeredUsers);

        bool InsertRegisteredusers(registeredusers registeredUsers);
    }
}
