/*
 * Adapts licensing storage to ILicenseDataAccess by turning domain objects such as LoggedUser,
 * Product and RegisteredWorkstationProduct into the context's row types and back with As and
 * ConvertTo, and by casting ProductType values to long for every context call. The reservation
 * checks combine the license limits and groups that UserCache reads from the user with counts the
 * context returns. UpdateLoggedUser and FindAndUpdateLoggedUser keep logged-user rows current,
 * updating check-in and heartbeat, deciding whether a license is shared and inserting a row when
 * none matches. LogUsage writes one usage snapshot per product type. Operations that make several
 * queries run inside a sustained connection from the context. The four small classes at the end
 * put static lookups behind virtual methods, and the adapter holds them as fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Core.License;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class LicenseDataAccessAdapter : ILicenseDataAccess
    {
        private string _dataSourceName;
        private ILicenseContext _context;
        /// <summary>
        /// Set only by the internal constructor, and passed as the extra argument to ConvertTo in
        /// GetProducts and GetLicenseAffinitiesForUserGroup; with the public constructor it stays
        /// null.
        /// </summary>
        private Session _session;
        /// <summary>
        /// These four collaborators are set only by the public constructor and stay null under the
        /// internal one, so any method that reads them needs an instance built with them.
        /// </summary>
        private UserCache _userCache;
        private ProductInformationMapWrapper _productInformationMapWrapper;
        private DataSourceCache _dataSourceCache;
        private QueryMeterWrapper _queryMeterWrapper;

        internal LicenseDataAccessAdapter(Session session, ILicenseContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        public LicenseDataAccessAdapter(
          string dataSourceName,
          ILicenseContext context,
          UserCache userCache,
          ProductInformationMapWrapper productInformationMapWrapper,
          DataSourceCache dataSourceCache,
          QueryMeterWrapper queryMeterWrapper)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _userCache = userCache;
            _productInformationMapWrapper = productInformationMapWrapper;
            _dataSourceCache = dataSourceCache;
            _queryMeterWrapper = queryMeterWrapper;
        }

        /// <summary>
        /// Return whether the user can acquire the license given that it is has a license limit and reserved licenses.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="product"></param>
        /// <returns>True if the user can acquire the product's licenses while obeying reservation and limits. False otherwise.</returns>
        public bool canUserAcquireFromReservedLicenses(User user, Meldanix.Core.License.Product product)
        {
            // Products whose information is not group limited skip every reservation check below
            // and can always be acquired here.
            if (!_productInformationMapWrapper.GetProductInformation(product.ProductType).IsGroupLimited)
            {
                return true;
            }

            // The context takes product types as long values, so the enum is converted once and
            // reused for each query below.
            var productTypeNum = System.Convert.ToInt64(product.ProductType);
            // The disposable from ObtainSustainedConnection spans all the context queries in this
            // block and is disposed when the block exits, early returns included.
            using (_context.ObtainSustainedConnection())
            {
                List<long> userGroupsWithLimits = new List<long>();
                LicenseLimitList groupLimitsForUserAndProductType = _userCache.GetLicenseLimits(user).FindByProductType(product.ProductType);
                long countOfLicenseLimitsForGroupsAsMinimumReserve = 0;

                // Collects the group of each license limit the user's groups have for this product
                // type and adds up their minimum reserve pools; limits with minimums 3 and 2 give
                // two group IDs and a total of 5.
                foreach (LicenseLimit limit in groupLimitsForUserAndProductType)
                {
                    userGroupsWithLimits.Add(limit.UserGroupID);
                    countOfLicenseLimitsForGroupsAsMinimumReserve += limit.MinimumReservePoolSize;
                }
                if (userGroupsWithLimits.Count > 0)
                {
                    long count = _context.GetCurrentLicenseCountForUserGroups(new InClauseList(userGroupsWithLimits), productTypeNum);
                    // If those groups together hold fewer licenses than their combined minimum
                    // reserve, the user may draw from that reserve; with a reserve of 5 and 4 in
                    // use this returns true, and with 5 in use it goes on to the next check.
                    if (count < countOfLicenseLimitsForGroupsAsMinimumReserve)
                    {
                        return true;
                    }
                }

                long countOfSoldLessMinReserves = 0;
                List<long> userGroupsWithPropperLimits = new List<long>();
                // Second check: the rows GetReservedUserGroups returns for this user and product
                // give the reserving groups, and their minreserve values are added up as licenses
                // held back.
                foreach (usergxproductsold ugp in _context.GetReservedUserGroups(user.ID, productTypeNum))
                {
                    userGroupsWithPropperLimits.Add(ugp.usergroupnum);
                    countOfSoldLessMinReserves += ugp.minreserve;
                }

                long count1 = 0;
                // With reserving groups, the current count covers only those groups; with none,
                // the product-wide current count is used and the reserved total stays 0.
                if (userGroupsWithPropperLimits.Count > 0)
                {
                    count1 = _context.GetCurrentLicenseCount(new InClauseList(userGroupsWithPropperLimits), productTypeNum);
                }
                else
                {
                    count1 = _context.CurrentLicenseCount(productTypeNum);
                }
                // One more license must fit within the effective licensed copies after the summed
                // reserves: with 10 reserved, 20 in use and 31 copies, 10 + 20 + 1 = 31 fits and
                // returns true, while 30 copies falls through to false.
                if (countOfSoldLessMinReserves + count1 + 1 <= product.EffectiveCopiesLicensed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This will determine whether a user has only one usergroup or has a primaryUserGroupID set. If so, and the license
        /// in question has a maximum threshold and has already been acquired up to the maximum threshold, then false will be returned.
        /// If the user doesn't have one primary group, or not under the max licenses reserved no matter what, then true is returned.
        /// Another way of saying this is that the user can't log in if they have a single or primary group, and that user group is over max reserved so the Product can't be acquired.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="product"></param>
        /// <param name="groupID">The user's primary group or only group if the user has only one group.</param>
        /// <returns>False if the user can't acquire because of a maximum reservation limitation within the user's single or primary group.</returns>
        public bool IsUserGroupUnderMaxReservedLicenseForSingleOrPrimaryGroup(User user, Meldanix.Core.License.Product product, out long groupID)
        {
            // A nonzero PrimaryUserGroupID wins; only when it is 0 and the user belongs to exactly
            // one group does that group's ID become the out value, otherwise groupID stays 0.
            groupID = user.PrimaryUserGroupID;
            if (groupID == 0)
            {
                UserGroupList groups = _userCache.GetUserGroups(user);
                if (groups.Count == 1)
                {
                    groupID = groups[0].ID;
                }
            }
            // With no single or primary group, no limit is checked and the method returns true
            // with groupID 0.
            if (groupID > 0)
            {

                // This check reads product information through the static map with the data source
                // name, not through the wrapper field.
                if (!Meldanix.Core.License.ProductInformationMap.GetProductInformation(_dataSourceName, product.ProductType).IsGroupLimited)
                {
                    return true;
                }

                using (_context.ObtainSustainedConnection())
                {
                    // Only limits that match both this product type and the chosen group are
                    // examined, and each is compared with the count the context returns for that
                    // group and the product's ID.
                    IEnumerator enumeratedLimits = _userCache.GetLicenseLimits(user).FindByProductTypeAndUserGroup(product.ProductType, groupID).GetEnumerator();
                    while (enumeratedLimits.MoveNext())
                    {
                        LicenseLimit limit = (LicenseLimit)enumeratedLimits.Current;
                        // A limit whose maximum is 0 or less is skipped. With a maximum of 10, a
                        // returned count of 10 gives false, while 9 moves on to the remaining
                        // limits.
                        if (limit.MaximumReservePoolSize > 0 && _context.CanUserAcquireFromReservedLicenses(groupID, product.ID) >= limit.MaximumReservePoolSize)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the specified LoggedUser object from the actual database.
        /// </summary>
        /// <param name="loggedUser">The LoggedUser object to be deleted.</param>
        public void DeleteLoggedUser(LoggedUser loggedUser)
        {
            // The row is matched by session ID and product ID only; the other fields of loggedUser
            // play no part.
            _context.DeleteLoggedUser(loggedUser.SessionId, loggedUser.ProductId);
        }

        public long GetLoggedUsersForProduct(Meldanix.ProductType productID)
        {
            return _context.GetLoggedUsersForProduct((long)productID);
        }

        public long GetOtherLoggedUsersForProduct(long sessionID, Meldanix.ProductType productID)
        {
            // The context takes the product type before the session ID, the reverse of this
            // method's parameter order.
            return _context.GetOtherLoggedUsersForProduct((long)productID, sessionID);
        }

        public long GetLoggedUserCount(Meldanix.ProductType productType, long userID)
        {
            return _context.GetLoggedUserCount((long)productType, userID);
        }

        public Meldanix.Core.License.ProductList GetProducts()
        {
            return _context.GetProducts().ConvertTo<productsold, Meldanix.Core.License.ProductList>(_dataSourceName, (object)this._session);
        }

        public bool UpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser loggedUser)
        {
            // Takes the license-sharing setting and the data source name from the session and
            // delegates.
            return UpdateLoggedUser(session.Authentication.ShareLicenses, session, licBase, ref loggedUser, session.DataSourceName);
        }

        /// <summary>
        /// Returns true when an existing logged-user row was updated, after also refreshing the
        /// named and workstation last-used times; returns false when no row matched and loggedUser
        /// was inserted as a new row, in which case those times are not refreshed.
        /// </summary>
        public bool UpdateLoggedUser(bool shareLicenses, Session session, ClientLicenseBase licBase, ref LoggedUser loggedUser, string dataSourceName)
        {

            using (_context.ObtainSustainedConnection())
            {

                // For a shared license, the row for this session and product is looked up first,
                // and a checkin of 0 on that row clears the shared flag before the row is updated.
                if (licBase.LicenseShared)
                {
                    loggeduser loggedUser2 = _context.GetCheckinValueForLoggedUser(loggedUser.SessionId, loggedUser.ProductId);

                    if (loggedUser2 != null)
                    {
                        if (loggedUser2.checkin == 0L)
                        {
                            licBase.LicenseShared = false;
                        }

                        _context.UpdateLoggedUser(loggedUser.CheckIn, loggedUser.HeartBeat, loggedUser.SessionId, loggedUser.ProductId);
                    }
                    else
                    {
                        // No row for this session: FindAndUpdateLoggedUser may find a matching row
                        // by user, workstation and terminal session or by session GUID and put it
                        // into loggedUser; if it finds none, loggedUser is inserted.
                        if (!FindAndUpdateLoggedUser(dataSourceName, licBase, ref loggedUser))
                        {
                            _context.InsertLoggedUser(loggedUser.As<LoggedUser, loggeduser>());
                            return false;
                        }

                        // loggedUser now refers to the found row, so this update writes to that
                        // row's session and product IDs.
                        _context.UpdateLoggedUser(loggedUser.CheckIn, loggedUser.HeartBeat, loggedUser.SessionId, loggedUser.ProductId);
                    }
                }
                else if (_context.UpdateLoggedUser(loggedUser.CheckIn, loggedUser.HeartBeat, loggedUser.SessionId, loggedUser.ProductId) == 0L)
                {
                    // Without license sharing the new row is inserted at once; with sharing, a
                    // matching row from another session is looked for first, as in the shared
                    // branch.
                    if (!shareLicenses)
                    {
                        _context.InsertLoggedUser(loggedUser.As<LoggedUser, loggeduser>());
                        return false;
                    }

                    if (!FindAndUpdateLoggedUser(dataSourceName, licBase, ref loggedUser))
                    {
                        _context.InsertLoggedUser(loggedUser.As<LoggedUser, loggeduser>());
                        return false;
                    }

                    _context.UpdateLoggedUser(loggedUser.CheckIn, loggedUser.HeartBeat, loggedUser.SessionId, loggedUser.ProductId);
                }
            }
            // Runs after the connection block has been disposed, and
            // UpdateNamedAndWorkstationLastUsedTimes obtains its own sustained connection.
            UpdateNamedAndWorkstationLastUsedTimes(session, loggedUser);
            return true;
        }

        /// <summary>
        /// Updates named and workstation lincense counts based on the updated loggedUser's HeartBeat.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="loggedUser">Should be up to date with the latest check in (Heart beat).</param>
        public void UpdateNamedAndWorkstationLastUsedTimes(Session session, LoggedUser loggedUser)
        {
            using (_context.ObtainSustainedConnection())
            {
                // The product type is taken from loggedUser.ProductId cast back to the enum.
                Meldanix.Core.License.ProductInformation productInfo = this._productInformationMapWrapper.GetProductInformation((Meldanix.ProductType)loggedUser.ProductId);
                if (productInfo.IsNamed)
                {
                    _context.UpdateNamedAndWorkstationLastUsedTimesIsNamed(loggedUser.HeartBeat, loggedUser.UserId, loggedUser.ProductId);
                }

                // A product can be both named and workstation or concurrent, and then both updates
                // run: the named one keyed by user ID, this one by workstation ID, each stamped
                // with the heartbeat.
                if (productInfo.IsWorkstation || productInfo.IsConcurrent)
                {
                    _context.UpdateNamedAndWorkstationLastUsedTimes(loggedUser.HeartBeat, loggedUser.WorkstationId, loggedUser.ProductId);
                }
            }
        }

        [Obsolete("The Session-passing method of FindAndUpdateLoggedUser is deprecated. Use the method with a data source name instead.")]
        public bool FindAndUpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser user)
        {
            // Forwards to the overload that takes a data source name, using the session's.
            return this.FindAndUpdateLoggedUser(session.DataSourceName, licBase, ref user);
        }

        public bool FindAndUpdateLoggedUser(string dataSourceName, ClientLicenseBase licBase, ref LoggedUser user)
        {
            // The shared flag is cleared first and set again only when a found row has a stale
            // heartbeat.
            licBase.LicenseShared = false;
            LoggedUser loggedUser = null;

            // Without a session GUID the match is by user, workstation, terminal session and
            // product; with one, by user, product and GUID.
            if (string.IsNullOrEmpty(user.SessionGuid))
            {
                loggedUser = _context.FindLoggedUser(user.UserId, user.WorkstationId, user.TerminalSessionId, user.ProductId)?.As<loggeduser, LoggedUser>();
            }
            else
            {
                loggedUser = _context.FindLoggedUserBySessionGuid(user.UserId, user.ProductId, user.SessionGuid)?.As<loggeduser, LoggedUser>();
            }

            if (loggedUser != null)
            {
                // A found row with a positive CheckIn takes this call's CheckIn and HeartBeat; a
                // row with CheckIn 0 or less instead gets its own stored heartbeat as CheckIn and
                // keeps that heartbeat.
                if (loggedUser.CheckIn > 0L)
                {
                    DateTime dataSourceTime = _dataSourceCache.GetDataSourceTime(dataSourceName);
                    long num = System.Convert.ToInt64(Core.License.Heartbeat.GetLicenseMinutes(dataSourceTime));
                    loggedUser.CheckIn = user.CheckIn;

                    // Staleness is judged against the license minutes for the data source time,
                    // before the heartbeat is overwritten: at 1000 license minutes a stored
                    // heartbeat of 994 is below 995 and marks the license shared, while 995 does
                    // not.
                    if (loggedUser.HeartBeat < System.Convert.ToInt64(Core.License.Heartbeat.GetLicenseMinutes(dataSourceTime)) - 5L)
                    {
                        licBase.LicenseShared = true;
                    }

                    loggedUser.HeartBeat = user.HeartBeat;
                }
                else
                {
                    loggedUser.CheckIn = loggedUser.HeartBeat;
                }

                // The ref parameter is replaced by the found row, so the caller's object now
                // carries that row's IDs, its session among them; it is marked neither new nor
                // dirty, and OriginalCheckIn records the CheckIn just set.
                user = loggedUser;
                user.OriginalCheckIn = loggedUser.CheckIn;

                user.IsNew = false;
                user.IsDirty = false;
                return true;
            }

            // No match leaves user unchanged and LicenseShared false.
            return false;
        }

        public productsold GetProduct(Meldanix.ProductType producttype)
        {
            return _context.GetProduct((long)producttype);
        }

        public long GetCountOfRegisteredWorkstationProducts(Meldanix.Core.License.Product product)
        {
            // Multi-registerable products are counted with a sum query, the others with a row
            // count.
            if (product.IsMultiRegisterable)
                return _context.GetSumOfRegisteredWorkstationProductsIsMultiRegisterable((long)product.ProductType);
            else
                return _context.GetCountOfRegisteredWorkstationProducts((long)product.ProductType);
        }

        public long GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(Workstation workstationId, Meldanix.ProductType productType)
        {
            return _context.GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(workstationId.ID, (long)productType);
        }

        public long GetCountOfRegisteredWorkstationProducts(long workstationID, Meldanix.ProductType productType)
        {
            return _context.GetCountOfRegisteredWorkstationProducts(workstationID, (long)productType);
        }

        public long GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(long workstationID, Meldanix.Core.License.Product product)
        {
            // Same split as above, but over every workstation except the given one.
            if (product.IsMultiRegisterable)
                return _context.GetSumOfRegisteredWorkstationProductsOnAllOtherWorkstationsIsMultiRegisterable(workstationID, (long)product.ProductType);
            else
                return _context.GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(workstationID, (long)product.ProductType);
        }

        public void DeleteWorkstationRegistrationForWorkstationAndProduct(long workstationID, Meldanix.ProductType productType)
        {
            _context.DeleteWorkstationRegistrationForWorkstationAndProduct(workstationID, (long)productType);
        }


        public RegisteredWorkstationProductList GetAllRegisteredWorkstationProductsForWorkstation(Workstation station)
        {
            RegisteredWorkstationProductList workstationProductList = _context.GetAllRegisteredWorkstationProductsForWorkstation(station.ID).ConvertTo<regusersproducts, RegisteredWorkstationProductList>(_dataSourceName);
            // Each converted item gets the passed Workstation object as its Workstation.
            foreach (RegisteredWorkstationProduct registeredWorkstationProduct in workstationProductList)
                registeredWorkstationProduct.Workstation = station;
            return workstationProductList;
        }

        public void CleanOutZombies(Meldanix.Core.License.Product product, long licenseTimeMinutes, long ageToClearMinutes)
        {
            this._context.CleanOutZombies(product.ID, licenseTimeMinutes, ageToClearMinutes);
        }

        public void CleanOutZombiesAndTombstones(Meldanix.Core.License.Product product, long licenseTimeMinutes, long ageToClearMinutes)
        {
            this._context.CleanOutZombiesAndTombstones(product.ID, licenseTimeMinutes, ageToClearMinutes);
        }

        public void CleanOutAllThatHaveNotHeartBeated(long minutesWithoutHeartBeat)
        {
            // The cutoff is the current license minute count for the data source time minus the
            // allowed gap; 1000 minutes with a 15-minute gap passes 985 to the context.
            long licenseMinutes = System.Convert.ToInt64(Core.License.Heartbeat.GetLicenseMinutes(this._dataSourceCache.GetDataSourceTime(_dataSourceName)));
            licenseMinutes -= minutesWithoutHeartBeat;
            _context.CleanOutAllThatHaveNotHeartBeated(licenseMinutes);
        }

        public long GetApplicationCopies()
        {
            return _context.GetApplicationCopies();
        }

        public Meldanix.Core.License.LicenseAffinityList GetLicenseAffinitiesForUserGroup(UserGroup userGroup)
        {
            return _context.GetLicenseAffinitiesForUserGroup(userGroup.ID).ConvertTo<licenseaffinity, Meldanix.Core.License.LicenseAffinityList>(_dataSourceName, (object)_session);
        }

        public LoggedUser FindLoggedUser(LoggedUser lu)
        {
            LoggedUser loggedUser;
            if (string.IsNullOrEmpty(lu.SessionGuid))
            {
                loggedUser = _context.FindLoggedUser(lu.UserId, lu.WorkstationId, lu.TerminalSessionId, lu.ProductId)?.As<loggeduser, LoggedUser>();
            }
            else
            {
                loggedUser = _context.FindLoggedUserBySessionGuid(lu.UserId, lu.ProductId, lu.SessionGuid)?.As<loggeduser, LoggedUser>();
            }
            return loggedUser;
        }

        public bool FindAnyLoggedUserForThickClient(long userID, long workstationID, long sessionID)
        {
            // The six fixed values go to the context query unchanged; FindAnyLoggedUserForCore
            // passes the same values when it has no product type.
            return _context.FindAnyLoggedUserForThickClient(userID, workstationID, sessionID, 2L, 16L, 102L, 1L, 216L, 648L);
        }

        public long DeleteAssignedNamedProduct(User user, Meldanix.ProductType productType)
        {
            return _context.DeleteAssignedNamedProduct(user.ID, (long)productType);
        }

        public void DeleteAllAssignedNamedProductsFromUser(User user)
        {
            _context.DeleteAllAssignedNamedProductsFromUser(user.ID);
        }

        public bool IsWorkstationConsumingProduct(Meldanix.ProductType productType, Workstation workstation)
        {
            return _context.IsWorkstationConsumingProduct((long)productType, workstation.ID);
        }

        public long GetInUseButNotAssignedWorkstationLicenseCount(Meldanix.ProductType productID)
        {
            return _context.GetInUseButNotAssignedWorkstationLicenseCount((long)productID);
        }

        public long GetInUseLicenseCountForOtherUsers(Meldanix.ProductType productType, long excludedUserID)
        {
            // The context takes the excluded user ID first, the reverse of this method's parameter
            // order.
            return _context.GetInUseLicenseCountForOtherUsers(excludedUserID, (long)productType);
        }

        public long GetInUseNotAssignedNamedLicenses(Meldanix.ProductType productType)
        {
            return _context.GetInUseNotAssignedNamedLicenses((long)productType);
        }

        public long GetAssignedNamedCountForProductType(Meldanix.ProductType productType)
        {
            return _context.GetAssignedNamedCountForProductType((long)productType);
        }

        /// <summary>
        /// Queries the dboSystemManager.LICENSEASSIGNBY view for a list of named product types that are available for auto assignment to a user.
        /// </summary>
        /// <param name="user">User to get available license types for. User is used to get usergroups to check for group reservations.</param>
        /// <returns>A list of products that are available to be auto assigned to a user.</returns>
        public List<Meldanix.ProductType> GetAvailableLicensesForAutoAssignment(User user)
        {
            IEnumerable<licenseassignment> queryassignments = _context.GetAvailableLicensesForAutoAssignment(user.ID);
            List<Meldanix.ProductType> productTypes = new List<Meldanix.ProductType>();
            // A null result from the context gives an empty list rather than null.
            if (queryassignments != null)
            {
                foreach (licenseassignment item in queryassignments)
                    productTypes.Add((Meldanix.ProductType)item.producttype);
            }
            return productTypes;
        }

        public AssignedNamedProductList getAssignedNamedLicensesForUser(User user)
        {
            return _context.GetAllAssignedNamedLicensesForUser(user.ID).ConvertTo<userxlicense, AssignedNamedProductList>(_dataSourceName);
        }

        public List<Meldanix.ProductType> getAssignedNamedProductTypesForUser(User user)
        {
            IEnumerable<long> querylicenses = _context.GetAssignedNamedProductTypes(user.ID);

            List<Meldanix.ProductType> productTypes = new List<Meldanix.ProductType>();
            foreach (long queryUserxlicense in querylicenses)
                productTypes.Add((Meldanix.ProductType)queryUserxlicense);
            return productTypes;
        }

        public AssignedNamedProduct getAssignedNamedLicense(long userID, Meldanix.ProductType productType)
        {
            return _context.GetNamedProductAssignmentsForUserAndProductType(userID, (long)productType).ConvertTo<userxlicense, AssignedNamedProduct>(_dataSourceName);
        }

        public bool FindAnyLoggedUserForCore(long userId, long workstationId, long productType)
        {
            // A productType of 0 uses the query with the fixed value list, and any other value
            // limits the query to that type; either way the answer is whether the query returned a
            // value.
            if (productType != 0L)
                return _context.FindAnyLoggedUserQueryForProductTypeForCore(userId, workstationId, productType).HasValue;
            else
                return _context.FindAnyLoggedUserQueryForCore(userId, workstationId, 2L, 16L, 102L, 1L, 216L, 648L).HasValue;
        }


        public void LogUsage()
        {

            // The workstation ID is read once and used on every usage row.
            long stationId = _dataSourceCache.GetWorkstation(_dataSourceName);
            using (_context.ObtainSustainedConnection())
            {
                // Writes one row per product type from GetLicenseUsage, stamped with the current
                // data source time; product type 110 is left out here because that slot is filled
                // from the query meter below.
                foreach (var loggedUserCount in _context.GetLicenseUsage())
                {
                    long productType = loggedUserCount.ProductType;
                    long propUsers = loggedUserCount.Count;
                    if (productType != 110L)
                    {
                        licusage insertable = new LicenseUsage()
                        {
                            Logdate = _dataSourceCache.GetDataSourceTime(_dataSourceName),
                            Producttype = productType,
                            Usagecount = propUsers,
                            Workstationnum = stationId
                        }.As<LicenseUsage, licusage>();

                        _context.InsertLicUsage(insertable);
                    }
                }

                QueryMeter meter = _queryMeterWrapper.GetMeter(_dataSourceName);
                // The meter row is written only while metering is on, and records the consumed
                // query count as its usage.
                if (meter.IsMetering)
                {
                    var insertable = new LicenseUsage()
                    {
                        Logdate = _dataSourceCache.GetDataSourceTime(_dataSourceName),
                        Producttype = 110L,
                        Usagecount = meter.ConsumedQueries,
                        Workstationnum = stationId
                    }.As<LicenseUsage, licusage>();
                    _context.InsertLicUsage(insertable);
                }
            }
        }

        public LoggedUserList GetAcquiredLicensesForSession(long sessionID)
        {
            return _context.GetAcquiredLicensesBySessionID(sessionID).ConvertTo<loggeduser, LoggedUserList>(_dataSourceName);
        }

        public void Insert(LoggedUser loggedUser)
        {
            this._context.InsertLoggedUser(loggedUser.As<LoggedUser, loggeduser>());
        }

        public bool Insert(AssignedNamedProduct userxLicense)
        {
            return this._context.InsertAssignedNamedProduct(userxLicense.As<AssignedNamedProduct, userxlicense>());
        }

        public long Update(AssignedNamedProduct userxLicense)
        {
            return this._context.UpdateAssignedNamedProduct(userxLicense.As<AssignedNamedProduct, userxlicense>());
        }

        public bool Insert(RegisteredWorkstationProduct regusersProducts)
        {
            return this._context.InsertRegisteredWorkstationProduct(regusersProducts.As<RegisteredWorkstationProduct, regusersproducts>());
        }

        public long Update(RegisteredWorkstationProduct regusersProducts)
        {
            return this._context.UpdateRegisteredWorkstationProduct(regusersProducts.As<RegisteredWorkstationProduct, regusersproducts>());
        }

        public long Update(productsold wksProduct)
        {
            return this._context.UpdateProductsold(wksProduct);
        }

        public bool Delete(RegisteredWorkstationProduct regusersProducts)
        {
            // True when the context reports at least one row affected.
            return this._context.DeleteRegisteredWorkstationProduct(regusersProducts.As<RegisteredWorkstationProduct, regusersproducts>()) > 0L;
        }

        public IDisposable ObtainSustainedConnection()
        {
            // Exposes the context's sustained connection so callers can hold one around several
            // calls, like the using blocks in this class.
            return _context.ObtainSustainedConnection();
        }
    }

    /// <summary>
    /// Each wrapper class here forwards a virtual method to a static or user-level call, so a
    /// subclass can replace the lookup the adapter uses.
    /// </summary>
    public class UserCache
    {
        public virtual LicenseLimitList GetLicenseLimits(User user)
        {
            return user.GetLicenseLimits();
        }

        public virtual UserGroupList GetUserGroups(User user)
        {
            return user.GetUserGroups();
        }
    }

    public class ProductInformationMapWrapper
    {
        public virtual Core.License.ProductInformation GetProductInformation(Meldanix.ProductType productType)
        {
            return Core.License.ProductInformationMap.GetProductInformation(productType);
        }
    }

    public class DataSourceCache
    {
        public virtual DateTime GetDataSourceTime(string dataSourceName)
        {
            return DataSource.GetDataSourceTime(dataSourceName);
        }

        public virtual long GetWorkstation(string dataSourceName)
        {
            return DataSource.GetWorkstation(dataSourceName).ID;
        }
    }

    public class QueryMeterWrapper
    {
        public virtual Core.License.QueryMeter GetMeter(string dataSourceName)
        {
            return Core.License.QueryMeter.GetMeter(dataSourceName);
        }
    }
}
