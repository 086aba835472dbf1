using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Low-level class for interacting with the database
    /// </summary>
    public class SystemContext : ISystemContext
    {
        /// <summary>
        /// Creates a new <see cref="SystemContext"/>
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <returns>New System Context</returns>
        public static ISystemContext Create(string dataSourceName)
        {
            // Builds a new DatabaseContext for the named data source; each call gets its own
            // context.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new <see cref="SystemContext"/> from a <see cref="DatabaseContext"/>
        /// </summary>
        /// <param name="context">The database context</param>
        /// <returns>New System Context</returns>
        public static ISystemContext Create(DatabaseContext context)
        {
            return new SystemContext(context);
        }

        /// <summary>
        /// Returns the current value of the maximum maxnumkey
        /// </summary>
        public long GetMaximumMaxNumKey()
        {
            // Convert.ToInt64 turns a null into 0, so an empty maxnumkeys table, or no row at all,
            // yields 0 rather than throwing.
            return Convert.ToInt64(_context.Execute(_getMaximumMaxnumkey)
                .FirstOrDefault()?
                .GetSqlMax(maxnumkeys.Columns.MAXNUM));
        }

        /// <summary>
        /// Gets the database version
        /// </summary>
        public string GetDbVersion()
        {
            // Only the dbversion column is selected, so the other licensetable fields on the
            // returned object are not populated from the database; returns null when the table has
            // no rows.
            return _context.Execute(_getDatabaseVersion)
                    .FirstOrDefault()?
                    .GetDataObject<licensetable>()
                    .dbversion;
        }

        /// <summary>
        /// Returns the entire SystemTable for the system
        /// </summary>
        public systemtable GetSystemTable()
        {
            // The single-row tables below are read with FirstOrDefault: any further rows are
            // ignored and an empty table gives null, so callers must check for null.
            return _context.Execute(_getSystemTable)
                .FirstOrDefault()?
                .GetDataObject<systemtable>();
        }

        /// <summary>
        /// Returns the entire LicenseTable for the system
        /// </summary>
        public licensetable GetLicenseTable()
        {
            return _context.Execute(_getLicenseTable)
                .FirstOrDefault()?
                .GetDataObject<licensetable>();
        }

        /// <summary>
        /// Returns the entire systemtableEx for the system
        /// </summary>
        public systemtableex GetSystemTableEx()
        {
            return _context
                .Execute(_getSystemTableEx)
                .FirstOrDefault()?
                .GetDataObject<systemtableex>();
        }

        /// <summary>
        /// Returns the system key row for the system
        /// </summary>
        public obsystemkey GetSystemKeyTable()
        {
            return _context
                .Execute(_getSystemKeyTable)
                .FirstOrDefault()?
                .GetDataObject<obsystemkey>();
        }
        
        /// <summary>
        /// Returns the entire cryptoconfig for the system
        /// </summary>
        public cryptoconfig GetCryptConfigTable()
        {
            return _context
                .Execute(_getCryptConfigTable)
                .FirstOrDefault()?
                .GetDataObject<cryptoconfig>();
        }

        /// <summary>
        /// Returns the External system definition row for the given ESID and FacilityID
        /// </summary>
        /// <returns>The external system defination row</returns>
        public extsystemdef GetExternalSystemDefination(long esID, long facilityID)
        {
            // Arguments bind in placeholder order: esID fills EXTSYSTEMNUM and facilityID fills
            // FACILITYNUM.
            return _context
                .Execute(_getMapping, esID, facilityID)
                .FirstOrDefault()?
                .GetDataObject<extsystemdef>();
        }

        /// <summary>
        /// Returns the External system row for the given FacilityID and system type
        /// </summary>
        /// <returns>The external system row</returns>
        public externalsystem GetExternalSystem(long esID, long facilityID)
        {
            // The first argument is matched against EXTSYSTEMTYPE, not EXTSYSTEMNUM; facilityID is
            // matched through the joined extsystemdef row. Only the externalsystem object is read
            // from the first joined row.
            return _context
                .Execute(_getExternalSystem, esID, facilityID)
                .FirstOrDefault()?
                .GetDataObject<externalsystem>();
        }

        /// <summary>
        /// Returns the first External system definition row for the given FacilityID
        /// </summary>
        /// <returns>The external system definition row</returns>
        public extsystemdef GetMappingByFacilityNum(long facilityID)
        {
            // The query is capped at one row, so this returns whichever mapping the database
            // yields first for the facility, or null when there is none.
            return _context
                .Execute(_checkMappingExists, facilityID)
                .FirstOrDefault()?
                .GetDataObject<extsystemdef>();
        }


        /// <summary>
        /// Returns all the external systems that are configured for this system.
        /// </summary>
        public IEnumerable<externalsystem> GetExternalSystems()
        {
            // The Select is lazy, so rows are mapped each time the result is enumerated;
            // materialise it if it will be walked more than once.
            return _context
                .Execute(_getExternalSystems)
                .Select(x => x.GetDataObject<externalsystem>());
        }

        /// <summary>
        /// Returns the KeywordTypesXvendors that are configured for this system.
        /// </summary>
        public IEnumerable<keytypexextsystem> GetExternalKeywordTypes()
        {
            // Rows come back grouped by external system and, within each system, in SEQNUM order;
            // callers may rely on that order.
            return _context
                .Execute(_getExternalKeywordTypes)
                .Select(x => x.GetDataObject<keytypexextsystem>());
        }

        /// <summary>
        /// Returns the DocTypesXvendors that are configured for this system.
        /// </summary>
        public IEnumerable<doctypexextsystem> GetExternalDocumentTypes()
        {
            return _context
                .Execute(_getExternalDocumentTypes)
                .Select(x => x.GetDataObject<doctypexextsystem>());
        }

        /// <summary>
        /// Returns the extsystemvalues that are configured for this system.
        /// </summary>
        public IEnumerable<extsystemvalues> GetExternalSystemValues()
        {
            return _context
                .Execute(_getExternalSystemValues)
                .Select(x => x.GetDataObject<extsystemvalues>());
        }

        /// <summary>
        /// Gets the Institutions
        /// </summary>
        /// <returns> Returns all rows in the institutions table</returns>
        public IEnumerable<institutions> GetInstitutions()
        {
            return _context.Execute(_getInstitutionsList)
                .Select(row => row.GetDataObject<institutions>());
        }

        /// <summary>
        /// Gets the Institutions DiskGroups rows
        /// </summary>
        /// <returns> Returns all rows in the 'instdiskgroup' table</returns>
        public IEnumerable<instdiskgroup> GetInstitutionDiskGroup()
        {
            return _context.Execute(_getInstitutionDiskGroup)
                .Select(row => row.GetDataObject<instdiskgroup>());
        }

        /// <summary>
        /// Returns a list of all doc templates
        /// </summary>
        public IEnumerable<doctemplate> GetDocumentTemplates()
        {
            return _context.Execute(_getDocumentTemplates)
                .Select(row => row.GetDataObject<doctemplate>());
        }

        /// <summary>
        /// Returns a list of Doc Template - User Group Mappings for the given User
        /// </summary>
        /// <param name="ID">User ID</param>
        public IEnumerable<usergdoctemplate> GetDocumentTemplatesForUser(long ID)
        {
            // DISTINCT removes duplicates that arise when the user belongs to several groups
            // sharing the same template mapping.
            return _context.Execute(_getDocumentTemplateForUserQuery, ID)
                .Select(row => row.GetDataObject<usergdoctemplate>());
        }

        /// <summary>
        /// Gets all the system settings
        /// </summary>
        public IEnumerable<systemsettings> GetSystemSettings()
        {
            return _context
                .Execute(_getSystemSettings)
                .Select(x => x.GetDataObject<systemsettings>());
        }

        /// <summary>
        /// Gets the EULA events with an action for the given major version or later.
        /// </summary>
        public IEnumerable<eulaevents> GetEULAInfoForCurrentVersion(long majorVersion)
        {
            // Returns events for majorVersion and every later version, skipping rows whose ACTION
            // is 0.
            return _context
                .Execute(_getEulaEventsForCurrentVersion, majorVersion)
                .Select(x => x.GetDataObject<eulaevents>());
        }

        /// <summary>
        /// Returns all LDAP Settings
        /// </summary>
        public IEnumerable<ldapsettings> GetLdapSettings()
        {
            // Ordered by SEQNUM so that settings are tried in their configured sequence.
            return _context
                .Execute(_getLdapSettings)
                .Select(x => x.GetDataObject<ldapsettings>());
        }

        /// <summary>
        /// Returns the system lockout status
        /// </summary>
        public systemlockout GetSystemLockoutStatus()
        {
            // The lockStatus field is the threshold; only the first row whose FLAGS exceed it is
            // returned, or null when none does.
            return _context
                .Execute(_getSystemLockoutStatusQuery, lockStatus)
                .FirstOrDefault()?
                .GetDataObject<systemlockout>();
        }

        /// <summary>
        /// Returns all LDAP trusted domains
        /// </summary>
        public IEnumerable<ldapdomains> GetLdapTrustedDomains()
        {
            return _context
                .Execute(_getLdapTrustedDomains)
                .Select(x => x.GetDataObject<ldapdomains>());
        }

        /// <summary>
        /// Updates a product feature usage counter
        /// </summary>
        public long UpdateProductFeatureUsage(long shiftedValue, DateTime now)
        {
            // Argument order follows the placeholders: now sets LASTLOGON, then shiftedValue
            // selects the OBPRODUCTID row. USAGECOUNT is raised by exactly 1 in the database, so
            // concurrent callers do not overwrite each other. The return value is the count of
            // rows updated; 0 means no row exists yet, and InsertProductFeatureUsage is then
            // needed.
            return _context.Execute(_productUsageUpdateQuery, now, shiftedValue);
        }

        /// <summary>
        /// Inserts a product feature usage counter row
        /// </summary>
        public void InsertProductFeatureUsage(productusagecount puc)
        {
            _context.Insert(puc);
        }

        /// <summary>
        /// Gets all workstations
        /// </summary>
        public IEnumerable<registeredusers> GetAllWorkstations()
        {
            return _context
                .Execute(_getAllWorkstationsQuery)
                .Select(x => x.GetDataObject<registeredusers>());
        }

        /// <summary>
        /// Gets the workstation with the given wsid
        /// </summary>
        public registeredusers GetWorkstation(long wsid)
        {
            // wsid is compared with REGISTERNUM.
            return _context
                .Execute(_getWorkstationByIDQuery, wsid)
                .FirstOrDefault()?
                .GetDataObject<registeredusers>();
        }

        /// <summary>
        /// Gets the first workstation with the given machineID
        /// </summary>
        public registeredusers GetWorkstationByMachineID(string machineID)
        {
            // Returns only the first match when several workstations share the machine id.
            return _context
                .Execute(_getWorkstationByMachineIDQuery, machineID)
                .FirstOrDefault()?
                .GetDataObject<registeredusers>();
        }

        /// <summary>
        /// Gets the first workstation with a matching Register Name
        /// </summary>
        public registeredusers GetWorkstationByRegisterName(string escapedClientComputerName)
        {
            // The name is compared as given, with no further escaping here.
            return _context
                .Execute(_getWorkstationByRegisterNameQuery, escapedClientComputerName)
                .FirstOrDefault()?
                .GetDataObject<registeredusers>();
        }

        /// <summary>
        /// Gets the first workstation with one of the given mac addresses
        /// </summary>
        public registeredusers GetWorkstationByMacAddress(IEnumerable<string> clientMacAddress)
        {
            // A dynamic query is used because the number of MAC conditions depends on the input.
            // Each address adds an equality test joined with OR, so a row matching any one address
            // is returned. With an empty sequence no MAC filter is added.
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<registeredusers>().End);
            foreach (var macAddr in clientMacAddress)
            {
                query.Add(Meldanix.Data.DynamicQuery.Where.Column(registeredusers.Columns.MACADDRESS)
                    .Equals.ConstantValue(macAddr).End,
                    Connector.Or);
            }

            var q = query.Compile();
            return _context.Execute(q).FirstOrDefault()?.GetDataObject<registeredusers>();
        }

        /// <summary>
        /// Same MAC lookup as GetWorkstationByMacAddress, but also requires MACHINEID to equal the
        /// empty string, so rows that already carry a machine id are passed over.
        /// </summary>
        public registeredusers GetWorkstationByMacAddressWhereMachineIdIsNotAlreadyFilledIn(IEnumerable<string> clientMacAddress)
        {
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<registeredusers>().End);
            foreach (var macAddr in clientMacAddress)
            {
                query.Add(Meldanix.Data.DynamicQuery.Where.Column(registeredusers.Columns.MACADDRESS)
                    .Equals.ConstantValue(macAddr).End,
                    Connector.Or);
            }
            query.Add(Meldanix.Data.DynamicQuery.Where.Column(registeredusers.Columns.MACHINEID)
             .Equals.ConstantValue(string.Empty).End);

            var q = query.Compile();
            return _context.Execute(q).FirstOrDefault()?.GetDataObject<registeredusers>();
        }

        /// <summary>
        /// MAC lookup combined with a test on REGISTERNAME; the name is compared exactly as passed,
        /// so the caller supplies it already escaped.
        /// </summary>
        public registeredusers GetWorkstationByMachineNameAndMACAddresses(string escapedClientComputerName, IEnumerable<string> clientMacAddress)
        {
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<registeredusers>().End);
            foreach (var macAddr in clientMacAddress)
            {
                query.Add(Meldanix.Data.DynamicQuery.Where.Column(registeredusers.Columns.MACADDRESS)
                    .Equals.ConstantValue(macAddr).End,
                    Connector.Or);
            }
            query.Add(Meldanix.Data.DynamicQuery.Where.Column(registeredusers.Columns.REGISTERNAME)
               .Equals.ConstantValue(escapedClientComputerName).End);

            var q = query.Compile();
            return _context.Execute(q).FirstOrDefault()?.GetDataObject<registeredusers>();
        }

        /// <summary>
        /// Gets all security domains
        /// </summary>
        public IEnumerable<secdomain> GetSecDomains()
        {
            return _context
                .Execute(_getSecDomainQuery)
                .Select(x => x.GetDataObject<secdomain>());
        }

        /// <summary>
        /// Gets the secsettings row
        /// </summary>
        public secsettings GetSecSettings()
        {
            return _context
                .Execute(_getSecSettingsQuery)
                .FirstOrDefault()?
                .GetDataObject<secsettings>();
        }

        /// <summary>
        ///  Gets all security principals
        /// </summary>
        public IEnumerable<secprincipal> GetSecPrincipals()
        {
            // Ordered by user group, and within a group by MAPPINGPURPOSE from highest to lowest.
            return _context
                .Execute(_getSecPrincipalQuery)
                .Select(x => x.GetDataObject<secprincipal>());
        }

        /// <summary>
        /// Gets the Facility Details
        /// </summary>
        /// <param name="facilityName">Facility name</param>
        /// <param name="facilitynamehl7">Facility HL7 name</param>
        public medfacility GetFacilityById(string facilityName, string facilitynamehl7)
        {
            // Matches a facility whose FACILITYNAME equals facilityName or whose FACILITYNAMEHL7
            // equals facilitynamehl7; when several rows match, only the first is returned.
            return _context
                .Execute(_getFacilityIDbyFacilityName, facilityName, facilitynamehl7)
                .FirstOrDefault()?
                .GetDataObject<medfacility>();
        }

        /// <summary>
        /// Gets the Facility Details
        /// </summary>
        /// <param name="facilityID">Facility ID</param>
        public medfacility GetFacilityByName(long facilityID)
        {
            // Looks up the facility row by FACILITYNUM; returns null when no facility has that id.
            return _context
                .Execute(_getFacilityNamebyFacilityID, facilityID)
                .FirstOrDefault()?
                .GetDataObject<medfacility>();
        }

        /// <summary>
        /// Obtains a sustained connection
        /// </summary>
        /// <returns>A disposable part of the sustained connection</returns>
        public IDisposable ObtainSustainedConnection()
        {
            // Dispose the returned object to release the connection; calls made before then share
            // it.
            return _context.ObtainSustainedConnection();
        }

        /// <summary>
        /// Gets the current Database DateTime
        /// </summary>
        /// <returns>The current database date</returns>
        public DateTimeOffset GetDatabaseDateTimeOffset()
        {
            // Time is taken from the database server, not the local clock, so values agree across
            // workstations.
            return _context.GetDatabaseDateTimeOffset();
        }

        /// <summary>
        /// Updates the registered user
        /// </summary>
        public long UpdateRegisteredusers(registeredusers registeredUsers)
        {
            // Returns the result of the context's Update for this row.
            return _context.Update(registeredUsers);
        }

        /// <summary>
        /// Inserts a new registered user
        /// </summary>
        public bool InsertRegisteredusers(registeredusers registeredUsers)
        {
            return _context.Insert(registeredUsers);
        }

        #region Queries

        /// <summary>
        /// Queries are built once as static fields and shared by every instance; each Value
        /// placeholder is filled from the arguments passed to Execute, in the order the
        /// placeholders appear.
        /// </summary>
        private static IQuery _getMaximumMaxnumkey =
            Select.Columns(maxnumkeys.Columns.MAXNUM.SQLMaxOf()).From<maxnumkeys>().EndQuery;

        private static IQuery _getDatabaseVersion =
            Select.Columns(licensetable.Columns.DBVERSION).From<licensetable>().EndQuery;

        private static IQuery _getLicenseTable =
            Select.From<licensetable>().EndQuery;

        private static IQuery _getSystemTable =
            Select.From<systemtable>().EndQuery;

        private static IQuery _getSystemTableEx =
            Select.From<systemtableex>().EndQuery;

        private static IQuery _getSystemKeyTable =
           Select.From<obsystemkey>().EndQuery;

        private static IQuery _getCryptConfigTable =
            Select.From<cryptoconfig>().EndQuery;

        private static IQuery _getMapping =
            Select.From<extsystemdef>().Where
                .Column(extsystemdef.Columns.EXTSYSTEMNUM).Equals.Value
                .And.Column(extsystemdef.Columns.FACILITYNUM).Equals.Value
                .EndQuery;

        private static IQuery _getExternalSystem =
            Select.From<externalsystem>().InnerJoin<extsystemdef>().On
                .Column(externalsystem.Columns.EXTSYSTEMNUM).Equals.Column(extsystemdef.Columns.EXTSYSTEMNUM).Where
                .Column(externalsystem.Columns.EXTSYSTEMTYPE).Equals.Value
                .And.Column(extsystemdef.Columns.FACILITYNUM).Equals.Value
            .EndQuery;

        private static IQuery _checkMappingExists =
            Select.From<extsystemdef>().Where
                .MAXROWCOUNT(1)
                 .And.Column(extsystemdef.Columns.FACILITYNUM).Equals.Value
            .EndQuery;

        private static IQuery _getExternalSystems =
            Select.From<externalsystem>().EndQuery;

        private static IQuery _getExternalKeywordTypes =
            Select.From<keytypexextsystem>()
                .OrderAscendingBy.Column(keytypexextsystem.Columns.EXTSYSTEMNUM)
                .OrderAscendingBy.Column(keytypexextsystem.Columns.SEQNUM)
            .EndQuery;

        private static IQuery _getExternalDocumentTypes =
            Select.From<doctypexextsystem>().EndQuery;

        private static IQuery _getExternalSystemValues =
            Select.From<extsystemvalues>().EndQuery;

        private static IQuery _getInstitutionsList =
            Select.From<institutions>().EndQuery;

        private static IQuery _getInstitutionDiskGroup =
            Select.From<instdiskgroup>().EndQuery;

        private static IQuery _getDocumentTemplates =
            Select.From<doctemplate>().EndQuery;

        private static IQuery _getDocumentTemplateForUserQuery =
            Select.Distinct.From<usergdoctemplate>()
                .InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergdoctemplate.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .EndQuery;

        private static IQuery _getSystemSettings =
            Select.From<systemsettings>().EndQuery;

        private static IQuery _getEulaEventsForCurrentVersion =
            Select.From<eulaevents>()
                .Where
                .Column(eulaevents.Columns.MAJORVERSION).GreaterThanEquals.Value
                .And.Column(eulaevents.Columns.ACTION).NotEquals.ConstantValue(0)
                .EndQuery;

        private static IQuery _getLdapSettings =
            Select.From<ldapsettings>().OrderAscendingBy.Column(ldapsettings.Columns.SEQNUM).EndQuery;

        private static IQuery _getSystemLockoutStatusQuery =
            Select.From<systemlockout>().Where.Column(systemlockout.Columns.FLAGS).GreaterThan.Value.EndQuery;

        private static IQuery _getLdapTrustedDomains =
            Select.From<ldapdomains>().EndQuery;

        private static IModifierQuery _productUsageUpdateQuery =
            Update<productusagecount>.Set
                .Column(productusagecount.Columns.USAGECOUNT).Equals.ThisColumn.Plus.ConstantValue(1)
                .Column(productusagecount.Columns.LASTLOGON).Equals.Value
                .Where.Column(productusagecount.Columns.OBPRODUCTID).Equals.Value
                .EndQuery;

        /// <summary>
        /// Workstations are listed alphabetically by REGISTERNAME.
        /// </summary>
        private static IQuery _getAllWorkstationsQuery =
            Select.From<registeredusers>()
                .OrderAscendingBy.Column(registeredusers.Columns.REGISTERNAME)
                .EndQuery;

        private static IQuery _getWorkstationByIDQuery =
            Select.From<registeredusers>().Where.Column(registeredusers.Columns.REGISTERNUM).Equals.Value.EndQuery;

        private static IQuery _getWorkstationByMachineIDQuery =
            Select.From<registeredusers>().Where.Column(registeredusers.Columns.MACHINEID).Equals.Value.EndQuery;

        private static IQuery _getSecDomainQuery =
            Select.From<secdomain>().EndQuery;

        private static IQuery _getSecSettingsQuery =
            Select.From<secsettings>().EndQuery;

        private static IQuery _getSecPrincipalQuery =
            Select.From<secprincipal>()
                .OrderAscendingBy.Column(secprincipal.Columns.USERGROUPNUM)
                .OrderDescendingBy.Column(secprincipal.Columns.MAPPINGPURPOSE)
            .EndQuery;

        private static IQuery _getFacilityIDbyFacilityName =
            Select.From<medfacility>()
                .Where.Column(medfacility.Columns.FACILITYNAME).Equals.Value
                .Or.Column(medfacility.Columns.FACILITYNAMEHL7).Equals.Value
                .EndQuery;

        private static IQuery _getFacilityNamebyFacilityID =
            Select.From<medfacility>()
                .Where.Column(medfacility.Columns.FACILITYNUM).Equals.Value
                .EndQuery;

        private static IQuery _getWorkstationByRegisterNameQuery =
           Select.From<registeredusers>().Where.Column(registeredusers.Columns.REGISTERNAME).Equals.Value
            .EndQuery;

        #endregion

        #region Private

        /// <summary>
        /// Internal so that instances are made through the Create factories.
        /// </summary>
        internal SystemContext(DatabaseContext context)
        {
            _context = context;
        }

        private DatabaseContext _context;

        private long lockStatus;

        #endregion
    }
}
