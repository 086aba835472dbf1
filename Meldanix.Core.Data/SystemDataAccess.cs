/*
 * Reads and updates system-level tables in the database: the version and license check, key and
 * crypto configuration, external-system mappings, institutions, templates, EULA events, security
 * settings, facilities and workstation registration. Most lookups use static fluent query objects
 * built once. Each call fills their Value placeholders, in order, from an object array and runs
 * them on a fresh DataOperation. Methods that issue several statements first open a sustained
 * connection so those statements share one connection. The Workstation update, insert and
 * connection methods pass straight through to DataAccessBase.
 */
using Meldanix.Core.Authentication.ActiveDirectory.Enhanced;
using Meldanix.Core.Authentication.Ldap;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Globalization;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Holds no instance fields of its own; the data source name goes to DataAccessBase, and the
	/// static queries are shared by every instance.
	/// </summary>
	internal class SystemDataAccess : DataAccessBase, ISystemDataAccess
	{
		/// <summary>
		/// Reads DBVERSION from the license table; GetSystemTables compares it against the schema's
		/// main version before loading anything else.
		/// </summary>
		private static IQuery _getDatabaseVersion = Select.Columns((DatabaseColumn)licensetable.Columns.DBVERSION).From<licensetable>().EndQuery;

		/// <summary>
		/// Finds the templates of every user group the user belongs to, through the user-to-group
		/// link table; the single placeholder is the user number.
		/// </summary>
		private static IQuery _getDocumentTemplateForUserQuery = Select.Distinct.From<usergdoctemplate>().InnerJoin<userxusergroup>().On
			.Column((DatabaseColumn)userxusergroup.Columns.USERGROUPNUM)
			.Equals.Column((DatabaseColumn)usergdoctemplate.Columns.USERGROUPNUM)
			.Where.Column((DatabaseColumn)userxusergroup.Columns.USERNUM)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Yields one aggregate row holding the largest MAXNUM across maxnumkeys.
		/// </summary>
		private static IQuery _getMaximumMaxnumkey = Select.Columns(((DatabaseColumn)maxnumkeys.Columns.MAXNUM).SQLMaxOf()).From<maxnumkeys>().EndQuery;

		/// <summary>
		/// Runs with no parameters and returns every registered workstation sorted by register
		/// name.
		/// </summary>
		private static IQuery _getAllWorkstationsQuery = Select.From<registeredusers>().OrderAscendingBy.Column((DatabaseColumn)registeredusers.Columns.REGISTERNAME)
			.EndQuery;

		private static IQuery _getWorkstationByIDQuery = Select.From<registeredusers>().Where.Column((DatabaseColumn)registeredusers.Columns.REGISTERNUM)
			.Equals.Value.EndQuery;

		private static IQuery _getWorkstationByMachineIDQuery = Select.From<registeredusers>().Where.Column((DatabaseColumn)registeredusers.Columns.MACHINEID)
			.Equals.Value.EndQuery;

		/// <summary>
		/// The placeholder is the flag threshold; GetSystemLockoutStatus passes 0, so it returns
		/// true as soon as one lockout row has a positive FLAGS value.
		/// </summary>
		private static IQuery _getSystemLockoutStatusQuery = Select.From<systemlockout>().Where.Column((DatabaseColumn)systemlockout.Columns.FLAGS)
			.GreaterThan.Value.EndQuery;

		/// <summary>
		/// USAGECOUNT is raised in SQL as column plus constant 1, so the new count comes from the
		/// stored value and not from a value read earlier; the placeholders are LASTLOGON, then
		/// OBPRODUCTID.
		/// </summary>
		private static IModifierQuery<productusagecount> _productUsageUpdateQuery = Meldanix.Data.Update<productusagecount>.Set.Column((DatabaseColumn)productusagecount.Columns.USAGECOUNT).Equals.ThisColumn.Plus.ConstantValue(1)
			.Column((DatabaseColumn)productusagecount.Columns.LASTLOGON)
			.Equals.Value.Where.Column((DatabaseColumn)productusagecount.Columns.OBPRODUCTID)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Matches rows for the given major version or any later one, leaving out rows whose ACTION
		/// is 0.
		/// </summary>
		private static IQuery _getEulaEventsForCurrentVersion = Select.From<eulaevents>().Where.Column((DatabaseColumn)eulaevents.Columns.MAJORVERSION)
			.GreaterThanEquals.Value.And.Column((DatabaseColumn)eulaevents.Columns.ACTION)
			.NotEquals.ConstantValue(0)
			.EndQuery;

		private static Type productSoldType = typeof(productsold);

		private static Type regUsersProductsType = typeof(regusersproducts);

		/// <summary>
		/// Placeholders are the external system number, then the facility number.
		/// </summary>
		private static IQuery _getMapping = Select.From<extsystemdef>().Where.Column((DatabaseColumn)extsystemdef.Columns.EXTSYSTEMNUM)
			.Equals.Value.And.Column((DatabaseColumn)extsystemdef.Columns.FACILITYNUM)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Placeholders are the external system type, then the facility number; the inner join
		/// keeps only systems that have a definition row.
		/// </summary>
		private static IQuery _getExternalSystem = Select.From<externalsystem>().InnerJoin<extsystemdef>().On
			.Column((DatabaseColumn)externalsystem.Columns.EXTSYSTEMNUM)
			.Equals.Column((DatabaseColumn)extsystemdef.Columns.EXTSYSTEMNUM)
			.Where.Column((DatabaseColumn)externalsystem.Columns.EXTSYSTEMTYPE)
			.Equals.Value.And.Column((DatabaseColumn)extsystemdef.Columns.FACILITYNUM)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Stops after one row, because it only needs to learn whether the facility has any
		/// external-system definition at all.
		/// </summary>
		private static IQuery _checkMappingExists = Select.From<extsystemdef>().Where.MAXROWCOUNT(1).And.Column((DatabaseColumn)extsystemdef.Columns.FACILITYNUM)
			.Equals.Value.EndQuery;

		/// <summary>
		/// The name may match either the plain or the HL7 facility name, so callers pass the same
		/// value for both placeholders.
		/// </summary>
		private static IQuery _getFacilityIDbyFacilityName = Select.From<medfacility>().Where.Column((DatabaseColumn)medfacility.Columns.FACILITYNAME)
			.Equals.Value.Or.Column((DatabaseColumn)medfacility.Columns.FACILITYNAMEHL7)
			.Equals.Value.EndQuery;

		private static IQuery _getFacilityIDbyID = Select.From<medfacility>().Where.Column((DatabaseColumn)medfacility.Columns.FACILITYNUM)
			.Equals.Value.EndQuery;

		internal SystemDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		public bool VerifyMaxNumKeyUnder32bit(bool use64bit)
		{
			long maxNumKey = Convert.ToInt64(StaticQueryExt.Execute(_getMaximumMaxnumkey, NewDataOperation()).GetSqlMax((DatabaseColumn)maxnumkeys.Columns.MAXNUM));
			// 2147483647 is Int32.MaxValue; a key at or above it no longer fits 32 bits, and the
			// check fails whatever use64bit says.
			if (maxNumKey >= 2147483647)
			{
				return false;
			}
			// The warning band starts 500,000 below Int32.MaxValue. For example, 2147000000 logs a
			// warning and still returns true, and with use64bit set no warning is written.
			if (!use64bit && maxNumKey > 2146983647)
			{
				WarningLogWriter.Write("A maxnum value is close to overflow: " + maxNumKey);
			}
			return true;
		}

		public void GetSystemTables(ref systemtable sysTable, ref systemtableex sysexTable, ref licensetable licTable)
		{
			// One connection covers the version check and the three table reads.
			using (ObtainSustainedConnection())
			{
				DataOperation dataOperation = NewDataOperation();
				string dbversion = StaticQueryExt.Execute(_getDatabaseVersion, dataOperation).GetDataObject<licensetable>().dbversion;
				// Versions compare as ordinal, case-insensitive text, one character at a time, not
				// as numbers; a stored version that orders before the required one throws before
				// any ref argument is assigned.
				if (string.Compare(dbversion, DatabaseSchema.MainVersion, StringComparison.OrdinalIgnoreCase) < 0)
				{
					throw new UnsupportedDatabaseVersionException("The current version of this database does not support this version of Core Services. Current database version is '" + dbversion + "' minimum required database version is '" + DatabaseSchema.MainVersion + "'");
				}
				sysTable = dataOperation.Select<systemtable>();
				licTable = dataOperation.Select<licensetable>();
				sysexTable = dataOperation.Select<systemtableex>();
			}
		}

		public void GetSystemKeyTable(ref obsystemkey sysKeyTable)
		{
			// Any exception from the read is swallowed, and the caller receives a null table.
			try
			{
				sysKeyTable = NewDataOperation().Select<obsystemkey>();
			}
			catch
			{
				sysKeyTable = null;
			}
		}

		public cryptoconfig GetCryptConfigTable()
		{
			try
			{
				return NewDataOperation().Select<cryptoconfig>();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the external system number that applies to this facility, or 0 when none
		/// applies.
		/// </summary>
		public long GetExternalSystemID(ExternalSystemType externalSystemType, long facilityID)
		{
			long externalSystemID = (long)externalSystemType;
			// Enum values above 100 count as concrete system numbers and need a definition row for
			// the facility. For example, 150 with facility 7 returns 150 only if extsystemdef has
			// the pair (150, 7); otherwise it returns 0.
			if (externalSystemID > 100)
			{
				if (StaticQueryExt.Execute<extsystemdef>(_getMapping, NewDataOperation(), new object[2] { externalSystemID, facilityID }) != null)
				{
					return externalSystemID;
				}
				return 0L;
			}
			// Values of 100 or less are matched against EXTSYSTEMTYPE instead, and the matched
			// system's own number is returned.
			AggregateDataObject aggregateDataObject = StaticQueryExt.Execute(_getExternalSystem, NewDataOperation(), new object[2] { externalSystemID, facilityID });
			if (aggregateDataObject == null)
			{
				// If no system of that type is defined for the facility, a facility with no
				// definitions at all gets the type value itself as the result, and a facility with
				// other definitions gets 0.
				if (StaticQueryExt.Execute<extsystemdef>(_checkMappingExists, NewDataOperation(), new object[1] { facilityID }) == null)
				{
					return externalSystemID;
				}
				return 0L;
			}
			externalsystem dataObject = aggregateDataObject.GetDataObject<externalsystem>();
			// A joined row without an externalsystem part yields 0.
			if (dataObject != null)
			{
				return dataObject.extsystemnum;
			}
			return 0L;
		}

		public DataObjectList<externalsystem> GetExternalSystems()
		{
			return NewDataOperation().SelectList<DataObjectList<externalsystem>>();
		}

		public DataObjectList<keytypexextsystem> GetExternalKeywordTypes()
		{
			// There is no filter; sorting by system number and then sequence number keeps each
			// system's keyword types together and in sequence.
			OrderClause orderClause = new OrderClause();
			orderClause.Add((string)(DatabaseColumn)keytypexextsystem.Columns.EXTSYSTEMNUM);
			orderClause.Add((string)(DatabaseColumn)keytypexextsystem.Columns.SEQNUM);
			return NewDataOperation().SelectList<DataObjectList<keytypexextsystem>>((WhereClause)null, orderClause);
		}

		public DataObjectList<doctypexextsystem> GetExternalDocumentTypes()
		{
			return NewDataOperation().SelectList<DataObjectList<doctypexextsystem>>();
		}

		public DataObjectList<extsystemvalues> GetExternalSystemValues()
		{
			return NewDataOperation().SelectList<DataObjectList<extsystemvalues>>();
		}

		public InstitutionList GetInstitutions()
		{
			// Both list reads share one connection.
			using (ObtainSustainedConnection())
			{
				DataOperation dataOperation = NewDataOperation();
				InstitutionList institutionList = dataOperation.SelectList<InstitutionList>();
				// Each disk-group row sets the defaults on its institution. Rows whose institution
				// is not in the list are skipped, and a later row for the same institution
				// overwrites an earlier one.
				foreach (instdiskgroup item in dataOperation.SelectList<DataObjectList<instdiskgroup>>())
				{
					Institution institution = ((DataObjectListBase<Institution>)institutionList).Find(item.institution);
					if (institution != null)
					{
						institution.DefaultDiskgroupID = item.diskgroupnum;
						institution.DefaultDiskgroupFlags = item.flags;
					}
				}
				return institutionList;
			}
		}

		public DocumentTemplateList GetDocumentTemplates()
		{
			return NewDataOperation().SelectList<DocumentTemplateList>();
		}

		public UserGDocTemplateList GetDocumentTemplatesForUser(User user)
		{
			UserGDocTemplateList userGDocTemplateList = new UserGDocTemplateList();
			// user must not be null; its ID fills the single placeholder, and each joined row is
			// wrapped in a UserGDocTemplate.
			foreach (AggregateDataObject item in StaticQueryExt.ExecuteList(_getDocumentTemplateForUserQuery, NewDataOperation(), new object[1] { user.ID }))
			{
				UserGDocTemplate template = new UserGDocTemplate(item.GetDataObject<usergdoctemplate>());
				((DataObjectListBase<UserGDocTemplate>)userGDocTemplateList).Add(template);
			}
			return userGDocTemplateList;
		}

		public SystemSettingsList GetSystemSettings()
		{
			return NewDataOperation().SelectList<SystemSettingsList>();
		}

		public DataObjectList<eulaevents> GetEULAInfoForCurrentVersion(long majorVersion)
		{
			DataOperation dataOperation = NewDataOperation();
			return StaticQueryExt.ExecuteList<eulaevents>(_getEulaEventsForCurrentVersion, dataOperation, new object[1] { majorVersion });
		}

		public LdapServerSettingsList GetLdapSettings()
		{
			OrderClause orderClause = new OrderClause();
			orderClause.Add((string)(DatabaseColumn)ldapsettings.Columns.SEQNUM);
			return NewDataOperation().SelectList<LdapServerSettingsList>((WhereClause)null, orderClause);
		}

		public bool GetSystemLockoutStatus()
		{
			return StaticQueryExt.Execute(_getSystemLockoutStatusQuery, NewDataOperation(), new object[1] { 0 }) != null;
		}

		public LdapTrustedDomainList GetLdapTrustedDomains()
		{
			return NewDataOperation().SelectList<LdapTrustedDomainList>();
		}

		public void UpdateProductFeatureUsage(long shiftedValue, DateTime now)
		{
			// The increment and the fallback insert share one connection.
			using (ObtainSustainedConnection())
			{
				DataOperation dataOperation = NewDataOperation();
				// Zero affected rows means the product has no usage row yet, so one is inserted
				// with count 1 and the same timestamp; otherwise the existing count has already
				// been raised by one.
				if (StaticQueryExt.Execute((IModifierQuery)_productUsageUpdateQuery, dataOperation, new object[2] { now, shiftedValue }) == 0)
				{
					productusagecount productusagecount = new productusagecount();
					productusagecount.IsNew = true;
					productusagecount.usagecount = 1L;
					productusagecount.lastlogon = now;
					productusagecount.obproductid = shiftedValue;
					productusagecount obj = productusagecount;
					dataOperation.Insert(obj);
				}
			}
		}

		public WorkstationList GetAllWorkstations()
		{
			return StaticQueryExt.ExecuteListAs<WorkstationList>(_getAllWorkstationsQuery, NewDataOperation(), new object[0]);
		}

		public Workstation GetWorkstation(long wsid)
		{
			return StaticQueryExt.ExecuteAs<Workstation>(_getWorkstationByIDQuery, NewDataOperation(), new object[1] { wsid });
		}

		public Workstation GetWorkstationByMachineID(string machineID)
		{
			return StaticQueryExt.ExecuteAs<Workstation>(_getWorkstationByMachineIDQuery, NewDataOperation(), new object[1] { machineID });
		}

		public Workstation GetWorkstation(string escapedClientComputerName, string clientMacAddress, bool useMachineIDForWorkstationSearch)
		{
			WhereClause whereClause = new WhereClause();
			// A MAC value of twelve X characters, compared case-insensitively, is treated as an
			// invalid MAC. The lookup then falls back to the computer name, which must be present.
			if (string.Compare(clientMacAddress, "XXXXXXXXXXXX", true, CultureInfo.InvariantCulture) == 0)
			{
				if (string.IsNullOrEmpty(escapedClientComputerName))
				{
					throw new InvalidOperationException("Invalid MAC Address and no client name. Cannot register workstation");
				}
				whereClause.Add((string)(DatabaseColumn)registeredusers.Columns.REGISTERNAME, escapedClientComputerName);
			}
			else
			{
				// Otherwise the workstation is matched against any of the '~'-separated MAC
				// addresses.
				whereClause.Add(generateMacAddressWhereClause(clientMacAddress));
				if (useMachineIDForWorkstationSearch)
				{
					// With machine-ID search on, the method also adds a condition that MACHINEID
					// equal the empty string.
					whereClause.Add((string)(DatabaseColumn)registeredusers.Columns.MACHINEID, string.Empty);
				}
			}
			return NewDataOperation().Select<Workstation>(whereClause);
		}

		public Workstation GetWorkstationByMachineNameAndMACAddresses(string escapedClientComputerName, string clientMacAddress)
		{
			WhereClause whereClause = new WhereClause();
			// Unlike the other overload, this one always requires the name and adds both the name
			// and the MAC list as conditions.
			if (string.IsNullOrEmpty(escapedClientComputerName))
			{
				throw new InvalidOperationException("Invalid client name. Cannot register workstation");
			}
			whereClause.Add((string)(DatabaseColumn)registeredusers.Columns.REGISTERNAME, escapedClientComputerName);
			whereClause.Add(generateMacAddressWhereClause(clientMacAddress));
			return NewDataOperation().Select<Workstation>(whereClause);
		}

		private static WhereClause generateMacAddressWhereClause(string clientMacAddress)
		{
			string[] macAddresses = loadMACAddresses(clientMacAddress);
			WhereClause whereClause = new WhereClause();
			// Each address becomes a MACADDRESS condition joined with OR, so "AA~BB" gives
			// MACADDRESS = AA OR MACADDRESS = BB.
			foreach (string value in macAddresses)
			{
				whereClause.Add((string)(DatabaseColumn)registeredusers.Columns.MACADDRESS, value, Connector.OR);
			}
			return whereClause;
		}

		private static string[] loadMACAddresses(string clientMacAddress)
		{
			// Split keeps empty entries, so "AA~~BB" or a trailing '~' adds a condition for an
			// empty address; a null argument throws NullReferenceException.
			return clientMacAddress.Split('~');
		}

		public DateTime GetDBTime()
		{
			return GetDatabaseTime();
		}

		public DateTime GetUTCDBTime()
		{
			return GetUTCDatabaseTime();
		}

		public SecDomainList GetSecDomains()
		{
			return NewDataOperation().SelectList<SecDomainList>();
		}

		public SecSettings GetSecSettings()
		{
			return NewDataOperation().Select<SecSettings>();
		}

		public OBGroupMappingMap GetSecPrincipals()
		{
			OBGroupMappingMap oBGroupMappingMap = new OBGroupMappingMap();
			OrderClause orderClause = new OrderClause();
			orderClause.Add((string)(DatabaseColumn)secprincipal.Columns.USERGROUPNUM);
			// Items are appended in read order, so sorting by group and then by mapping purpose
			// descending leaves each group's list in descending purpose order.
			orderClause.Add((string)(DatabaseColumn)secprincipal.Columns.MAPPINGPURPOSE, OrderType.DESC);
			foreach (SecPrincipal item in NewDataOperation().SelectList<DataObjectList<SecPrincipal>>((WhereClause)null, orderClause))
			{
				// The group's list is created the first time its UserGroupNum appears.
				if (!oBGroupMappingMap.TryGetValue(item.UserGroupNum, out DataObjectList<SecPrincipal> value))
				{
					value = new DataObjectList<SecPrincipal>();
					oBGroupMappingMap.Add(item.UserGroupNum, value);
				}
				((DataObjectListBase<SecPrincipal>)value).Add(item);
			}
			return oBGroupMappingMap;
		}

		public long GetFacilityID(string facilityName)
		{
			// A null or empty name returns 0 without a query, but a non-empty name with no match
			// throws.
			if (string.IsNullOrEmpty(facilityName))
			{
				return 0L;
			}
			medfacility dataObject = StaticQueryExt.Execute<medfacility>(_getFacilityIDbyFacilityName, NewDataOperation(), new object[2] { facilityName, facilityName });
			if (dataObject == null)
			{
				throw new Exception($"Facility {facilityName} is unknown.");
			}
			return dataObject.facilitynum;
		}

		public string GetFacilityName(long facilityID)
		{
			medfacility dataObject = StaticQueryExt.Execute<medfacility>(_getFacilityIDbyID, NewDataOperation(), new object[1] { facilityID });
			if (dataObject == null)
			{
				return null;
			}
			string facilitynamehl = dataObject.facilitynamehl7;
			// The HL7 name is used when it is present and the plain name otherwise; an unknown ID
			// has already returned null.
			if (!string.IsNullOrEmpty(facilitynamehl))
			{
				return facilitynamehl;
			}
			return dataObject.facilityname;
		}

		/// <summary>
		/// Makes the base method public; disposing the returned object ends the sustained
		/// connection, as the using blocks above rely on.
		/// </summary>
		public IDisposable ObtainSustainedConnection()
		{
			return base.ObtainSustainedConnection();
		}

		public long Update(Workstation registeredUsers)
		{
			return base.Update(registeredUsers);
		}

		public bool Insert(Workstation registeredUsers)
		{
			return base.Insert(registeredUsers);
		}

		public bool Save(Workstation registeredUsers)
		{
			// Save reports true only when Update returns a positive count, and it never inserts.
			return base.Update(registeredUsers) > 0;
		}
	}
}
