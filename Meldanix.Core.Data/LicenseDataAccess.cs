/*
 * Reads and writes license-tracking rows in the loggeduser, userxlicense, regusersproducts,
 * productsold, licenseaffinity and usage tables for one data source. Each public method gets a
 * DataOperation from NewDataOperation and runs one of the static prepared queries declared at the
 * bottom. The method's arguments fill that query's Value placeholders in the order the
 * placeholders appear. Methods that run several statements wrap them in ObtainSustainedConnection
 * so all of them run inside one using scope. UpdateLoggedUser depends on FindAndUpdateLoggedUser
 * to adopt another session's row when licenses are shared, and then refreshes last-used times.
 * LogUsage writes per-product counts plus one query-meter row.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;

using Meldanix.Core.License;

using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Instance state comes only from the base class, which is set from a data source name. Every
    /// query lives in a static field, so its initializer runs once for the type and all instances
    /// share it.
    /// </summary>
    internal sealed class LicenseDataAccess : DataAccessBase, ILicenseDataAccess
    {
        /// <summary>
        /// LogUsage leaves this product type out of its per-product rows. It writes a separate row
        /// under this type carrying the query meter's consumed count instead.
        /// </summary>
        private const long ProductTypeQueryMetering = 110L;

        /// <summary>
        /// The string goes straight to the base as the data source name.
        /// </summary>
        internal LicenseDataAccess(string ds) : base(ds) { }
        /// <summary>
        /// Takes the data source name from the session. A null session throws
        /// NullReferenceException here, before the base constructor runs.
        /// </summary>
        internal LicenseDataAccess(Session session) : base((session).DataSourceName) { }

        #region ILicenseDataAccess Interface methods

        /// <summary>
        /// Callers hold the returned IDisposable in a using block around several statements. The
        /// explicit interface version further down returns the same base result.
        /// </summary>
        internal IDisposable ObtainSustainedConnection()
        {
            return base.ObtainSustainedConnection();
        }

        /// <summary>
        /// Returns true at once when the product is not group-limited. Otherwise it grants a seat
        /// in two ways. First, it sums the minimum reserve of the user's own limited groups and
        /// returns true while fewer than that many are in use. Second, it returns true when the
        /// seats reserved by other groups, plus users counted outside those groups, plus this
        /// request, still fit within EffectiveCopiesLicensed.
        /// </summary>
        public bool canUserAcquireFromReservedLicenses(User user, Product product)
        {
            ProductInformation prodInfo = ProductInformationMap.GetProductInformation(DataSourceName, product.ProductType);
            if (!prodInfo.IsGroupLimited)
                return true;

            // Convert.ToInt64 on the enum yields its underlying numeric value, which the queries
            // bind as the product type.
            long productID = Convert.ToInt64(product.ProductType);

            using (ObtainSustainedConnection())
            {
                DataOperation tx = NewDataOperation();

                List<long> licenseLimittedUserGroups = new List<long>();
                // Only limits for this product type count; each one contributes its group and its
                // minimum reserve to the sums below.
                LicenseLimitList licenseLimits = user.GetLicenseLimits().FindByProductType(product.ProductType);

                long minReservedSize = 0;
                foreach (LicenseLimit licenseLimit in licenseLimits)
                {
                    licenseLimittedUserGroups.Add(licenseLimit.UserGroupID);
                    minReservedSize += licenseLimit.MinimumReservePoolSize;
                }

                if (licenseLimittedUserGroups.Count > 0)
                {
                    // Counts loggeduser rows joined to the listed groups and to usergxproductsold.
                    // This is a plain row count, unlike the distinct user count used further down.
                    long minimumRemaining = _getCurrentLicenseCountForUserGroups.Execute(tx, new InClauseList(licenseLimittedUserGroups), productID).GetSqlCount(Schema.loggeduser.Columns.USERNUM).Value;

                    // Example: the user's groups have minimum reserves 2 and 3, so minReservedSize
                    // is 5. With 4 rows in use, 4 < 5 and the reserve still has room.
                    if (minimumRemaining < minReservedSize)
                        return true;
                }

                long totalReserved = 0;
                List<long> reservedUserGroups = new List<long>();
                // Yields only groups that have a positive minreserve for this product and that the
                // user does not belong to. Their reserves are seats this user cannot take.
                foreach (AggregateDataObject userLimit in _getReservedUserGroups.ExecuteList(tx, user.ID, productID))
                {
                    usergxproductsold limits = userLimit.GetDataObject<usergxproductsold>();
                    reservedUserGroups.Add(limits.usergroupnum);
                    totalReserved += limits.minreserve;
                }

                long currentNonReserved = 0;
                // Counts distinct users logged into the product who belong to at least one group
                // outside the reserved list.
                if (reservedUserGroups.Count > 0)
                    currentNonReserved = _getCurrentLicenseCount.Execute(tx, new InClauseList(reservedUserGroups), productID).GetSqlDistinctCount(Schema.loggeduser.Columns.USERNUM).Value;
                else
                    currentNonReserved = _currentLicenseCount.Execute(tx, productID)?.GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value ?? 0;

                // The + 1 is the seat being requested. Example: 10 copies, other groups reserve 3,
                // and 6 users are counted, so 3 + 6 + 1 = 10 <= 10 and the seat is granted. With 7
                // users the total is 11 and the method falls through to false.
                if (totalReserved + currentNonReserved + 1 <= product.EffectiveCopiesLicensed)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The group is the primary group, or else the only group when the user belongs to exactly
        /// one. groupID is always assigned, so callers can read it even when the result is true. If
        /// no group is found (0), the method returns true without any count.
        /// </summary>
        public bool IsUserGroupUnderMaxReservedLicenseForSingleOrPrimaryGroup(User user, Product product, out long groupID)
        {
            groupID = user.PrimaryUserGroupID;
            if (groupID == 0)
            {
                UserGroupList groups = user.GetUserGroups();
                if (groups.Count == 1)
                    groupID = groups[0].ID;
            }

            if (groupID > 0)
            {
                ProductInformation prodInfo = ProductInformationMap.GetProductInformation(DataSourceName, product.ProductType);
                if (!prodInfo.IsGroupLimited)
                    return true;

                using (ObtainSustainedConnection())
                {
                    DataOperation tx = NewDataOperation();

                    // Only limits for this product and the chosen group are checked. A
                    // MaximumReservePoolSize of 0 or less means no cap for that limit.
                    LicenseLimitList licenseLimits = user.GetLicenseLimits().FindByProductTypeAndUserGroup(product.ProductType, groupID);
                    foreach (LicenseLimit limit in licenseLimits)
                    {
                        if (limit.MaximumReservePoolSize > 0)
                        {
                            // If the count is null, the lifted >= comparison is false and the
                            // limit passes. Example: a cap of 5 with 5 matching rows already
                            // logged returns false.
                            if (_usergroupLicenseUsageQuery.Execute(tx, groupID, product.ID).GetSqlCount(loggeduser.Columns.PRODUCTTYPE) >= limit.MaximumReservePoolSize)
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes a logged user
        /// </summary>
        public void DeleteLoggedUser(LoggedUser loggedUser)
        {
            // Removes every loggeduser row with this session id and product type. A missing row is
            // not an error here.
            _deleteLoggedUserQuery.Execute(NewDataOperation(), loggedUser.SessionId, loggedUser.ProductId);
        }

        /// <summary>
        /// Updates the logged user record, inserting a new one when none exists.
        /// </summary>
        /// <returns>true if this user is already logged in.</returns>
        public bool UpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser loggedUser)
        {
            // This clause is built from the caller's session id and product before any branch
            // runs. It still holds those values after FindAndUpdateLoggedUser swaps loggedUser for
            // another row.
            WhereClause sessionIDWhere = new WhereClause();

            sessionIDWhere.Add( loggeduser.Columns.SESSIONID, loggedUser.SessionId);
            sessionIDWhere.Add( loggeduser.Columns.PRODUCTTYPE, loggedUser.ProductId);

            using (ObtainSustainedConnection())
            {
                DataOperation tx = NewDataOperation();

                // Shared path: reads the existing row's check-in value first, because a check-in
                // of 0 turns off license sharing for this call.
                if (licBase.LicenseShared)
                {
                    loggeduser user = _getCheckinValueForLoggedUserQuery.Execute<loggeduser>(tx, loggedUser.SessionId, loggedUser.ProductId);
                    if (user != null)
                    {
                        if (user.checkin == 0)
                            licBase.LicenseShared = false;
                        // Only CHECKIN and HEARTBEAT are written, so the row's other columns keep
                        // their stored values.
                        tx.Update(loggedUser, sessionIDWhere, loggeduser.Columns.CHECKIN, loggeduser.Columns.HEARTBEAT);
                    }
                    else
                    {
                        // No row exists for this session. The method tries to adopt a matching row
                        // from another session, and inserts a new row only when none is found. It
                        // returns false on that insert path to signal a fresh login.
                        if (!FindAndUpdateLoggedUser(session, licBase, ref loggedUser))
                        {
                            tx.Insert(loggedUser);
                            return false;
                        }
                        tx.Update(loggedUser, sessionIDWhere, loggeduser.Columns.CHECKIN, loggeduser.Columns.HEARTBEAT);
                    }
                }
                else
                {
                    long rowsAffected;
                    // Non-shared path: the update doubles as the existence check, because a count
                    // of 0 means no row matched the session and product.
                    rowsAffected = tx.Update(loggedUser, sessionIDWhere, loggeduser.Columns.CHECKIN, loggeduser.Columns.HEARTBEAT);

                    if (rowsAffected == 0)//didn't find this user record
                    {
                        // Without license sharing in the session's authentication, a missing row
                        // is always a new login, so the method inserts and returns false.
                        if (!session.Authentication.ShareLicenses)
                        {
                            tx.Insert(loggedUser);
                            return false;
                        }
                        else //search other sessions for this user and mark it with proper useId and sessionId
                        {
                            if (!FindAndUpdateLoggedUser(session, licBase, ref loggedUser))
                            {
                                tx.Insert(loggedUser);
                                return false;
                            }
                            tx.Update(loggedUser, sessionIDWhere, loggeduser.Columns.CHECKIN, loggeduser.Columns.HEARTBEAT);
                        }
                    }
                }
            }

            // Runs only when an existing or adopted row was updated; the insert paths return
            // before this. It opens its own sustained connection after the one above has been
            // disposed.
            UpdateNamedAndWorkstationLastUsedTimes(session, loggedUser);

            return true;
        }

        /// <summary>
        /// Stamps loggedUser.HeartBeat as the last-used value. For named products it goes on the
        /// user's userxlicense row. For workstation or concurrent products it goes on the
        /// workstation's regusersproducts row. Both updates run when the product info sets both
        /// kinds of flags.
        /// </summary>
        public void UpdateNamedAndWorkstationLastUsedTimes(Session session, LoggedUser loggedUser)
        {
            using (ObtainSustainedConnection())
            {
                DataOperation tx = NewDataOperation();

                // ProductId is cast to ProductType to look up the product's licensing kind in this
                // session's data source.
                ProductInformation info = ProductInformationMap.GetProductInformation(session.DataSourceName, (ProductType)loggedUser.ProductId);

                if (info.IsNamed)
                {
                    WhereClause whereClause = new WhereClause();
                    whereClause.Add(userxlicense.Columns.USERNUM, loggedUser.UserId);
                    whereClause.Add(userxlicense.Columns.PRODUCTTYPE, loggedUser.ProductId);
                    userxlicense license = new userxlicense();
                    license.lastused = loggedUser.HeartBeat;
                    // A fresh object carries the value, but only the LASTUSED column is named. Its
                    // other default fields are therefore not written.
                    tx.Update(license, whereClause, userxlicense.Columns.LASTUSED);
                }

                if (info.IsWorkstation || info.IsConcurrent)
                {
                    WhereClause whereClause = new WhereClause();
                    whereClause.Add(regusersproducts.Columns.REGISTERNUM, loggedUser.WorkstationId);
                    whereClause.Add(regusersproducts.Columns.PRODUCTTYPE, loggedUser.ProductId);
                    regusersproducts license = new regusersproducts();
                    license.lastused = loggedUser.HeartBeat;
                    tx.Update(license, whereClause, regusersproducts.Columns.LASTUSED);
                }
            }
        }

        /// <summary>
        /// Returns the # of logged users for a product.
        /// </summary>
        /// <param name="productID">product ID of the product we're dealing with.</param>
        /// <returns>Count of logged users for one product. </returns>
        public long GetLoggedUsersForProduct(ProductType productID)
        {
            // Counts loggeduser rows rather than distinct users, so one user holding several rows
            // for the product counts more than once.
            return _loggeduserForProductQuery.Execute(NewDataOperation(), ((long)productID)).GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;
        }

        public long GetOtherLoggedUsersForProduct(long sessionID, ProductType productID)
        {
            // Same count as above, but rows belonging to the given session are left out.
            return _otherLoggeduserForProductQuery.Execute(NewDataOperation(), (long)productID, sessionID).GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;
        }

        /// <summary>
        /// Returns the specific user's logged user count for a product.
        /// </summary>
        /// <param name="productType">product type of the product we're dealing with.</param>
        /// <returns>Count of logged users for one product. </returns>
        public long GetLoggedUserCount(ProductType productType, long userID)
        {
            // productType comes first and then userID, matching the order of the query's
            // placeholders.
            return _userLicenseUsageQuery.Execute(NewDataOperation(), (long)productType, userID).GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;
        }

        public ProductList GetProducts()
        {
             // Rows come back ordered by product type ascending.
             return _getAllProductsQuery.ExecuteListAs<ProductList>(NewDataOperation());
        }

        public productsold GetProduct(ProductType producttype)
        {
            // Looks up the single productsold row for this product type.
            return _getProductQuery.Execute<productsold>(NewDataOperation(), (long)producttype);
        }

        public long GetCountOfRegisteredWorkstationProducts(Product product)
        {
            // Multi-registerable products count units instead of rows. Example: two registrations
            // with NUMUNITS 3 and 2 give 5, whereas the row count would give 2.
            if(product.IsMultiRegisterable)
            {
                object sumOfUnitsObj = _getSumOfRegisteredWorkstationProductsQuery.Execute(NewDataOperation(), (long)product.ProductType).GetSqlSum(regusersproducts.Columns.NUMUNITS);
                // The sum arrives as an object and goes through decimal. The cast to long then
                // drops any fraction.
                return (long)Convert.ToDecimal(sumOfUnitsObj);
            }
            else
                return _getCountOfRegisteredWorkstationProductsQuery.Execute(NewDataOperation(), (long)product.ProductType).GetSqlCount(regusersproducts.Columns.PRODUCTTYPE).Value;
        }

        public long GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(Workstation ws, ProductType pType)
        {
            // Passes 0 to the terminal-session NotEquals placeholder, so rows whose terminal
            // session id is 0 are not counted.
            return _findCountOfLoggedUsersForWorkstationAndProductQuery.Execute(NewDataOperation(), ws.ID, 0, pType).GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;
        }

        public long GetCountOfRegisteredWorkstationProducts(long workstationID, ProductType productType)
        {
            // Counts registration rows for one workstation and product type, without summing
            // units.
            return _getCountOfRegisteredWorkstationProductsForWorkstationQuery.Execute(NewDataOperation(), workstationID, (long)productType).GetSqlCount(regusersproducts.Columns.PRODUCTTYPE).Value;
        }

        public long GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(long workstationID, Product product)
        {
            // Same choice between unit sum and row count as the overload above, but registrations
            // on the given workstation are excluded.
            if (product.IsMultiRegisterable)
            {
                object sumOfUnitsObj = _getSumOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery.Execute(NewDataOperation(), workstationID, (long)product.ProductType).GetSqlSum(regusersproducts.Columns.NUMUNITS);            
                return (long)Convert.ToDecimal(sumOfUnitsObj);
            }
            else
                return _getCountOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery.Execute(NewDataOperation(), workstationID, (long)product.ProductType).GetSqlCount(regusersproducts.Columns.PRODUCTTYPE).Value;
        }

        public void DeleteWorkstationRegistrationForWorkstationAndProduct(long workstationID, ProductType productType)
        {
            // Removes the regusersproducts rows for this workstation and product type.
            _deleteProductForWorkstationQuery.Execute(NewDataOperation(), workstationID, (long)productType);
        }

        public RegisteredWorkstationProductList GetAllRegisteredWorkstationProductsForWorkstation(Workstation station)
        {
                // Each returned item gets the passed workstation instance as its Workstation, so
                // callers need no second lookup.
                RegisteredWorkstationProductList ret = _getAllRegisteredProductForWorkstationQuery.ExecuteListAs<RegisteredWorkstationProductList>(NewDataOperation(), station.ID);
                foreach (RegisteredWorkstationProduct product in ret)
                    product.Workstation = station;

                return ret;
        }

        public void CleanOutZombies(Product product, long licenseTimeMinutes, long ageToClearMinutes)
        {
                // Both cutoffs are licenseTimeMinutes - ageToClearMinutes. Example: 1000 and 30
                // give 970. A row for the product with check-in 950 and heartbeat 960 is deleted.
                // A row with heartbeat 975 is kept.
                _cleanOutZombiesQuery.Execute(NewDataOperation(), product.ID, licenseTimeMinutes - ageToClearMinutes, licenseTimeMinutes - ageToClearMinutes);
        }

        public void CleanOutZombiesAndTombstones(Product product, long licenseTimeMinutes, long ageToClearMinutes)
        {
                // Deletes two kinds of rows. The first is rows with check-in exactly 0 and a
                // heartbeat at or before licenseTimeMinutes. The second is any row whose heartbeat
                // falls before licenseTimeMinutes - ageToClearMinutes. Example with 1000 and 30: a
                // check-in 0 row at heartbeat 999 goes. A checked-out row at heartbeat 980 stays,
                // and one at 960 goes.
                _cleanOutZombiesAndTombstonesQuery.Execute(NewDataOperation(), product.ID, 0, licenseTimeMinutes, product.ID, licenseTimeMinutes - ageToClearMinutes);
        }

        public void CleanOutAllThatHaveNotHeartBeated(Int64 minutesWithoutHeartBeat)
        {
            // The current license minute comes from the data source's clock, not the local
            // machine's.
            Int64 LicenseTimeMinutes = Convert.ToInt64(Heartbeat.GetLicenseMinutes(DataSource.GetDataSourceTime(DataSourceName)));
            LicenseTimeMinutes = LicenseTimeMinutes - minutesWithoutHeartBeat;
                // Applies to every product. Example: now = 1000 and minutesWithoutHeartBeat = 15
                // delete every row with heartbeat <= 985.
                _cleanOutAllNonHeartbeatingZombiesQuery.Execute(NewDataOperation(), LicenseTimeMinutes);
        }

        public long GetApplicationCopies()
        {
            // Counts application rows whose APPNUM is greater than 0.
            return _getCountOfApplicationCopies.Execute(NewDataOperation(), 0).GetSqlCount(application.Columns.APPNUM).Value;
        }

        public LicenseAffinityList GetLicenseAffinitiesForUserGroup(UserGroup userGroup)
        {
            // Returns the licenseaffinity rows whose group number matches this group's ID.
            return _licenseAffinityQuery.ExecuteListAs<LicenseAffinityList>(NewDataOperation(), userGroup.ID);
        }

        public LoggedUser FindLoggedUser(LoggedUser lu)
        {
            // Matches on user, workstation, terminal session and product type together. The query
            // does not use the session id.
            return _findLoggedUserQuery.ExecuteAs<LoggedUser>(NewDataOperation(), lu.UserId, lu.WorkstationId, lu.TerminalSessionId, lu.ProductId);
        }

        /// <summary>
        /// Finds a LoggedUser with a different sessionId (search other sessions for this user)
        /// Sets the licBase.LicenseShared bool to true if the HeartBeat is older than 5 minutes
        /// </summary>
        public bool FindAndUpdateLoggedUser(Session session, ClientLicenseBase licBase, ref LoggedUser user)
        {
            // LicenseShared is cleared first, so only the stale-heartbeat case below can leave it
            // true. The caller's flag from before the call is lost.
            licBase.LicenseShared = false;
            LoggedUser lu = null;

            // Client Side Licensing
            if (string.IsNullOrEmpty(user.SessionGuid))
            {
                lu = _findLoggedUserQuery.ExecuteAs<LoggedUser>(NewDataOperation(), user.UserId, user.WorkstationId, user.TerminalSessionId, user.ProductId);
            }
            // Server Side Licensing
            else
            {
                lu = _findLoggedUserBySessionGuidQuery.ExecuteAs<LoggedUser>(NewDataOperation(), user.UserId, user.ProductId, user.SessionGuid);
            }

            if (lu != null)
            {
                // The found row is checked out. It takes the caller's CheckIn and HeartBeat, and
                // sharing is flagged when the row's old heartbeat is stale.
                if (lu.CheckIn > 0)//its currently checked out
                {
                    DateTime dt = DataSource.GetDataSourceTime(session.DataSourceName);
                    Int64 LicenseTimeMinutes = Convert.ToInt64(Heartbeat.GetLicenseMinutes(dt));
                    lu.CheckIn = user.CheckIn;
                    if (lu.HeartBeat < (Convert.ToInt64(Heartbeat.GetLicenseMinutes(dt)) - 5))
                    {
                        licBase.LicenseShared = true;
                    }
                    lu.HeartBeat = user.HeartBeat;
                }             
                else
                {
                    // A check-in of 0 is replaced by the row's own heartbeat.
                    lu.CheckIn = lu.HeartBeat;
                }

                // The ref argument now points at the found row, so the caller continues with that
                // row's session id and keys.
                user = lu;

                // OriginalCheckIn takes the check-in just set above: either the caller's value or
                // the row's heartbeat.
                user.OriginalCheckIn = lu.CheckIn;

                // Clearing IsNew and IsDirty marks the adopted object as an existing, unchanged
                // row.
                user.IsNew = false;
                user.IsDirty = false;
                return true;
            }
            return false;
        }

        public bool FindAnyLoggedUserForThickClient(long userID, long workstationID, long sessionID)
        {
            // The session id and the six fixed product-type values fill the query's placeholders
            // in order. Any returned row means true.
            return _findAnyLoggedUserQueryForThickClient.Execute(NewDataOperation(), userID, workstationID, sessionID, 2L, 16L, 102L, 1L, 216L, 648L) != null;
        }

        public long DeleteAssignedNamedProduct(User user, ProductType productType)
        {
            // Returns whatever the delete's Execute reports for this user and product type.
            return _deleteNamedLicenseAssignment.Execute(NewDataOperation(), user.ID, (long)productType);
        }

        public void DeleteAllAssignedNamedProductsFromUser(User user)
        {
            // Removes every userxlicense row for the user, whatever the product type.
            _deleteAllNamedLicenseAssignmentsFromUser.Execute(NewDataOperation(), user.ID);
        }

        /// <summary>
        /// Returns whether the given workstation is consuming a license of the given product type.
        /// </summary>
        /// <returns>true if a logged user for the product exists on the workstation.</returns>
        public bool IsWorkstationConsumingProduct(ProductType productType, Workstation workstation)
        {
            // True when at least one loggeduser row has this product type and workstation.
            return _loggeduserForProductAndWorkstationQuery.Execute(NewDataOperation(), (long)productType, workstation.ID).GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value > 0;
        }

        public long GetInUseButNotAssignedWorkstationLicenseCount(ProductType productID)
        {
            // Counts distinct workstations using the product that have no regusersproducts row for
            // it.
            return _getInUseButNotAssignedForWorkstation.Execute(NewDataOperation(), (long)productID).GetSqlDistinctCount(loggeduser.Columns.REGISTERNUM).Value;
        }

        public long GetInUseLicenseCountForOtherUsers(ProductType productType, long excludedUserID)
        {
            // The excluded user id comes first, matching the query's placeholder order.
            return _getInUseNamedLicenseCountForOtherUsers.Execute(NewDataOperation(), excludedUserID, (long)productType).GetSqlDistinctCount(loggeduser.Columns.USERNUM).Value;
        }

        public long GetInUseNotAssignedNamedLicenses(ProductType productType)
        {
            // Counts distinct users logged into the product who have no userxlicense assignment
            // for it.
            return _getInUseLicenseCountForNamedLicense.Execute(NewDataOperation(), (long)productType).GetSqlDistinctCount(loggeduser.Columns.USERNUM).Value;
        }

        public long GetAssignedNamedCountForProductType(ProductType productType)
        {
            // Counts userxlicense rows for the product type across all users.
            return _currentNamedLicenseAssignmentCountForProductType.Execute(NewDataOperation(), (long)productType).GetSqlCount(userxlicense.Columns.USERNUM).Value;
        }

        public List<ProductType> GetAvailableLicensesForAutoAssignment(User user)
        {
            // Yields the distinct product types on the license lists of every group the user
            // belongs to.
            var data1 = _getAutoAssignableLicensesForUser.ExecuteList(NewDataOperation(), user.ID);

            List<ProductType> assignable = new List<ProductType>();

            // A null result leaves the list empty rather than throwing.
            if (data1 != null)
            {             
                foreach (var d in data1)
                {
                    var d1 = d.GetDataObject<licenseassignment>();
                    assignable.Add((ProductType)d1.producttype);
                }
            }
            return assignable;
        }

        public AssignedNamedProductList getAssignedNamedLicensesForUser(User user)
        {
            return _getAllAssignedNamedLicensesForUser.ExecuteListAs<AssignedNamedProductList>(NewDataOperation(), user.ID);
        }

        public List<ProductType> getAssignedNamedProductTypesForUser(User user)
        {
            // Converts each assignment's stored product type to ProductType, in the order the
            // query returns them.
            DataObjectList<userxlicense> productTypes = _getAssignedNamedProductTypes.ExecuteList<userxlicense>(NewDataOperation(), user.ID);
            List<ProductType> ret = new List<ProductType>();
            foreach (userxlicense producttype in productTypes)
                ret.Add((ProductType)producttype.producttype);
            return ret;
        }

        public AssignedNamedProduct getAssignedNamedLicense(long userID, ProductType productType)
        {
            // productType is passed as the enum itself, not cast to long as most other calls do.
            return _getNamedProductAssignmnetsForUserAndProductType.ExecuteAs<AssignedNamedProduct>(NewDataOperation(), userID, productType);
        }

        public bool FindAnyLoggedUserForCore(long userId, long workstationId, long productType)
        {
            // A product type of 0 means "any of the fixed set" below. Any other value is matched
            // exactly.
            if (productType != 0)
            {

                return _findAnyLoggedUserQueryForProductTypeForCore.Execute(NewDataOperation(), userId, workstationId, productType) != null;
            }
            else
            {
                return _findAnyLoggedUserQueryForCore.Execute(NewDataOperation(), userId, workstationId, 2L, 16L, 102L, 1L, 216L, 648L) != null;
            }
        }

        /// <summary>
        /// Log the number of unique users and number of logged users for each product.
        /// </summary>
        public void LogUsage()
        {
            // Read once and stamped on every usage row written below.
            Int64 workstationNum = DataSource.GetWorkstation(DataSourceName).ID;

            using (ObtainSustainedConnection())
            {
                DataOperation tx = NewDataOperation();

                // Passing 0 excludes rows with product type 0. Each result carries a product type
                // and its count.
                IEnumerable<AggregateDataObject> usageCount = _licenseUsageQuery.ExecuteList(tx, 0);

                if (usageCount != null)
                {
                    foreach (AggregateDataObject count in usageCount)
                    {
                        // Each aggregate row yields its product type and the count of loggeduser
                        // rows for it.
                        long ProductID = count.GetDataObject<loggeduser>().producttype;
                        long CountOfLoggedUsers = count.GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;

                        //we don't track the Query productType in the license usage
                        if (ProductID != ProductTypeQueryMetering)
                        {
                            // Stats.
                            LicenseUsage usage = new LicenseUsage();
                            // The timestamp is re-read from the data source for each row, so rows
                            // in one run can differ slightly.
                            usage.Logdate = DataSource.GetDataSourceTime(DataSourceName);
                            usage.Producttype = ProductID;
                            usage.Usagecount = CountOfLoggedUsers;
                            usage.Workstationnum = workstationNum;
                            tx.Insert(usage);
                        }
                    }
                }

                //handle our metering
                QueryMeter meter = QueryMeter.GetMeter(DataSourceName);

                // The metering row is written only while the meter reports metering. Its count is
                // the meter's consumed queries rather than a loggeduser count.
                if (meter.IsMetering)
                {
                    LicenseUsage meterUsage = new LicenseUsage();
                    meterUsage.Logdate = DataSource.GetDataSourceTime(DataSourceName);
                    meterUsage.Producttype = ProductTypeQueryMetering;
                    meterUsage.Usagecount = meter.ConsumedQueries;
                    meterUsage.Workstationnum = workstationNum;
                    tx.Insert(meterUsage);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns every loggeduser row for the session, across all products.
        /// </summary>
        public LoggedUserList GetAcquiredLicensesForSession(long sessionID)
        {
            return _getAcquiredLicensesBySessionIDQuery.ExecuteListAs<LoggedUserList>(NewDataOperation(), sessionID);
        }

        /// <summary>
        /// Thin wrapper over the base insert for loggeduser objects; the overloads below pass the
        /// base results straight through.
        /// </summary>
        public void Insert(LoggedUser loggedUser)
        {
            base.Insert(loggedUser);
        }

        public bool Insert(AssignedNamedProduct userxLicense)
        {
            return base.Insert(userxLicense);
        }

        public long Update(AssignedNamedProduct userxLicense)
        {
            return base.Update(userxLicense);
        }

        public bool Insert(RegisteredWorkstationProduct regusersProducts)
        {
            return base.Insert(regusersProducts);
        }

        public long Update(RegisteredWorkstationProduct regusersProducts)
        {
            return base.Update(regusersProducts);
        }

        public long Update(productsold wksProduct)
        {
            return base.Update(wksProduct);
        }

        public bool Delete(RegisteredWorkstationProduct regusersProducts)
        {
            return base.Delete(regusersProducts);
        }

        /// <summary>
        /// Explicit interface version that callers holding ILicenseDataAccess reach; it returns the
        /// same base result as the internal method above.
        /// </summary>
        System.IDisposable ILicenseDataAccess.ObtainSustainedConnection()
        {
            return base.ObtainSustainedConnection();
        }

        #region statics

        /// <summary>
        /// Placeholders in order: user group number, then product type. Counts loggeduser rows of
        /// users in that group.
        /// </summary>
        private static IQuery _usergroupLicenseUsageQuery = 
            Select.
                Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
                From<loggeduser>().
                InnerJoin<userxusergroup>().On.
                    Column(userxusergroup.Columns.USERNUM).Equals.Column(loggeduser.Columns.USERNUM).
                Where.
                    Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: product type.
        /// </summary>
        private static IQuery _loggeduserForProductQuery = 
            Select.
                Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: product type, then the session id to leave out.
        /// </summary>
        private static IQuery _otherLoggeduserForProductQuery = 
          Select.
            Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
            From<loggeduser>().
            Where.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                And.
                Column(loggeduser.Columns.SESSIONID).NotEquals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: product type, then user number.
        /// </summary>
        private static IQuery _userLicenseUsageQuery =
          Select.
            Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
            From<loggeduser>().
            Where.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                And.
                Column(loggeduser.Columns.USERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: user group number.
        /// </summary>
        private static IQuery _licenseAffinityQuery =
            Select.
                From<licenseaffinity>().
                Where.
                    Column(licenseaffinity.Columns.USERGROUPNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: user number, workstation, terminal session id, product type.
        /// </summary>
        private static IQuery _findLoggedUserQuery =
            Select.
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.USERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.TERMINALSESSIONID).Equals.Value.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: user number, product type, session GUID.
        /// </summary>
        private static IQuery _findLoggedUserBySessionGuidQuery =
            Select.
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.USERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    And.
                    Column(loggeduser.Columns.SESSIONGUID).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: workstation, excluded terminal session id, product type.
        /// </summary>
        private static IQuery _findCountOfLoggedUsersForWorkstationAndProductQuery =
            Select.
            Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
            From<loggeduser>().
            Where.
                Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
                And.
                Column(loggeduser.Columns.TERMINALSESSIONID).NotEquals.Value.
                And.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: session id, product type.
        /// </summary>
        private static IModifierQuery<loggeduser> _deleteLoggedUserQuery =
            Meldanix.Data.Delete<loggeduser>.
            Where.
                Column(loggeduser.Columns.SESSIONID).Equals.Value.
                And.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: product type, check-in cutoff, heartbeat cutoff. All three conditions must
        /// hold.
        /// </summary>
        private static IModifierQuery<loggeduser> _cleanOutZombiesQuery =
            Meldanix.Data.Delete<loggeduser>.
                Where.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                And.
                Column(loggeduser.Columns.CHECKIN).LessThan.Value.
                And.
                Column(loggeduser.Columns.HEARTBEAT).LessThan.Value.
            EndQuery;

        /// <summary>
        /// Five placeholders in order. The first scope takes product type, check-in value and
        /// heartbeat upper bound. The second scope takes product type and heartbeat cutoff. A row
        /// matching either scope is deleted.
        /// </summary>
        private static IModifierQuery<loggeduser> _cleanOutZombiesAndTombstonesQuery =
            Meldanix.Data.Delete<loggeduser>.
                Where.
                    BeginScope.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    And.
                    Column(loggeduser.Columns.CHECKIN).Equals.Value.
                    And.
                    Column(loggeduser.Columns.HEARTBEAT).LessThanEquals.Value.
                    EndScope.
                Or.
                    BeginScope.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    And.
                    Column(loggeduser.Columns.HEARTBEAT).LessThan.Value.
                    EndScope.
                EndQuery;

        #region Prepared Queries


        /// <summary>
        /// Single placeholder: heartbeat cutoff, compared with &lt;=, and no product filter.
        /// </summary>
        private static IModifierQuery<loggeduser> _cleanOutAllNonHeartbeatingZombiesQuery =
             Meldanix.Data.Delete<loggeduser>.
                Where.
                Column(loggeduser.Columns.HEARTBEAT).LessThanEquals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: the product type to exclude. Selects product type with its count.
        /// </summary>
        private static IQuery _licenseUsageQuery =
            Select.
                Columns(loggeduser.Columns.PRODUCTTYPE, loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.PRODUCTTYPE).NotEquals.Value.
            EndQuery;
        /// <summary>
        /// Returns only CHECKIN. Placeholders: session id, product type.
        /// </summary>
        private static IQuery _getCheckinValueForLoggedUserQuery =
            Select.
                Columns(loggeduser.Columns.CHECKIN).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.SESSIONID).Equals.Value.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Nine placeholders: user, workstation, session id, then six product types combined with
        /// OR.
        /// </summary>
        private static IQuery _findAnyLoggedUserQueryForThickClient =
                Select.
                Columns(loggeduser.Columns.SESSIONID).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.USERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.SESSIONID).Equals.Value.
                    And.
                BeginScope.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                EndScope.
            EndQuery;

        /// <summary>
        /// Eight placeholders: user, workstation, then six product types combined with OR. The
        /// query does not filter on session.
        /// </summary>
        private static IQuery _findAnyLoggedUserQueryForCore =
                Select.
                Columns(loggeduser.Columns.SESSIONID).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.USERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
                    And.
                BeginScope.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    Or.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                EndScope.
            EndQuery;

        /// <summary>
        /// Placeholders: user, workstation, product type.
        /// </summary>
        private static IQuery _findAnyLoggedUserQueryForProductTypeForCore =
                Select.
                Columns(loggeduser.Columns.SESSIONID).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.USERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        private static IQuery _getAllProductsQuery =
            Select.
            From<productsold>().
            OrderAscendingBy.
                Column(productsold.Columns.PRODUCTTYPE).
            EndQuery;

        /// <summary>
        /// Single placeholder: product type.
        /// </summary>
        private static IQuery _getProductQuery =
            Select.
            From<productsold>().
            Where.
                Column(productsold.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: product type. Counts registration rows.
        /// </summary>
        private static IQuery _getCountOfRegisteredWorkstationProductsQuery =
            Select.
            Columns(regusersproducts.Columns.PRODUCTTYPE.SQLCountOf()).
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: product type. Sums NUMUNITS.
        /// </summary>
        private static IQuery _getSumOfRegisteredWorkstationProductsQuery =
           Select.
            Columns(regusersproducts.Columns.NUMUNITS.SQLSumOf()).
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: workstation number.
        /// </summary>
        private static IQuery _getAllRegisteredProductForWorkstationQuery =
            Select.
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.REGISTERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: workstation, product type.
        /// </summary>
        private static IModifierQuery<regusersproducts> _deleteProductForWorkstationQuery =
            Meldanix.Data.Delete<regusersproducts>.
            Where.
                Column(regusersproducts.Columns.REGISTERNUM).Equals.Value.
                And.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: workstation, product type.
        /// </summary>
        private static IQuery _getCountOfRegisteredWorkstationProductsForWorkstationQuery =
            Select.
            Columns(regusersproducts.Columns.PRODUCTTYPE.SQLCountOf()).
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.REGISTERNUM).Equals.Value.
                And.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: workstation to exclude, product type. Counts rows.
        /// </summary>
        private static IQuery _getCountOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery =
            Select.
            Columns(regusersproducts.Columns.PRODUCTTYPE.SQLCountOf()).
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.REGISTERNUM).NotEquals.Value.
                And.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: workstation to exclude, product type. Sums NUMUNITS.
        /// </summary>
        private static IQuery _getSumOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery =
            Select.
            Columns(regusersproducts.Columns.NUMUNITS.SQLSumOf()).
            From<regusersproducts>().
            Where.
                Column(regusersproducts.Columns.REGISTERNUM).NotEquals.Value.
                And.
                Column(regusersproducts.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: the APPNUM lower bound, which is exclusive.
        /// </summary>
        private static IQuery _getCountOfApplicationCopies =
            Select.
            Columns(application.Columns.APPNUM.SQLCountOf()).
            From<application>().
            Where.
                Column(application.Columns.APPNUM).GreaterThan.Value.
            EndQuery;

        #endregion Prepared Queries

        /// <summary>
        /// The user condition sits in the ON clause of the left join, so groups the user belongs to
        /// find a match and are removed by the IS NULL filter. Placeholders: user number, product
        /// type. The minreserve bound is a constant.
        /// </summary>
        private static IQuery _getReservedUserGroups =
            Select.
                Columns(usergxproductsold.Columns.USERGROUPNUM, usergxproductsold.Columns.MINRESERVE).
                From<usergxproductsold>().
                LeftOuterJoin<userxusergroup>().On.
                    Column(usergxproductsold.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).
                    And.
                    Column(userxusergroup.Columns.USERNUM).Equals.Value.
                Where.
                    Column(userxusergroup.Columns.USERGROUPNUM).Is.Null.
                    And.
                    Column(usergxproductsold.Columns.MINRESERVE).GreaterThan.ConstantValue(0).
                    And.
                    Column(usergxproductsold.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: the excluded group list, then product type. The inner join drops users
        /// without any group membership.
        /// </summary>
        private static IQuery _getCurrentLicenseCount =
                Select.
                Columns(loggeduser.Columns.USERNUM.SQLDistinctCountOf()).
                From<loggeduser>().
            InnerJoin<userxusergroup>().On.
                Column(loggeduser.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM).
                Where.
                    Column(userxusergroup.Columns.USERGROUPNUM).NotIn.Values.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: the group list, then product type. The extra join to usergxproductsold can
        /// repeat a user's row once per matching reserve row.
        /// </summary>
        private static IQuery _getCurrentLicenseCountForUserGroups =
            Select.
                Columns(loggeduser.Columns.USERNUM.SQLCountOf()).
                From<loggeduser>().
                InnerJoin<userxusergroup>().On.
                    Column(loggeduser.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM).
                InnerJoin<usergxproductsold>().On.
                    Column(usergxproductsold.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).
                Where.
                    Column(userxusergroup.Columns.USERGROUPNUM).In.Values.
                    And.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: product type. Counts every loggeduser row for it.
        /// </summary>
        private static IQuery _currentLicenseCount =
                Select.
                Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: the user number to exclude, then product type.
        /// </summary>
        private static IQuery _getInUseNamedLicenseCountForOtherUsers =
                Select.
                    Columns(loggeduser.Columns.USERNUM.SQLDistinctCountOf()).
                    From<loggeduser>().
                    Where.
                        Column(loggeduser.Columns.USERNUM).NotEquals.Value.
                        And.
                        Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                EndQuery;

        /// <summary>
        /// Placeholders: user number, product type.
        /// </summary>
        private static IModifierQuery<userxlicense> _deleteNamedLicenseAssignment =
            Meldanix.Data.Delete<userxlicense>.
            Where.
                Column(userxlicense.Columns.USERNUM).Equals.Value.
                And.
                Column(userxlicense.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: user number.
        /// </summary>
        private static IModifierQuery<userxlicense> _deleteAllNamedLicenseAssignmentsFromUser =
            Meldanix.Data.Delete<userxlicense>.
            Where.
                Column(userxlicense.Columns.USERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: product type, workstation.
        /// </summary>
        private static IQuery _loggeduserForProductAndWorkstationQuery =
                Select.
                Columns(loggeduser.Columns.PRODUCTTYPE.SQLCountOf()).
                From<loggeduser>().
                Where.
                    Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                    And.
                    Column(loggeduser.Columns.REGISTERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: product type.
        /// </summary>
        private static IQuery _currentNamedLicenseAssignmentCountForProductType =
            Select.
            Columns(userxlicense.Columns.USERNUM.SQLCountOf()).
            From<userxlicense>().
            Where.
                Column(userxlicense.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Single placeholder: user number. Returns only the product type column.
        /// </summary>
        private static IQuery _getAssignedNamedProductTypes =
           Select.
           Columns(userxlicense.Columns.PRODUCTTYPE).
           From<userxlicense>().
           Where.
               Column(userxlicense.Columns.USERNUM).Equals.Value.
           EndQuery;

        /// <summary>
        /// Single placeholder: user number. Distinct removes product types reached through several
        /// groups or lists.
        /// </summary>
        private static IQuery _getAutoAssignableLicensesForUser =
            Select.
            Distinct.
            Columns(licenseassignment.Columns.PRODUCTTYPE).
            From<licenseassignment>().
            InnerJoin<usergxlicenselist>().On.
                Column(licenseassignment.Columns.LICENSELISTNUM).Equals.Column(usergxlicenselist.Columns.LICENSELISTNUM).
            InnerJoin<userxusergroup>().On.
                Column(usergxlicenselist.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).
            Where.
                Column(userxusergroup.Columns.USERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// The join matches on both user and product, so the IS NULL filter keeps only users with
        /// no assignment for that product. Single placeholder: product type.
        /// </summary>
        private static readonly IQuery _getInUseLicenseCountForNamedLicense =
            Select.
            Columns(loggeduser.Columns.USERNUM.SQLDistinctCountOf()).
            From<loggeduser>().
            LeftOuterJoin<userxlicense>().On.
                Column(loggeduser.Columns.USERNUM).Equals.Column(userxlicense.Columns.USERNUM).
                And.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Column(userxlicense.Columns.PRODUCTTYPE).
            Where.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                And.
                Column(userxlicense.Columns.USERNUM).Is.Null.
            EndQuery;

        /// <summary>
        /// The join matches on both workstation and product, so the IS NULL filter keeps
        /// workstations not registered for that product. Single placeholder: product type.
        /// </summary>
        private static readonly IQuery _getInUseButNotAssignedForWorkstation =
            Select.
            Columns(loggeduser.Columns.REGISTERNUM.SQLDistinctCountOf()).
            From<loggeduser>().
            LeftOuterJoin<regusersproducts>().On.
                Column(loggeduser.Columns.REGISTERNUM).Equals.Column(regusersproducts.Columns.REGISTERNUM).
                And.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Column(regusersproducts.Columns.PRODUCTTYPE).
            Where.
                Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.
                And.
                Column(regusersproducts.Columns.REGISTERNUM).Is.Null.
            EndQuery;

        /// <summary>
        /// Single placeholder: user number.
        /// </summary>
        private static readonly IQuery _getAllAssignedNamedLicensesForUser =
            Select.
            From<userxlicense>().
            Where.
                Column(userxlicense.Columns.USERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Placeholders: user number, product type.
        /// </summary>
        private static readonly IQuery _getNamedProductAssignmnetsForUserAndProductType =
            Select.
            From<userxlicense>().
            Where.
                Column(userxlicense.Columns.USERNUM).Equals.Value.
                And.
                Column(userxlicense.Columns.PRODUCTTYPE).Equals.Value.
            EndQuery;
        /// <summary>
        /// Single placeholder: session id.
        /// </summary>
        private static readonly IQuery _getAcquiredLicensesBySessionIDQuery =
            Select.
            From<loggeduser>().
            Where.
                Column(loggeduser.Columns.SESSIONID).Equals.Value.
            EndQuery;

        #endregion
    }
}
