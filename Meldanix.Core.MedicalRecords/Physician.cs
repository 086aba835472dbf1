using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Security;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Strings = Meldanix.Localization.Strings;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a physician, backed by a <see cref="FenteLor.physicianinfo"/> record and its <see cref="FenteLor.useraccount"/>.
    /// </summary>
    public class Physician : CoreDataObjectContainerDataSourceBased<physicianinfo>,
                             IDataIndexedById, ICoreObjectIndexedById, ICloneable, Common.Core.MedicalRecords.Physician.IPhysician
    {
        #region Constants

        /// <summary>
        /// Table name of Physician
        /// </summary>
        public const string TableName = "physicianinfo";

        #endregion

        /// <summary>
        /// Accessor to the user information for this physician.
        /// </summary>
        private UserInfo _userInfo;
        
        /// <summary>
        /// Accessor to the useraccount information for this physician.
        /// </summary>
        private useraccount _userAccount;

        /// <summary>
        /// List of physicians whose charts this physician is allowed to view
        /// </summary>
        private PhysicianList _coveredPhysicianForViewCharts;

        /// <summary>
        /// List of physicians (includes residents) whose charts this physician is allowed to limited complete
        /// </summary>
        private PhysicianList _coveredPhysicianForLimitedCompletion;

        /// <summary>
        /// List of physicians (non-residents) whose charts this physician is allowed to complete
        /// </summary>
        private PhysicianList _coveredPhysicianForFullCompletion;

        /// <summary>
        /// List of non-deactivated physicians whose charts this physician is allowed to view
        /// </summary>
        private PhysicianList _coveredActivePhysicianForViewCharts;

        /// <summary>
        /// List of non-deactivated physicians (includes residents) whose charts this physician is allowed to limited complete
        /// </summary>
        private PhysicianList _coveredActivePhysicianForLimitedCompletion;

        /// <summary>
        /// List of non-deactivated physicians (non-residents) whose charts this physician is allowed to complete
        /// </summary>
        private PhysicianList _coveredActivePhysicianForFullCompletion;

        /// <summary>
        /// Provider Specialty name
        /// </summary>
        /// <remarks>
        /// This is only used when a view contains the provider specialty name that is different from that assigned to the physician.
        /// </remarks>
        private string _provSpecialtyName;

        /// <inheritdoc/>
        private bool _IsAttendingPhysician;

        /// <inheritdoc/>
        private bool _IsPhysicianEligible;

        /// <summary>
        /// Accessor to the List of <see cref="PhysicianGroup"/> for this physician
        /// </summary>
        private PhysicianGroupList _physicianGroups;

        /// <summary>
        /// Creates an empty physician.
        /// </summary>
        public Physician()
        {
        }

        /// <summary>
        /// Creates a <see cref="Meldanix.Core.MedicalRecords.Physician">Physician</see> object using the specified <see cref="Meldanix.Data.DataSourceName">DataSourceName</see>, <see cref="FenteLor.physicianinfo">physicianinfo</see> and <see cref="FenteLor.useraccount">useraccount</see>
        /// </summary>
        public Physician(string dataSource, physicianinfo physician, useraccount ua)
        {
            this.DataSourceName = dataSource;
            dataObject = physician;
            _userAccount = ua;
        }

        /// <summary>
        /// LastPollTime
        /// </summary>
        public DateTime LastPollTime
        {
            get { return dataObject.lastpolltime; }
            set { dataObject.lastpolltime = value; }
        }

        /// <summary>
        /// Gets/Sets the default display seconds
        /// </summary>
        public long AutoDisplaySeconds
        {
            get { return dataObject.defdisplaysec; }
            set { dataObject.defdisplaysec = value; }
        }

        /// <summary>
        /// Gets/Sets the Physician User ID.
        /// </summary>
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// Gets or sets the full name
        /// </summary>
        public string FullName
        {
            get { return dataObject.fullphysname; }
            set { dataObject.fullphysname = value; }
        }

        /// <summary>
        /// Gets or sets the signature name
        /// </summary>
        public string SignatureName
        {
            get { return dataObject.signphysname; }
            set { dataObject.signphysname = value; }
        }

        /// <summary>
        /// Physician ID
        /// </summary>
        public string PhysicianID
        {
            get { return dataObject.physnumber; }
            set { dataObject.physnumber = value; }
        }

        /// <summary>
        /// Name prefix
        /// </summary>
        public string NamePrefix
        {
            get { return dataObject.nameprefix; }
            set { dataObject.nameprefix = value; }
        }

        /// <summary>
        /// Name suffix
        /// </summary>
        public string NameSuffix
        {
            get { return dataObject.namesuffix; }
            set { dataObject.namesuffix = value; }
        }

        /// <summary>
        /// Gets the formatted full name of the physician.
        /// </summary>
        public string FullNameWithID
        {
            get { return string.Format("{0}{1}{2}", FullName, StringUtils.IsNullOrEmpty(PhysicianID) ? "" : " - ", PhysicianID); }
        }

        /// <summary>
        /// UPIN #
        /// </summary>
        public string UPINN
        {
            get { return dataObject.upinn; }
            set { dataObject.upinn = value; }
        }

        /// <summary>
        /// Medical license number
        /// </summary>
        public string StateLicenseNumber
        {
            get { return dataObject.statelicnumber; }
            set { dataObject.statelicnumber = value; }
        }

        /// <summary>
        /// Address #1
        /// </summary>
        public string AddressLine1
        {
            get { return dataObject.address1; }
            set { dataObject.address1 = value; }
        }

        /// <summary>
        /// Address #2
        /// </summary>
        public string AddressLine2
        {
            get { return dataObject.address2; }
            set { dataObject.address2 = value; }
        }

        /// <summary>
        /// City
        /// </summary>
        public string City
        {
            get { return dataObject.city; }
            set { dataObject.city = value; }
        }

        /// <summary>
        /// State
        /// </summary>
        public string State
        {
            get { return dataObject.state; }
            set { dataObject.state = value; }
        }

        /// <summary>
        /// Zip Code
        /// </summary>
        public string ZipCode
        {
            get { return dataObject.zipcode; }
            set { dataObject.zipcode = value; }
        }

        /// <summary>
        /// E-mail 
        /// </summary>
        public string Email
        {
            get { return dataObject.email; }
            set { dataObject.email = value; }
        }

        /// <summary>
        /// Fax Number
        /// </summary>
        public string FaxNumber
        {
            get { return dataObject.faxnum; }
            set { dataObject.faxnum = value; }
        }

        /// <summary>
        /// Meditech Mnemonic
        /// </summary>
        public string MeditechMnemonic
        {
            get { return dataObject.mtprovmnemonic; }
            set { dataObject.mtprovmnemonic = value; }
        }

        /// <summary>
        /// Last Name
        /// </summary>
        public string LastName
        {
            get { return dataObject.lastname; }
            set { dataObject.lastname = value; }
        }

        /// <summary>
        /// First Name
        /// </summary>
        public string FirstName
        {
            get { return dataObject.firstname; }
            set { dataObject.firstname = value; }
        }

        /// <summary>
        /// MD/DO/ETC
        /// </summary>
        public string PhysicianDegree
        {
            get { return dataObject.physdegree; }
            set { dataObject.physdegree = value; }
        }

        /// <summary>
        /// Middle Name
        /// </summary>
        public string MiddleName
        {
            get { return dataObject.middlename; }
            set { dataObject.middlename = value; }
        }

        /// <summary>
        /// Get a physician's <see cref="UserInfo"/>
        /// </summary>
        public UserInfo UserInfo
        {
            get
            {
                if (_userInfo == null)
                {
                    // The result is cached only when it is found. A null result means the lookup
                    // runs again on the next access.
                    _userInfo = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(UserID);
                }
                return _userInfo;
            }
            set
            {
                _userInfo = value;
                // Clearing UserInfo sets UserID to 0, and so ID becomes 0 as well.
                UserID = (_userInfo != null) ? _userInfo.ID : 0L;
            }
        }

        /// <summary>
        /// provspecialtynum
        /// </summary>
        public Specialty Specialty
        {
            get { return Specialty.FromID(DataSourceName, dataObject.provspecialtynum); }
        }

        /// <summary>
        /// Provider Specialty name
        /// </summary>
        /// <remarks>
        /// This is only used when a view contains the provider specialty name that is different from that assigned to the physician.
        /// </remarks>
        public string ProvSpecialtyName
        {
            // The getter always overwrites the stored name with the assigned specialty's name, or
            // an empty string when there is none, so a set value is never returned.
            get { return _provSpecialtyName = (Specialty != null) ? Specialty.Name : string.Empty; }
            set { _provSpecialtyName = value; }
        }

        /// <summary>
        /// physspecialty
        /// </summary>
        public string SpecialtyName
        {
            get { return dataObject.physspecialty; }
            set { dataObject.physspecialty = value; }
        }

        /// <summary>
        /// Gets or Sets the physician specialty ID
        /// </summary>
        public long SpecialtyID
        {
            get { return dataObject.provspecialtynum; }
            set { dataObject.provspecialtynum = value; }
        }

        /// <inheritdoc/>
        public bool IsAttendingPhysician
        {
            get { return _IsAttendingPhysician; }
            set { _IsAttendingPhysician = value; }
        }

        /// <inheritdoc/>
        public bool IsPhysicianEligible
        {
            get { return _IsPhysicianEligible; }
            set { _IsPhysicianEligible = value; }
        }
        #region IDataIndexedById Members

        /// <inheritdoc />
        public long ID
        {
            get { return UserID; }
            set { UserID = value; }
        }

        #endregion

        /// <inheritdoc/>
        public string PhoneNumber
        {
            get { return dataObject.phonenumber; }
            set { dataObject.phonenumber = value; }
        }

        /// <inheritdoc/>
        public string PagerNumber
        {
            get { return dataObject.pagernumber; }
            set { dataObject.pagernumber = value; }
        }

        /// <inheritdoc/>
        public string Organization
        {
            get { return dataObject.organization; }
            set { dataObject.organization = value; }
        }

        /// <inheritdoc/>
        public string Country
        {
            get { return dataObject.country; }
            set { dataObject.country = value; } 
        }

        /// <summary>
        /// Gets the text to display in the note placed on deficiencies when the physician electronically signs them.
        /// </summary>
        public string SignatureDeficiencyText
        {
            get
            {
                string answer = SignatureName;
                if (MedicalSystemSettings.GetMedicalSystemSettings(DataSourceName).IncludePhysicianNumberInSignatureDeficiencyText)
                {
                    answer = answer + " #" + PhysicianID;
                }
                return "Elec. Sign Here\n" + answer + "\non " + TimeZoneHelper.GetUnsignedSignatureDate(DataSourceName);
            }
        }    

        /// <summary>
        /// Gets the flags from the useraccount table.
        /// </summary>
        public long UserAccountFlags
        {
            get
            {
                return _userAccount.licenseflag;
            }
        }

        /// <summary>
        /// Gets the flags2 from the useraccount table
        /// </summary>
        public long UserAccountFlags2
        {
            get
            {
                return _userAccount.licenseflag2;
            }
        }

        /// <summary>
        /// Gets the UserAccount associated with the physician
        /// </summary>
        public useraccount UserAccount
        {
            get
            {
                return _userAccount;
            }
        }

        /// <summary>
        /// Gets the disable login information from the useraccount table.
        /// </summary>
        public long DisableLogin
        {
            get
            {
                return _userAccount.disablelogin;
            }
        }

        /// <summary>
        /// TRUE if the physician deactivated.
        /// </summary>
        /// <remarks>
        /// This value is stored in the useraccount table
        /// </remarks>
        public bool IsDeactivated
        {
            get
            {
                // Only licenseflag is tested, and the Deactivated flag is read from the
                // useraccount passed to the constructor.
                var ua = new useraccount { licenseflag = UserAccountFlags, licenseflag2 = UserAccountFlags2 };
                return FlagUtility.IsFlagSet(ua.licenseflag, User.UserSettingsFlags1.Deactivated);
            }
        }

        /// <summary>
        /// TRUE if the physician is a resident, FALSE if it is a full privilege physician.
        /// </summary>
        public bool IsResident
        {
            get { return OnBaseUtility.IsFlagSet(dataObject.flags, PhysicianInfoFlags.Resident); }
            set { dataObject.flags = OnBaseUtility.SetFlag(dataObject.flags, PhysicianInfoFlags.Resident, value); }
        }

        /// <summary>
        /// Gets if the physician is required to change his password at the next login.
        /// </summary>
        public bool ChangePasswordAtLogin
        {
            get
            {
                return FlagUtility.IsFlagSet(_userAccount.userpref3, (long)User.UserPrefFlag.ResetPasswordOnFirstLogin);
            }
        }

        /// <summary>
        /// List of physician groups this physician is a member of
        /// </summary>
        public PhysicianGroupList PhysicianGroups
        {
            get
            {
                if (_physicianGroups == null)
                {
                    var physicianGroupDataAccess = new PhysicianGroupDataAccess(DataSourceName);
                    _physicianGroups = physicianGroupDataAccess.GetPhysicianGroupsForPhysician(UserID);
                }

                return _physicianGroups;
            }
        }

        #region Static Methods

        /// <summary>
        /// Gets all physicians.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="includeDeactivated">Indication of whether deactivated physicians should be included in the returned <see cref="PhysicianList"/></param>
        /// <returns>Returns a list of all physicians.</returns>
        public static PhysicianList GetAllPhysicians(Session session, bool includeDeactivated)
        {
            return PhysicianProvider.GetAllPhysicians(session.DataSourceName, includeDeactivated);
        }

        /// <summary>
        /// Gets all physicians.
        /// </summary>
        /// <param name="datasource"><see cref="DataSourceName">DataSourceName</see> of the database to be queried</param>
        /// <param name="includeDeactivated">Indication of whether deactivated physicians should be included in the returned <see cref="PhysicianList"/></param>
        /// <returns>Returns a list of all physicians.</returns>
        public static PhysicianList GetAllPhysicians(string datasource, bool includeDeactivated)
        {
            return PhysicianProvider.GetAllPhysicians(datasource, includeDeactivated);
        }

        /// <summary>
        /// Get all physicians for a given facility
        /// </summary>
        /// <param name="session">Session to use when getting physicians</param>
        /// <param name="facilityID">Facility ID to return physicians for, specify 0 to return all active physicians</param>
        /// <param name="includeUser">If the UserID is included when creating the physicians, default false</param>
        /// <returns></returns>
        public static PhysicianList GetPhysiciansForFacilityID(Session session, long facilityID, bool includeUser = false)
        {
            PhysicianList answer = null;
            var key = "Physicians-facility-" + facilityID + (includeUser ? "-user" : "");
            CacheMap map;

            // The cached list is keyed on facility ID and the includeUser option, so each option
            // keeps its own list for that facility until the cache is cleared.
            if (session.Cache.TryGetItem(CacheKey.PhysiciansFacility, out map)) // cache getter/setter
            {
                if (!map.TryGetValue(key, out answer))
                {
                    answer = GetPhysiciansFromDBForFacilityID(session, facilityID, includeUser);

                    map.Add(key, answer);
                }
            }
            else
            {
                answer = GetPhysiciansFromDBForFacilityID(session, facilityID, includeUser);

                session.Cache.AddItem(CacheKey.PhysiciansFacility,
                                      new CacheMap {{key, answer}},
                                      true);
            }

            return answer;
        }

        private static PhysicianList GetPhysiciansFromDBForFacilityID(Session session, long facilityID, bool includeUser)
        {
            var dataAccess = new DataAccess(session);
            // A facility ID of 0 returns all active physicians and ignores includeUser.
            if (facilityID == 0)
            {
                return dataAccess.GetActivePhysicians();
            }

            return includeUser
                ? dataAccess.GetPhysiciansAndUserForFacilityID(facilityID)
                : dataAccess.GetPhysiciansForFacilityID(facilityID);
        }

        /// <summary>
        /// Gets a list of resident physicians
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="includeDeactivated">Indication of whether deactivated physicians should be included in the returned <see cref="PhysicianList"/></param>
        /// <returns>Returns a list of all physician residents, an empty list if no residents exist.</returns>
        public static PhysicianList GetResidentPhysicians(Session session, bool includeDeactivated)
        {
            return PhysicianProvider.GetResidents(session.DataSourceName, includeDeactivated);
        }

        /// <summary>
        /// Gets a list of nonresident (i.e. full privilege) physicians
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="includeDeactivated">Indication of whether deactivated physicians should be included in the returned <see cref="PhysicianList"/></param>
        /// <returns>Returns a list of all nonresident physicians, an empty list if none exist.</returns>
        public static PhysicianList GetNonresidentPhysicians(Session session, bool includeDeactivated)
        {
            return PhysicianProvider.GetNonresidents(session.DataSourceName, includeDeactivated);
        }

        /// <summary>
        /// Returns all consulting physicians assigned to chart
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
        /// <returns></returns>
        public static PhysicianList GetConsultingPhysicians(Session session, long chartId)
        {
            var da = new PhysicianDataAccess(session);
            return da.GetConsultingPhysicians(chartId);
        }

        /// <summary>
        /// Returns all consulting physicians assigned to any of the supplied charts
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartIDs"></param>
        /// <returns></returns>
        public static PhysicianList GetConsultingPhysicians(Session session, IEnumerable<long> chartIDs)
        {
            var da = new PhysicianDataAccess(session);
            return da.GetConsultingPhysicians(chartIDs);
        }

        /// <summary>
        /// Returns a mapping of chartIDs to their assigned consulting physicians
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartIDs"></param>
        /// <returns></returns>
        public static Dictionary<long, HashSet<Physician>> GetActiveConsultingPhysiciansByChartID(Session session, IEnumerable<long> chartIDs)
        {
            var da = new PhysicianDataAccess(session);
            return da.GetActiveConsultingPhysiciansByChartID(chartIDs);
        }

        /// <summary>
        /// Gets a collection of physicians that the supplied proxy user can access
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="proxyUserID">User ID of the user being proxied</param>
        /// <returns>Returns a list of physicians that the user can proxy</returns>
        public static PhysicianList GetProvidersForProxy(Session session, long proxyUserID)
        {
            var proxiedProviders = ProviderXProxy.GetProvidersForProxy(session, proxyUserID);
            var validProxyUsers = GetNonresidentPhysicians(session, true);

            return new PhysicianList(
                from p in validProxyUsers
                where proxiedProviders.Find(pxp => pxp.ProviderUserID == p.ID)
                    != null
                select p);
        }

        /// <summary>
        /// Retrieves a <see cref="Physician"/> based upon the provided user ID.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="userID">User ID used to retrieve the physician.</param>
        /// <param name="includeDeactivated">Indication if the result will include deactivated physicians.</param>
        /// <param name="preloadCoveringPhysician">Loads at once the lists of physicians the found physician may cover.</param>
        /// <param name="requireException">Throws when a user ID above zero finds no physician; ID 0 still returns null.</param>
        /// <returns>Returns <see cref="Physician"/> if found, otherwise null is returned.</returns>
        public static Physician FromID(Session session, long userID, bool includeDeactivated = true, bool preloadCoveringPhysician = false, bool requireException = false)
        {
            Physician physician = FromID(session.DataSourceName, userID, includeDeactivated);
            if (physician == null && requireException && userID > 0)
            {
                throw new DeficiencyPop.PhysicianNotFoundException(userID);
            }

            if (physician != null && preloadCoveringPhysician)
            {
                physician.loadCoverPhys(session);
            }

            return physician;
        }

        /// <summary>
        /// Retrieves a <see cref="Physician"/> based upon the provided user ID.
        /// </summary>
        /// <param name="datasource"><see cref="DataSourceName">DataSourceName</see> of the database to be queried</param>
        /// <param name="userID">User ID used to retrieve the physician.</param>
        /// <param name="includeDeactivated">Indication if the result will include deactivated physicians.</param>
        /// <returns>Returns <see cref="Physician"/> if found, otherwise null is returned.</returns>
        public static Physician FromID(string datasource, long userID, bool includeDeactivated = true)
        {
            return PhysicianProvider.Find(datasource, userID, includeDeactivated);
        }

        /// <summary>
        /// Retrieves a <see cref="Physician"/> based upon the provided Physician ID.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="physicianId">Physician ID used to retrieve the physician.</param>
        /// <returns>Returns the found <see cref="Physician"/>, otherwise null is returned.</returns>
        internal static Physician FromPhysicianId(Session session, string physicianId)
        {
            Guard.StringIsNotNullOrEmpty(physicianId, "Physician ID");

            var dataAccess = new PhysicianDataAccess(session);
            return dataAccess.GetPhysicianFromPhysicianId(physicianId);
        }

        /// <summary>
        /// Gets a <see cref="Physician"/> based on it's full name.
        /// </summary>
        public static Physician FromFullName(Session session, string fullName)
        {
            var physicianDA = new PhysicianDataAccess(session);
            return physicianDA.GetPhysicianFromFullName(fullName);
        }

        /// <summary>
        /// Retrieves a <see cref="Physician"/> based upon the provided user name.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="userName"><see cref="User"/> name to be used to retrieve the physician.</param>
        /// <returns>Returns <see cref="Physician"/> if found, otherwise null is returned.</returns>
        public static Physician FromUserName(Session session, string userName)
        {
            return FromUserName(session.DataSourceName, userName);
        }

        /// <summary>
        /// Retrieves a <see cref="Physician"/> based upon the provided user name.
        /// </summary>
        /// <param name="datasource"><see cref="DataSourceName">DataSourceName</see> of the database to be queried</param>
        /// <param name="userName"><see cref="User"/> name to be used to retrieve the physician.</param>
        /// <returns>Returns <see cref="Physician"/> if found, otherwise null is returned.</returns>
        public static Physician FromUserName(string datasource, string userName)
        {
            UserInfo ui = CachedUserInfoProvider.GetCachedUserInfo(datasource).Find(userName);
            Physician phys = null;

            if (ui != null)
            {
                phys = FromID(datasource, ui.ID);

                if (phys != null)
                {
                    phys.UserInfo = ui;
                }
            }

            return phys;
        }
 
        /// <summary>
        /// Get <see cref="Physician"/> by user context.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <returns><see cref="Physician"/> if the current user is a <see cref="Physician"/>, otherwise <see langword="null"/></returns>
        public static Physician FromUser(Session session)
        {
            return FromID(session, session.User.ID);
        }

        ///<summary>
        ///Gets a Physician from the current user info
        ///</summary>
        ///<param name="session">Session</param>
        ///<param name="user">User</param>
        ///<returns>the corresponding physician</returns>
        public static Physician FromUser(Session session, User user)
        {
            var result = FromID(session, user.ID);

            if (result != null)
            {
                result.UserInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(user.ID);
            }

            return result;
        }

        /// <summary>
        /// Gets a physician that has been mapped to the keyword
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="reponsiblePhysicianKeyword">The keyword mapped to the responsible physician field</param>
        /// <returns>The physician associated with the given keyword</returns>
        internal static Physician FromResponsiblePhysicianKeyword(Session session, Keyword reponsiblePhysicianKeyword)
        {
            // The keyword must be of the type mapped to Responsible Physician, otherwise this
            // throws.
            if (reponsiblePhysicianKeyword.KeywordType.ID != ChartMetaData.GetResponsiblePhysicianKeywordTypeID(session))
            {
                throw new ArgumentException("The Keyword passed in does not match the mapped ChartMetaData field for Responsible Physician", "reponsiblePhysicianKeyword");
            }

            string physicianIdentifierString = reponsiblePhysicianKeyword.GetValue<string>();

            var medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            // The keyword value is read as a physician number or as a user name, depending on the
            // system setting.
            if( medicalSystemSettings.UseResponsiblePhysicianNumber )
            {
                return FromPhysicianId(session, physicianIdentifierString);
            }
            else
            {
                return FromUserName(session, physicianIdentifierString);
            }

        }
        #endregion

        #region Methods
        #region Content Manager Server - Deficiency Completion Operations

        ///<summary>
        /// Gets the deficiency note text to display for a pending deficiency completion signature as the primary or only physician.
        ///</summary>
        ///<returns>The note text to be displayed</returns>
        public static string GetPendingSignatureDeficiencyNoteText(Session session, long physicianID)
        {
            var physician = Physician.FromID(session, physicianID);
            // Throws NullReferenceException when no physician exists for the ID.
            return physician.SignatureDeficiencyText;
        }

        /// <summary>
        /// Gets the deficiency note text to display for a pending deficiency completion when resident with secondary signature required.
        /// </summary>
        /// <returns>The note text to be displayed</returns>
        public static string GetPendingDualSignatureDeficiencyNoteText(Session session, long physicianID, long secondarySignerID, DateTime? residentDecisionDate = null)
        {
            var physician = FromID(session, physicianID);
            var secondarySigner = FromID(session, secondarySignerID);
            var primarySignerSignature = physician.SignatureName;
            var secondarySignerSignature = secondarySigner.SignatureName;
            string secondarySignerSignedDateString = residentDecisionDate != null
                ? TimeZoneHelper.GetSignedSignatureDate(session, residentDecisionDate.Value)
                : TimeZoneHelper.GetUnsignedSignatureDate(session);
            bool IncludePhysicianNumberInSignatureDeficiencyText = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).IncludePhysicianNumberInSignatureDeficiencyText;
            if (IncludePhysicianNumberInSignatureDeficiencyText)
            {
                // Two spaces come before "#" here, while SignatureDeficiencyText uses one. For
                // example, "Smith  #123" compared with "Smith #123".
                primarySignerSignature = primarySignerSignature + "  #" + physician.PhysicianID;
                secondarySignerSignature = secondarySignerSignature + "  #" + secondarySigner.PhysicianID;
            }            
            // The primary line always shows the unsigned date. Only the secondary signer's line
            // uses residentDecisionDate when one is given.
            return "Elec. Sign Here\n"
                + primarySignerSignature 
                + "\non " + TimeZoneHelper.GetUnsignedSignatureDate(session) 
                + "\n" + secondarySignerSignature + "\non " + secondarySignerSignedDateString;
        }

        /// <summary>
        /// Gets the deficiency note text to be displayed to the user when the deficiency was approved
        /// </summary>
        /// <remarks>Defaults the <see cref="DateTime"/> parameter to <see cref="DateTime.Now"/> so the deficiency signed note will
        /// have the UTC time closest to the post time of the note</remarks>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        public string GetApprovedSignatureDeficiencyNoteText(Session session, bool isCovering = false, long assignedPhysicianID = 0)
        {
            // DateTime.Now is captured here so the signed date is as close as possible to when the
            // note is posted.
            return GetApprovedSignatureDeficiencyNoteText(session, DateTime.Now, isCovering, assignedPhysicianID);
        }

        /// <summary>
        /// Gets the deficiency note text to be displayed to the user when the deficiency was approved
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="physicianDecisionDate">The <see cref="DateTime"/> the physician decided to complete this deficiency</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        private string GetApprovedSignatureDeficiencyNoteText(Session session, DateTime physicianDecisionDate, bool isCovering = false, long assignedPhysicianID = 0)
        {
            return GetApprovedSignatureDeficiencyNoteText(session, this, physicianDecisionDate, isCovering, assignedPhysicianID);
        }

        /// <summary>
        /// Gets the deficiency note text to be displayed to the user when the deficiency was approved
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="primarySigner"><see cref="Physician"/> to display as the primary signer</param>
        /// <param name="physicianDecisionDate">The <see cref="DateTime"/> the physician decided to complete this deficiency</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        public static string GetApprovedSignatureDeficiencyNoteText(Session session, Physician primarySigner, DateTime physicianDecisionDate, bool isCovering = false, long assignedPhysicianID = 0)
        {
            // A missing signer or cover-for physician appears as "UNKNOWN" rather than throwing.
            var primarySignature = primarySigner != null ? primarySigner.SignatureName : "UNKNOWN";

            bool IncludePhysicianNumberInSignatureDeficiencyText = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).IncludePhysicianNumberInSignatureDeficiencyText;
            if (IncludePhysicianNumberInSignatureDeficiencyText)
            {
                primarySignature = primarySignature + "  #" + (primarySigner != null ? primarySigner.PhysicianID : "UNKNOWN");
            }

            string coverForText = "";
            if (isCovering)
            {
                var coverForPhysician = FromID(session, assignedPhysicianID);
                var surrogateSignature = coverForPhysician != null ? coverForPhysician.SignatureName : "UNKNOWN";
                var coverForPhysicianPhysicianID = coverForPhysician != null ? coverForPhysician.PhysicianID : "UNKNOWN";

                coverForText = "for " + surrogateSignature;
                if (IncludePhysicianNumberInSignatureDeficiencyText)
                {
                    coverForText = coverForText + "  #" + coverForPhysicianPhysicianID;
                }
                coverForText = coverForText + "\n";
            }

            return "Elec. Signed By\n"
                                        + primarySignature
                                        + "\n" + coverForText + "on "
                                        + TimeZoneHelper.GetSignedSignatureDate(session, physicianDecisionDate);
        }

        ///<summary>
        /// Gets the note text to be displayed when both the resident and the primary physician have approved the deficiency.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="secondarySignerID">The userID of the secondary signer</param>
        /// <param name="residentDecisionDate">The <see cref="DateTime"/> when the resident approved the deficiency</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        private string GetApprovedDualSignatureDeficiencyNoteText(Session session, long secondarySignerID, DateTime residentDecisionDate, bool isCovering = false, long assignedPhysicianID = 0)
        {
            return GetApprovedDualSignatureDeficiencyNoteText(session, secondarySignerID, residentDecisionDate, DateTime.Now, isCovering, assignedPhysicianID);
        }

        ///<summary>
        /// Gets the note text to be displayed when both the resident and this physician, as the primary signer, have approved the deficiency.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="secondarySignerID">The userID of the secondary signer</param>
        /// <param name="residentDecisionDate">The <see cref="DateTime"/> when the resident approved the deficiency</param>
        /// <param name="physicianDecisionDate">The <see cref="DateTime"/> the physician decided to complete this deficiency</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        private string GetApprovedDualSignatureDeficiencyNoteText(Session session, long secondarySignerID, DateTime residentDecisionDate, DateTime physicianDecisionDate, bool isCovering = false, long assignedPhysicianID = 0)
        {
            return GetApprovedDualSignatureDeficiencyNoteText(session, this, secondarySignerID, residentDecisionDate, physicianDecisionDate, isCovering, assignedPhysicianID);
        }

        ///<summary>
        /// Gets the note text to be displayed when both the resident and the primary physician have approved the deficiency.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="primarySigner">The <see cref="Physician"/> to display as the primary signer</param>
        /// <param name="secondarySignerID">The userID of the secondary signer</param>
        /// <param name="residentDecisionDate">The <see cref="DateTime"/> when the resident approved the deficiency</param>
        /// <param name="physicianDecisionDate">The <see cref="DateTime"/> the physician decided to complete this deficiency</param>
        /// <param name="isCovering">A value indicating if the physician is covering in place of another physician or not</param>
        /// <param name="assignedPhysicianID">The user ID of the physician the physician is covering for or the physician the deficiency is assigned to</param>
        /// <returns>The deficiency note text to be displayed.</returns>
        public static string GetApprovedDualSignatureDeficiencyNoteText(Session session, Physician primarySigner, long secondarySignerID, DateTime residentDecisionDate, DateTime physicianDecisionDate, bool isCovering = false, long assignedPhysicianID = 0)
        {
            string primarySignature = primarySigner != null ? primarySigner.SignatureName : "UNKNOWN";
            Physician secondarySigner = FromID(session, secondarySignerID);
            string secondarySignature = secondarySigner != null ? secondarySigner.SignatureName : "UNKNOWN";

            bool IncludePhysicianNumberInSignatureDeficiencyText = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).IncludePhysicianNumberInSignatureDeficiencyText;
            if (IncludePhysicianNumberInSignatureDeficiencyText)
            {
                primarySignature = primarySignature + "  #" + (primarySigner != null ? primarySigner.PhysicianID : "UNKNOWN");
                secondarySignature = secondarySignature + "  #" + (secondarySigner != null ? secondarySigner.PhysicianID : "UNKNOWN");
            }


            string coverForText = "";
            if (isCovering)
            {
                var coverForPhysician = FromID(session, assignedPhysicianID);
                string addOnSignature = coverForPhysician != null ? coverForPhysician.SignatureName : "UNKNOWN";
                var coverForPhysicianPhysicianID = coverForPhysician != null ? coverForPhysician.PhysicianID : "UNKNOWN";

                coverForText = "for " + addOnSignature;
                if (IncludePhysicianNumberInSignatureDeficiencyText)
                {
                    coverForText = coverForText + "  #" + coverForPhysicianPhysicianID;
                }
                coverForText = coverForText + "\n";
            }


            // For example: "Elec. Signed By\nA\nfor B\non <physician date>\nC\non <resident
            // date>".
            return "Elec. Signed By\n"
                                        + primarySignature
                                        + "\n" + coverForText + "on "
                                        + TimeZoneHelper.GetSignedSignatureDate(session, physicianDecisionDate) + "\n"
                                        + secondarySignature + "\non "
                                        + TimeZoneHelper.GetSignedSignatureDate(session, residentDecisionDate);
        }

        /// <summary>
        /// Signs the specified signature deficiency
        /// </summary>
        /// <param name="deficiencyID">The deficiency to complete</param>
        /// <param name="isCovering">If a physician is covering for another physician</param>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        public void SignDeficiency(long deficiencyID, bool isCovering, Session session)
        {
            DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(session, deficiencyID);
            if (deficiency == null)
            {
                throw new MedicalRecordsInvalidOptionException("Failed to find document deficiency by ID. Cannot sign deficiency.");
            }
            SignDeficiency(session, deficiency, isCovering);
        }
        
        /// <summary>
        /// Signs the specified signature deficiency
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="deficiency">The deficiency to complete</param>
        /// <param name="isCovering">A boolean representing whether or not the user is covering the assigned physician</param>
        public void SignDeficiency(Session session, DocumentDeficiency deficiency, bool isCovering)
        {
            checkValidSignatureDeficiency(deficiency);

            CheckPhysicianAssignment(session, deficiency, isCovering);

            string noteText = "";
            NoteType noteType = null;
            bool isSecondarySignerAsPrimaryPhysician = IsSecondarySignerAsPrimaryPhysician(session, deficiency);
            // A resident signing with a primary physician assigned gets the pending dual note,
            // which names the assigned physician as primary and this resident as secondary. A
            // resident acting alone under AllowSecondaryOnlyDeficiencies takes the else branch and
            // signs as primary.
            if (IsResident && !isSecondarySignerAsPrimaryPhysician )
            {
                noteText = GetPendingDualSignatureDeficiencyNoteText(session, 
                    deficiency.PhysicianAssignedID, 
                    this.UserID, 
                    DateTime.Now);
                noteType = NoteType.GetNoteTypes(session).Find((int)MedRecNoteType.DualSignatureNotApproved);
            }
            else
            {
                // In the else branch a resident can only be here as secondary-only signer. The
                // cover-for name then comes from ResidentAssignedID, because PhysicianAssignedID
                // is 0.
                long assignedPhysicianID = IsResident ? deficiency.ResidentAssignedID : deficiency.PhysicianAssignedID;
                // A ResidentCompletedID above zero means the resident has already signed a
                // dictation, so the final note carries both signatures along with the resident's
                // decision date.
                if (deficiency.Type == DeficiencyType.PhysicianDictation && deficiency.ResidentCompletedID > 0) // Dual Dictation
                {
                    noteText = GetApprovedDualSignatureDeficiencyNoteText(session, deficiency.ResidentAssignedID, deficiency.ResidentDecisionDate, isCovering, assignedPhysicianID);
                }
                else
                {
                    noteText = GetApprovedSignatureDeficiencyNoteText(session, isCovering, assignedPhysicianID);
                }
                noteType = deficiency.Type == DeficiencyType.PhysicianDictation
                               ? NoteType.GetNoteTypes(session).Find((int)MedRecNoteType.DualSignatureApproved)
                               : NoteType.GetNoteTypes(session).Find((int)MedRecNoteType.SignatureApproved);
            }

            // The note is rewritten before the status changes, so a wrong note type or missing
            // Post right throws while the deficiency is still unchanged.
            updateSignatureDeficiencyNote(session, deficiency, noteType, noteText);

            // Resident sign-offs wait for the physician (PendingPhysicianCompletion) unless no
            // physician is assigned. In that case the deficiency goes straight to
            // PendingConfirmation.
            if (IsResident)
            {
                if (isSecondarySignerAsPrimaryPhysician)
                {
                    deficiency.Status = DeficiencyStatus.PendingConfirmation;

                }
                else
                {
                    deficiency.Status = DeficiencyStatus.PendingPhysicianCompletion;
                }
                deficiency.ResidentCompletedID = this.UserID;
                deficiency.ResidentDecisionDate = DateTime.Now;
            }
            else
            {
                deficiency.Status = DeficiencyStatus.PendingConfirmation;
                deficiency.PhysicianCompletedID = this.UserID;
                deficiency.PhysicianDecisionDate = DateTime.Now;
            }

            // DirtyKey is set to 1 on every save in this class that goes through the MRMS source.
            deficiency.DirtyKey = 1;
            // since this is initiated from Content Manager, use MRMS as the source
            deficiency.Save(MedicalControlSystem.MRMS);

            if (IsResident)
            {
                /**
                 * Resident completing the document deficiency so update the
                 * "number of incomplete documents" for the resident
                 **/
                var da = new ChartAnalysisDataAccess(session);
                ChartAnalysis analysis = da.GetAnalysis(deficiency.ChartID, deficiency.ResidentAssignedID);
                if (analysis != null)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }
            }
            else
            {
                var da = new ChartAnalysisDataAccess(session);
                ChartAnalysis analysis = da.GetAnalysis(deficiency.ChartID, deficiency.PhysicianAssignedID);
                if (analysis != null)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }

                // If the document is assigned to a resident, result of a dual-dictation, update resident's document count
                if (deficiency.ResidentAssignedID > 0)
                {
                    analysis = da.GetAnalysis(deficiency.ChartID, deficiency.ResidentAssignedID);
                    if (analysis != null)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }
            }

            new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.CompleteDeficiency)
                {
                    DocumentID = deficiency.DocumentID,
                    DeficiencyID = deficiency.ID
                }.Save();
        }

        private bool IsSecondarySignerAsPrimaryPhysician(Session session, IDeficiency deficiency)
        {
            // True only when the setting is on, this physician is a resident, and no primary
            // physician is assigned (PhysicianAssignedID is 0).
            return MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies
                && IsResident && deficiency.PhysicianAssignedID == 0;
        }

        private static void checkValidSignatureDeficiency(DocumentDeficiency deficiency)
        {
            // Only Needed or PendingPhysicianCompletion signature and dictation deficiencies can
            // be signed. Any other combination throws before anything is changed.
            bool validType = deficiency.Type == DeficiencyType.PhysicianSignature || deficiency.Type == DeficiencyType.PhysicianDictation;
            bool validStatus = deficiency.Status == DeficiencyStatus.Needed || deficiency.Status == DeficiencyStatus.PendingPhysicianCompletion;

            if (!(validType && validStatus))
            {
                throw new MedicalRecordsInvalidOptionException("The deficiency is invalid and cannot be signed.");
            }
        }

        private static void updateSignatureDeficiencyNote(Session session, DocumentDeficiency deficiency, NoteType type, string noteText)
        {
            // The Move privilege check is overridden so the note's type can be switched. The Post
            // right on the new type is still checked explicitly below.
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Move))
            {
                Document document = deficiency.CoreDocument;
                Note note = document.Notes.Find(deficiency.NoteID);

                // Only the three unsigned signature note types may be replaced. A note that has
                // already been approved is refused, so a deficiency cannot be signed twice.
                if (!(note.NoteType.ID == (int) MedRecNoteType.SignatureNotApproved ||
                      note.NoteType.ID == (int) MedRecNoteType.DualSignatureResidentApproved ||
                      note.NoteType.ID == (int)MedRecNoteType.DualSignatureNotApproved))
                { 
                    throw new MedicalRecordsInvalidOptionException("The note on the deficiency is invalid! Cannot sign deficiency.");
                }

                if (!(type != null && type.CanI(session, NoteTypePrivilege.Post)))
                {
                    throw new MedicalRecordsBadConfigurationException(Strings.GetString("STR_RC_PHYSICIAN_HAS_NO_CREATE_RIGHTS"));
                }

                note.NoteType = type;
                note.Text = noteText;

                document.StoreNotes();
            }
        }

        internal void RejectDeficiency(DocumentDeficiency deficiency, string reason, bool isCovering, Session session)
        {
            if (!deficiency.Status.IsReadyForCompletion())
            {
                throw new MedicalRecordsInvalidOptionException
                    (string.Format(Strings.GetString("STR_RC_REJECT_DEFICIENCY_INVALID_STATUS",
                     DeficiencyDisplayStatus.Open.LocalizeString(), deficiency.DisplayStatus.LocalizeString())));
            }

            CheckPhysicianAssignment(session, deficiency, isCovering);

            if (IsResident)
            {
                deficiency.ResidentCompletedID = UserID;
                deficiency.ResidentDecisionDate = System.DateTime.Now;
            }
            else
            {
                deficiency.PhysicianCompletedID = UserID;
                deficiency.PhysicianDecisionDate = System.DateTime.Now;
            }

            deficiency.Status = DeficiencyStatus.RejectDeficiency;
            deficiency.RejectReason = reason;
            
            // The reason is appended to the existing message, separated by a space and CRLF, so
            // earlier messages stay intact.
            deficiency.DeficiencyMessage = deficiency.DeficiencyMessage + " \r\n" + reason;
            deficiency.DirtyKey = 1;

            var da = new PhysicianDataAccess(session);
            da.RejectDocumentDeficiency(deficiency, IsResident);

            ChartHold.AutoCompleteDeficiencyChartHolds(session, deficiency);

        }
        internal void RejectDeficiency(ChartDeficiency deficiency, string reason, bool isCovering, Session session)
        {
            if (!deficiency.Status.IsReadyForCompletion())
            {
                throw new MedicalRecordsInvalidOptionException
                    (string.Format(Strings.GetString("STR_RC_REJECT_DEFICIENCY_INVALID_STATUS",
                     DeficiencyDisplayStatus.Open.LocalizeString(), deficiency.DisplayStatus.LocalizeString())));
            }

            CheckPhysicianAssignment(session, deficiency, isCovering);

            long assignedPhysicianID = IsResident ? deficiency.ResidentAssignedID : deficiency.PhysicianAssignedID;
            // For a full-completion type, a covering physician without full-completion rights
            // makes the method return silently. Nothing is rejected and no exception is raised.
            // CheckPhysicianAssignment only required limited rights for chart deficiencies.
            if (this.UserID != assignedPhysicianID && !deficiency.Type.IsLimitedCompletionType() )
            {
                var physiciansAbleToComplete = GetCoveredPhysForFullCompletion(session);
                var coveredPhysicianForFullCompletion = physiciansAbleToComplete.Find(assignedPhysicianID);
                if( coveredPhysicianForFullCompletion == null )
                {
                    return;
                }
            }

            deficiency.Status = DeficiencyStatus.RejectDeficiency;
            deficiency.RejectReason = reason;
            
            deficiency.DeficiencyMessage = deficiency.DeficiencyMessage + " \r\n" + reason;
            if (IsResident)
            {
                deficiency.ResidentCompletedID = UserID;
                deficiency.ResidentDecisionDate = System.DateTime.Now;
            }
            else
            {
                deficiency.PhysicianCompletedID = UserID;
                deficiency.PhysicianDecisionDate = System.DateTime.Now;
            }

            var da = new PhysicianDataAccess(session);
            da.RejectChartDeficiency(deficiency, IsResident);

            ChartHold.AutoCompleteDeficiencyChartHolds(session, deficiency);
        }

        internal void AcceptDeficiency(Session session, DocumentDeficiency docDef, string message, bool isCovering)
        {
            // Signature deficiencies follow the signing path, which writes its own transaction
            // log. Both paths then share the chart-hold and auto-confirm steps below.
            if (docDef.Type.IsSignatureDeficiency())
            {
                SignDeficiency(session, docDef, isCovering);
            }
            else
            {
                if (!docDef.Status.IsReadyForCompletion())
                {
                    throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_DEFICIENCY_NOT_READY_FOR_COMPLETION"));
                }

                CheckPhysicianAssignment(session, docDef, isCovering);

                bool isSecondarySignerAsPrimaryPhysician = IsSecondarySignerAsPrimaryPhysician(session, docDef);

                if (docDef.Type == DeficiencyType.ApproveIdentifyDocument ||
                    docDef.Type == DeficiencyType.ApproveVerifyEditableTranscription)
                {
                    updateDocumentNotes(docDef, message, session, isSecondarySignerAsPrimaryPhysician);
                }

                acceptDocumentDeficiency(docDef, session, isSecondarySignerAsPrimaryPhysician);

                updateChartAnalysisForAcceptedDocumentDeficiency(docDef, session);

                new DeficiencyTransactionLog(session, docDef.ChartID, DeficiencyTransactionLogAction.CompleteDeficiency)
                {
                    DocumentID = docDef.DocumentID,
                    DeficiencyID = docDef.ID,
                }.Save();
            }

            // Holds are completed only once the status is completed or verified. A resident's
            // PendingPhysicianCompletion leaves them in place.
            if (docDef.Status.IsCompletedOrVerified())
            {
                autoCompleteChartHoldsForDocumentDeficiency(docDef, session);
            }

            autoConfirmDeficiency(docDef, session);
        }

        private static void autoCompleteChartHoldsForDocumentDeficiency(DocumentDeficiency docDef, Session session)
        {
            if (docDef.IsPhysicianQuery)
            {
                var facility = MedicalFacility.GetMedicalFacilities(session.DataSourceName)
                    .Find(docDef.FacilityID);

                // When the facility requires post-completion review, a physician query's holds
                // stay in place until that review is done.
                if (!facility.RequirePostCompletionPhysicianQueryReview)
                {
                    ChartHold.AutoCompleteDeficiencyChartHolds(session, docDef);
                }
            }
            else
            {
                ChartHold.AutoCompleteDeficiencyChartHolds(session, docDef);
            }
        }

        private void updateChartAnalysisForAcceptedDocumentDeficiency(DocumentDeficiency docDef, Session session)
        {
            if (this.IsResident)
            {
                var da = new ChartAnalysisDataAccess(session);

                ChartAnalysis analysis = da.GetAnalysis(docDef.ChartID, docDef.ResidentAssignedID);
                if (analysis != null)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }
            }
            else
            {
                var da = new ChartAnalysisDataAccess(session);
                ChartAnalysis analysis = da.GetAnalysis(docDef.ChartID, docDef.PhysicianAssignedID);
                if (analysis != null)
                {
                    analysis.UpdateOpenDeficiencyStatus();
                }

                if (docDef.ResidentAssignedID > 0)
                {
                    analysis = da.GetAnalysis(docDef.ChartID, docDef.ResidentAssignedID);
                    if (analysis != null)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }
            }
        }

        private void acceptDocumentDeficiency(DocumentDeficiency docDef, Session session, bool isSecondarySignerAsPrimaryPhysician)
        {
            if (IsResident)
            {
                // A resident's acceptance normally waits for the physician. With no physician
                // assigned, it goes straight to PendingConfirmation.
                docDef.Status = DeficiencyStatus.PendingPhysicianCompletion;
                if (isSecondarySignerAsPrimaryPhysician)
                {
                    docDef.Status = DeficiencyStatus.PendingConfirmation;
                }
                
                docDef.ResidentCompletedID = this.UserID;
                docDef.ResidentDecisionDate = DateTime.Now;
            }
            else
            {
                docDef.Status = DeficiencyStatus.PendingConfirmation;

                // A physician query at a facility that requires review goes to
                // PendingPostCompletionReview rather than PendingConfirmation. Auto-confirm then
                // leaves it alone.
                if (docDef.IsPhysicianQuery)
                {
                    var facility = MedicalFacility.GetMedicalFacilities(session.DataSourceName).Find(docDef.FacilityID);
                    if (facility.RequirePostCompletionPhysicianQueryReview)
                    {
                        docDef.Status = DeficiencyStatus.PendingPostCompletionReview;
                    }
                }

                docDef.PhysicianCompletedID = this.UserID;
                docDef.PhysicianDecisionDate = DateTime.Now;
            }

            // Clearing RejectReason removes the trace of any earlier rejection once the deficiency
            // is accepted.
            docDef.RejectReason = string.Empty;

            docDef.DirtyKey = 1;
            // since this is initiated from Content Manager, use MRMS as the source
            docDef.Save(MedicalControlSystem.MRMS);
        }

        private void updateDocumentNotes(DocumentDeficiency docDef, string message, Session session, bool isSecondarySignerAsPrimaryPhysician)
        {
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Move))
            {
                Document document = docDef.CoreDocument;
                Note note = document.Notes.Find(docDef.NoteID);
                NoteType noteType = null;

                if (docDef.Type == DeficiencyType.ApproveIdentifyDocument)
                {
                    // The signer counts as covering when they are not the assigned physician,
                    // unless they are a resident signing with no physician assigned.
                    bool isCovering = docDef.PhysicianAssignedID != this.UserID && !isSecondarySignerAsPrimaryPhysician;
                    string approvedMsg = GetApprovedSignatureDeficiencyNoteText(session, isCovering, docDef.PhysicianAssignedID);

                    // "~~~" joins the earlier message and the approval text inside
                    // DeficiencyMessage.
                    docDef.DeficiencyMessage = docDef.DeficiencyMessage + "~~~" + approvedMsg;
                    // The note text is replaced before the type check, but nothing is stored when
                    // the check throws.
                    note.Text = message ?? string.Empty;

                    if (note.NoteType.ID != (int)MedRecNoteType.UnspecifiedDoctypeNeeded)
                    {
                        throw new MedicalRecordsInvalidOptionException("The note on the deficiency is invalid! Cannot approve deficiency.");
                    }

                    noteType =
                        NoteType.GetNoteTypes(session).Find((int)MedRecNoteType.UnspecifiedDoctypeApproved);
                }
                else if (docDef.Type == DeficiencyType.ApproveVerifyEditableTranscription)
                {
                    // A resident-owned deficiency already in PendingPhysicianCompletion passes
                    // here even when its note type does not match.
                    if (note.NoteType.ID != (int) MedRecNoteType.EditTranscriptionNotApproved &&
                        note.NoteType.ID != (int) MedRecNoteType.EditTranscriptionApproved &&
                        docDef.Status != DeficiencyStatus.PendingPhysicianCompletion)
                    {
                        throw new MedicalRecordsInvalidOptionException(
                            "The note on the deficiency is invalid! Cannot approve deficiency.");
                    }

                    noteType =
                        NoteType.GetNoteTypes(session)
                            .Find((int) MedRecNoteType.EditTranscriptionApproved);
                }
               
                note.NoteType = noteType;
                document.StoreNotes();
            }
        }

        public void updateApprovedDocumentNotes(DocumentDeficiency docDef, DateTime physicianDecisionDate, string message, Session session, bool isCovering)
        {
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Move))
            {
                Note note = docDef.CoreDocument.Notes.Find(docDef.NoteID);

                if (docDef.Type == DeficiencyType.ApproveIdentifyDocument)
                {
                    if (note.NoteType.ID != (int)MedRecNoteType.UnspecifiedDoctypeApproved)
                    {
                        throw new MedicalRecordsInvalidOptionException("The note on the deficiency is invalid!  Cannot update deficiency message.");
                    }
                    string approvedMsg = GetApprovedSignatureDeficiencyNoteText(session, physicianDecisionDate, isCovering, docDef.PhysicianAssignedID);
                    docDef.DeficiencyMessage = docDef.DeficiencyMessage + "~~~" + approvedMsg;

                    docDef.Save();
                }
            }
        }

        public void CheckPhysicianAssignment(Session session, IDeficiency deficiency, bool isCovering)
        {
            // Residents are matched against ResidentAssignedID and everyone else against
            // PhysicianAssignedID. If a resident has none assigned (0), they must be covering.
            long assignedPhysicianID = IsResident ? deficiency.ResidentAssignedID : deficiency.PhysicianAssignedID;
            if (this.UserID != assignedPhysicianID)
            {                
                if (isCovering)
                {
                    // Chart deficiencies need only limited-completion rights for the assigned
                    // physician. Document deficiencies need full-completion rights.
                    var physiciansAbleToComplete = getCoveredPhysForCompletion(session, deficiency);
                    var coveredPhysicianForFullCompletion = physiciansAbleToComplete.Find(assignedPhysicianID);

                    if (coveredPhysicianForFullCompletion == null)
                    {
                        Physician assignedPhysician = Physician.FromID(session, assignedPhysicianID, true);
                        string fName = assignedPhysician != null ? assignedPhysician.FullName : "UNKNOWN";
                        string name = assignedPhysician != null ? assignedPhysician.UserInfo.Name : "UNKNOWN";
                        throw
                            new MedicalRecordsNoPermissionException
                                (string.Format
                                     ("{0} ({1}) is not allowed to complete deficiencies of type {2} for {3} ({4})",
                                      this.FullName,
                                      this.UserInfo.Name, deficiency.Type.ToString(),
                                      fName, name));
                    }
                }
                else
                {
                    throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_ERROR_PHYSICIAN_NO_LONGER_ASSIGNED"));
                }
            }
        }
        /// <summary>
        /// Accepts a deficiency if the current physician has the required access.
        /// </summary>
        /// <param name="deficiency">The <see cref="ChartDeficiency"/> to be accepted.</param>
        /// <param name="isCovering">Is the covering physician acting for another physician?</param>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        public void AcceptDeficiency(ChartDeficiency deficiency, bool isCovering, Session session)
        {
            if (!deficiency.IsPendingCompletion())
            {
                throw new MedicalRecordsInvalidOptionException("The deficiency is not pending completion.");
            }

            CheckPhysicianAssignment(session, deficiency, isCovering);

            var da = new ChartAnalysisDataAccess(session);
            ChartAnalysis analysis = null;

            if (IsSecondarySignerAsPrimaryPhysician(session, deficiency))
            {
                deficiency.Status = DeficiencyStatus.PendingConfirmation;
                deficiency.RejectReason = "";
                deficiency.ResidentCompletedID = UserID;
                deficiency.ResidentDecisionDate = DateTime.Now;
                deficiency.Save();
            }            
            else if (IsResident && deficiency.IsDualDictation())
            {
                DateTime residentDecisionDate = DateTime.Now;
                deficiency.Status = DeficiencyStatus.PendingPhysicianCompletion;
                deficiency.ResidentCompletedID = UserID;
                deficiency.ResidentDecisionDate = residentDecisionDate;

                bool allowSecondaryPhysicianCompletion =
                    MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName)
                        .AllowSecondaryToCompleteDualDictations;
                // With this setting on, the resident's acceptance also completes the physician
                // side, using the resident's time as the physician's decision date. The deficiency
                // then skips PendingPhysicianCompletion.
                if (allowSecondaryPhysicianCompletion)
                {
                    deficiency.Status = DeficiencyStatus.PendingConfirmation;
                    deficiency.PhysicianCompletedID = deficiency.PhysicianAssignedID;
                    deficiency.PhysicianDecisionDate = residentDecisionDate;
                }

                deficiency.Save();
            }
            else
            {
                deficiency.Status = DeficiencyStatus.PendingConfirmation;
                deficiency.RejectReason = "";
                deficiency.PhysicianCompletedID = UserID;
                deficiency.PhysicianDecisionDate = DateTime.Now;
                deficiency.Save();

                if (deficiency.IsDualDictation())
                {
                    analysis = da.GetAnalysis(deficiency.ChartID, deficiency.ResidentAssignedID);
                    if (analysis != null)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }
            }

            long rulesUpdateUserID;
            // A covering non-resident updates the analysis of the assigned physician, not their
            // own. A resident always updates their own.
            if (!IsResident && UserID != deficiency.PhysicianAssignedID)
            {
                rulesUpdateUserID = deficiency.PhysicianAssignedID;
            }
            else
            {
                rulesUpdateUserID = UserID;
            }

            analysis = da.GetAnalysis(deficiency.ChartID, rulesUpdateUserID);
            if (analysis != null)
            {
                analysis.UpdateOpenDeficiencyStatus();
                
                // The assigned physician's count is refreshed only inside the outer null check. If
                // this user has no analysis row, it is skipped.
                if (IsResident && deficiency.IsDualDictation() && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryToCompleteDualDictations)
                {
                    analysis = da.GetAnalysis(deficiency.ChartID, deficiency.PhysicianAssignedID);
                    if (analysis != null)
                    {
                        analysis.UpdateOpenDeficiencyStatus();
                    }
                }
            }

            // Holds are auto-completed only once the deficiency reaches PendingConfirmation. A
            // resident waiting on the physician keeps them.
            if (deficiency.Status == DeficiencyStatus.PendingConfirmation)
            {
                ChartHold.AutoCompleteDeficiencyChartHolds(session, deficiency);
            }

            // remove any exception tied to it, as this deficiency is being "resolved"
            DeficiencyExceptionLog.Delete(session, deficiency);

            new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.CompleteDeficiency)
                {
                    DeficiencyID = deficiency.ID
                }.Save();

            autoConfirmDeficiency(deficiency, session);
        }
        #endregion

        /// <summary>
        /// Updates the physician information.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        public void Update(Session session)
        {
            var currentPhysician = FromID(session, ID);
            // Switching between resident and non-resident is blocked while the stored physician
            // has open document or chart deficiencies. The check uses the stored record because
            // this object already holds the new value.
            if (currentPhysician.IsResident != IsResident && currentPhysician.hasOutstandingDeficiencies(session))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_PHYSCONFIG_SECONDARYSIGNERERROR"));
            }

            var da = new PhysicianDataAccess(session);
            da.Update(this);
        }

        /// <summary>
        /// Saves the physician information as a new physician and creates a user for the physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="userName"><see cref="User"/> name to be used to create the new physician.</param>
        /// <param name="password">New physicians password</param>
        /// <param name="realName">the display name of the new user</param>
        /// <param name="email">the email of the new user</param>
        /// <param name="userGroups">User groups the new physician should be a member of.</param>
        public void CreatePhysicianWithNewUser(Session session, string userName, string password,
                                               string realName, string email, IEnumerable<UserGroup> userGroups)
        {
            IAdministrationService admin;
            using (session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                admin = session.GetAdministrationService();
            }

            var newUserProperties = new NewUserPropertiesDefault(userName, password)
            {
                RealName = realName,
                EmailAddress = email
            };

            Dictionary<User.NamedLicense, Result> results;
            var newUser = admin.CreateUser(newUserProperties, out results);

            Guard.VerifyArgumentNotNull(newUser, "newUser");

            admin.AddToUserGroups(newUser, userGroups);
            // UserID is set from the new user before Insert, because the physician row is keyed by
            // it.
            UserID = newUser.ID;

            var physicianDataAccess = new PhysicianDataAccess(session);
            physicianDataAccess.Insert(this);
        }

        /// <summary>
        /// Saves the physician information as a new physician mapped to an existing user.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="userID">Existing <see cref="User"/> ID to be used to create the new physician.</param>
        public void CreatePhysicianWithExistingUser(Session session, long userID)
        {
            User userInfo = User.FromID(session.DataSourceName, userID);

            if (userInfo == null)
            {
                throw new MedicalRecordsException("User does not exist");
            }

            UserID = userInfo.ID;

            // Each user may be mapped to only one physician. FromID here includes deactivated
            // physicians, so a deactivated mapping also blocks the insert.
            if (FromID(session, userID) == null)
            {
                //add physician
                var physicianDA = new PhysicianDataAccess(session);
                physicianDA.Insert(this);
            }
            else
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_PHYSICIAN_USER_ALREADY_MAPPED"));
            }
        }

        /// <summary>
        /// Gets a list of other physicians whose charts can be viewed by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="includeDeactivated">Indication of whether deactivated physicians should be included in the returned <see cref="PhysicianList"/></param>
        /// <returns>The list of physicians whose charts can be viewed.</returns>
        public PhysicianList GetCoverForPhysicians(Session session, bool includeDeactivated)
        {
            // Despite the name, this returns the limited-completion lists, not the view lists.
            return includeDeactivated
                       ? GetCoveredPhysForLimitedCompletion(session)
                       : GetActiveCoveredPhysForLimitedCompletion(session);
        }

        /// <summary>
        /// Gets a list of other physicians whose charts can be viewed by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        internal PhysicianList GetCoveredPhysForViewCharts(Session session)
        {
            loadCoverPhys(session);
            return _coveredPhysicianForViewCharts;
        }

        /// <summary>
        /// Gets a list of other physicians whose charts can be limited completed by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        public PhysicianList GetCoveredPhysForLimitedCompletion(Session session)
        {
            loadCoverPhys(session);
            return _coveredPhysicianForLimitedCompletion;
        }

        /// <summary>
        /// Gets a list of other physicians whose charts can be fully completed by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        public PhysicianList GetCoveredPhysForFullCompletion(Session session)
        {
            loadCoverPhys(session);
            return _coveredPhysicianForFullCompletion;
        }

        /// <summary>
        /// Gets a list of non-deactivated other physicians whose charts can be *viewed* by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        internal PhysicianList GetActiveCoveredPhysForViewCharts(Session session)
        {
            loadCoverPhys(session);
            return _coveredActivePhysicianForViewCharts;
        }

        /// <summary>
        /// Gets a list of non-deactivated other physicians whose charts can be *limited completed* by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        internal PhysicianList GetActiveCoveredPhysForLimitedCompletion(Session session)
        {
            loadCoverPhys(session);
            return _coveredActivePhysicianForLimitedCompletion;
        }

        /// <summary>
        /// Gets a list of non-deactivated other physicians whose charts can be *fully completed* by the specified physician.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        internal PhysicianList GetActiveCoveredPhysForFullCompletion(Session session)
        {
            loadCoverPhys(session);
            return _coveredActivePhysicianForFullCompletion;
        }

        /// <summary>
        /// Gets a list of other physicians whose ids are in the passed list
        /// </summary>
        /// <remarks>Cross group coverage method of physicians is unknown and so the cover type will be CoverType.None</remarks>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="ids">
        /// The list of physician ids
        /// <para>MAKE SURE THIS LIST IS EXCLUSIVELY FOR PHYSICIANS AND NOT OTHER USERS!</para>
        /// <para>INCLUDING NON PHYSICIAN USERS WILL PROVOKE AN EXCEPTION!</para>
        /// </param>
        public static PhysicianList GetPhysicians(Session session, List<long> ids)
        {
            PhysicianList coveredPhysicians = new PhysicianList();
            foreach (var physicianID in ids)
            {
                // Any ID without a physician record throws, so a mixed list of users fails partway
                // through and returns nothing.
                var physician = FromID(session, physicianID);
                if (physician == null)
                {
                    throw new MedicalRecordsException("Error: attempting to access physician object for a user (#" + physicianID + ") not configured as a physician.");
                }
                coveredPhysicians.Add(physician);
            }

            return coveredPhysicians;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the lists of non-resident physicians this physician may cover, unless they are already loaded.
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        private void loadCoverPhys(Session session)
        {
            // Each list is built once per Physician instance and then reused, so group or coverage
            // changes made after the first call are not seen by this object. All six lists are
            // rebuilt together whenever any one of them is still null.
            if (_coveredPhysicianForFullCompletion != null && _coveredPhysicianForLimitedCompletion != null &&
                _coveredPhysicianForViewCharts != null && _coveredActivePhysicianForFullCompletion != null &&
                _coveredActivePhysicianForLimitedCompletion != null && _coveredActivePhysicianForViewCharts != null)
            {
                return;
            }

            var viewCharts = new PhysicianList();
            var limitedCompletion = new PhysicianList();
            var fullCompletion = new PhysicianList();
            var activeViewCharts = new PhysicianList();
            var activeLimitedCompletion = new PhysicianList();
            var activeFullCompletion = new PhysicianList();

            PhysicianGroupList groups = PhysicianGroups;
            var groupUserDataAccess = new PhysicianGroupUserDataAccess(session);
            foreach (PhysicianGroupUser member in groupUserDataAccess.UsersForPhysicianGroups(groups, UserID))
            {
                PhysicianGroup group = groups.Find(member.PhysicianGroupID);
                Physician physician = FromID(session, member.UserID);
                // Residents are never added to any cover list, so a physician can never cover a
                // resident's charts through group membership.
                if (physician == null || physician.IsResident)
                {
                    continue;
                }

                addCoveredPhysician(CoverType.ViewOnly, group, member, physician, viewCharts, activeViewCharts, session);
                addCoveredPhysician(CoverType.LimitedCompletion, group, member, physician, limitedCompletion, activeLimitedCompletion, session);
                addCoveredPhysician(CoverType.FullCompletion, group, member, physician, fullCompletion, activeFullCompletion, session);
            }

            viewCharts.Sort();
            limitedCompletion.Sort();
            fullCompletion.Sort();
            activeViewCharts.Sort();
            activeLimitedCompletion.Sort();
            activeFullCompletion.Sort();

            _coveredPhysicianForViewCharts = viewCharts;
            _coveredPhysicianForLimitedCompletion = limitedCompletion;
            _coveredPhysicianForFullCompletion = fullCompletion;
            _coveredActivePhysicianForViewCharts = activeViewCharts;
            _coveredActivePhysicianForLimitedCompletion = activeLimitedCompletion;
            _coveredActivePhysicianForFullCompletion = activeFullCompletion;
        }

        /// <summary>
        /// Adds the physician to the covered list, and to the active list when not deactivated, if the member grants the requested cover rights.
        /// </summary>
        private static void addCoveredPhysician(CoverType minRequestedRights, PhysicianGroup group, PhysicianGroupUser member,
                                                Physician physician, PhysicianList covered, PhysicianList activeCovered, Session session)
        {
            // The Contains check stops duplicates when the same colleague appears in several
            // shared groups. The first group that grants the right adds them, and later groups add
            // nothing more.
            if (checkMinCoverRights(minRequestedRights, group, member, session) && !covered.Contains(physician))
            {
                covered.Add(physician);
                // Active lists are always subsets of the full lists. A deactivated colleague is
                // left out of the active list but kept in the full one.
                if (!physician.IsDeactivated)
                {
                    activeCovered.Add(physician);
                }
            }
        }

        /// <summary>
        /// Returns whether the provider has any outstanding deficiencies that must be completed in order to switch roles
        /// </summary>
        /// <returns></returns>
        private bool hasOutstandingDeficiencies(Session session)
        {
            /*Document deficiencies*/
            if (Deficiency.GetDocumentDeficiencies(session, new PhysicianList { this }, true).Count > 0) return true;

            /*Chart deficiencies*/
            if (Deficiency.GetChartDeficiencies(session, new PhysicianList { this }, false, true).Count > 0) return true;
            if (Deficiency.GetChartDeficiencies(session, new PhysicianList { this }, true, true).Count > 0) return true;

            return false;
        }

        private static bool checkMinCoverRights(CoverType minRequestedRights, PhysicianGroup group,
                                                PhysicianGroupUser member, Session session)
        {
            bool ret = false;

            // determine if the given member has the privilege for the request
            if (Privilege.HasPrivilege(session, member.UserID, Common.Core.MedicalRecordsPrivilegeType.CanCoverPhysician))
            {
                switch (minRequestedRights)
                {
                    case CoverType.None:
                        ret = true;
                        break;
                    case CoverType.ViewOnly:
                        {
                            bool g = group.CoverForOthers == CoverType.ViewOnly
                                     || group.CoverForOthers == CoverType.LimitedCompletion
                                     || group.CoverForOthers == CoverType.FullCompletion;
                            bool m = member.CoveredByOthers == CoverType.ViewOnly
                                     || member.CoveredByOthers == CoverType.LimitedCompletion
                                     || member.CoveredByOthers == CoverType.FullCompletion;
                            ret = g && m;
                            break;
                        }
                    case CoverType.LimitedCompletion:
                        {
                            bool g = group.CoverForOthers == CoverType.LimitedCompletion
                                     || group.CoverForOthers == CoverType.FullCompletion;
                            bool m = member.CoveredByOthers == CoverType.LimitedCompletion
                                     || member.CoveredByOthers == CoverType.FullCompletion;
                            ret = g && m;
                            break;
                        }
                    case CoverType.FullCompletion:
                        {
                            bool g = group.CoverForOthers == CoverType.FullCompletion;
                            bool m = member.CoveredByOthers == CoverType.FullCompletion;
                            ret = g && m;
                            break;
                        }
                    // Any CoverType value outside the four handled here throws instead of
                    // returning false.
                    default:
                        throw
                            new ArgumentException("The specified type of physician coverage for somebody else is invalid.");
                }
            }

            return ret;
        }

        private static void autoConfirmDeficiency(ChartDeficiency deficiency, Session session)
        {
            // Only external chart deficiencies that are waiting for confirmation are verified
            // automatically.
            if (deficiency.IsExternal && deficiency.Status == DeficiencyStatus.PendingConfirmation)
            {
                deficiency.Status = DeficiencyStatus.Verified;
                deficiency.Save();

                new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.ConfirmDeficiency)
                {
                    DeficiencyID = deficiency.ID
                }.Save();
            }
        }

        private static void autoConfirmDeficiency(DocumentDeficiency deficiency, Session session)
        {
            bool confirmed = false;
            MedicalSystemSettings medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            switch (deficiency.Type)
            {
                case DeficiencyType.ApproveVerifyEditableTranscription:
                    {
                        if (medicalSystemSettings.AutoConfirmEditableTranscriptionDeficiency &&
                            deficiency.Status == DeficiencyStatus.PendingConfirmation)
                        {
                            deficiency.Status = DeficiencyStatus.Verified;
                            deficiency.DirtyKey = 1;
                            deficiency.Save();
                            confirmed = true;
                        }
                        break;
                    }
                case DeficiencyType.QueryCreated:
                    {
                        if (deficiency.Status == DeficiencyStatus.PendingConfirmation && deficiency.IsPhysicianQuery)
                        {
                            deficiency.Status = DeficiencyStatus.Verified;
                            deficiency.DirtyKey = 1;
                            deficiency.Save();
                            confirmed = true;
                        }
                        break;
                    }
                case DeficiencyType.PhysicianSignature:
                case DeficiencyType.PhysicianDictation:
                    {
                        // Signatures skip confirmation when signed charts bypass reanalysis, or
                        // when the document type is configured to skip it at the chart's facility.
                        if (medicalSystemSettings.SignedChartBypassReanalysis ||
                            DocumentTypeSkipReanalysisRule.IsSkipDocumentType(session, deficiency.DocumentTypeID, deficiency.Chart.Facility.ID))
                        {
                            if (deficiency.Status == DeficiencyStatus.PendingConfirmation)
                            {
                                deficiency.Status = DeficiencyStatus.Verified;
                                deficiency.DirtyKey = 1;
                                deficiency.Save();
                                confirmed = true;
                            }
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            if (confirmed)
            {
                new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.ConfirmDeficiency)
                 {
                     DocumentID = deficiency.DocumentID,
                     DeficiencyID = deficiency.ID
                 }.Save();
            }
        }

        /// <summary>
        /// Gets a list of other physicians whose charts can be completed by the specified physician for the given <see cref="IDeficiency">IDeficiency</see>
        /// </summary>
        /// <param name="session"><see cref="Session">Session</see> to be used</param>
        /// <param name="deficiency">Deficiency being completed</param>
        private PhysicianList getCoveredPhysForCompletion(Session session, IDeficiency deficiency)
        {
            if (deficiency.Type.IsChartDeficiency())
            {
                return GetCoveredPhysForLimitedCompletion(session);
            }
            return GetCoveredPhysForFullCompletion(session);
        }

        #endregion

        #region ICloneable
        public object Clone()
        {
            physicianinfo copyOfInternalObject = dataObject;
            // The physician record, user account and UserInfo are each cloned. This throws if
            // UserInfo cannot be resolved.
            return new Physician(DataSourceName, copyOfInternalObject.Clone() as physicianinfo, _userAccount.Clone() as useraccount) { UserInfo = this.UserInfo.Clone() as UserInfo };
        }
        #endregion
    }
}
