/*
 * Wraps a DatabaseContext with a fixed set of prebuilt queries that read and change license state:
 * live session rows in loggeduser, named assignments in userxlicense, workstation registrations in
 * regusersproducts, and product and group reservation data. Most public methods bind their
 * arguments to one static query, in the order of that query's Value placeholders, and return a
 * count, a sum, a first row, a projected sequence, or nothing. The rest pass a whole entity row to
 * the context's Insert, Update or Delete. The queries are built once when the type initializes and
 * are shared by every instance, while each instance holds only its DatabaseContext.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Outside code obtains instances through the static Create overloads, since the constructor is
	/// internal.
	/// </summary>
	public class LicenseContext : ILicenseContext
	{
		private const long getAppNum = 0;

		private const long getCheckinValue = 0;

		/// <summary>
		/// The only instance state: every query and entity write in this class runs through this
		/// context, so all calls on one LicenseContext share its data source.
		/// </summary>
		private DatabaseContext _context;

		/// <summary>
		/// Counts joined rows, not distinct users: a session row appears once for each listed group
		/// its user belongs to, and once more for each usergxproductsold row of that group. So a
		/// user in two listed groups adds two. Bind order is the InClauseList of group IDs, then
		/// the product type.
		/// </summary>
		private static IQuery _getCurrentLicenseCountForUserGroups = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.USERNUM)).From<loggeduser>().InnerJoin<userxusergroup>().On.Column(loggeduser.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
			.InnerJoin<usergxproductsold>()
			.On.Column(usergxproductsold.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
			.Where.Column(userxusergroup.Columns.USERGROUPNUM).In.Values
			.And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Lists groups that reserve licenses for a product and that the given user is not in. The
		/// user condition sits in the join's ON clause, so the left join finds no match only when
		/// that user is absent from the group, and Is.Null keeps those groups. Bind order is user
		/// ID, then product type. MINRESERVE &gt; 0 is a literal, not a placeholder.
		/// </summary>
		private static IQuery _getReservedUserGroups = Select.Columns(usergxproductsold.Columns.USERGROUPNUM, usergxproductsold.Columns.MINRESERVE).From<usergxproductsold>().LeftOuterJoin<userxusergroup>()
			.On.Column(usergxproductsold.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).And.Column(userxusergroup.Columns.USERNUM).Equals.Value
			.Where.Column(userxusergroup.Columns.USERGROUPNUM).Is.Null
			.And.Column(usergxproductsold.Columns.MINRESERVE).GreaterThan.ConstantValue(0)
			.And.Column(usergxproductsold.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Distinct count of users who have a session for the product and at least one membership
		/// outside the listed groups. A user in both a listed and an unlisted group still counts,
		/// once, through the unlisted row.
		/// </summary>
		private static IQuery _getCurrentLicenseCount = Select.Columns(FunctionExtensions.SQLDistinctCountOf(loggeduser.Columns.USERNUM)).From<loggeduser>().InnerJoin<userxusergroup>().On.Column(loggeduser.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
			.Where.Column(userxusergroup.Columns.USERGROUPNUM).NotIn.Values
			.And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Plain count of session rows for one product type, with no joins.
		/// </summary>
		private static IQuery _currentLicenseCount = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Session rows for one product whose user belongs to one group. The group binds first and
		/// the product type second.
		/// </summary>
		private static IQuery _usergroupLicenseUsageQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(loggeduser.Columns.USERNUM)
			.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
			.And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes the row for one session ID and product. Rows the same session holds for other
		/// products stay.
		/// </summary>
		private static IModifierQuery _deleteLoggedUserQuery = Delete<loggeduser>.Where.Column(loggeduser.Columns.SESSIONID).Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.EndQuery;

		private static IQuery _loggeduserForProductQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// The product type binds first and the session to leave out binds second. That is why
		/// GetOtherLoggedUsersForProduct passes its arguments in the reverse of its parameter
		/// order.
		/// </summary>
		private static IQuery _otherLoggeduserForProductQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(loggeduser.Columns.SESSIONID)
			.NotEquals.Value.EndQuery;

		/// <summary>
		/// Number of session rows one user holds for a product. The product type binds before the
		/// user.
		/// </summary>
		private static IQuery _userLicenseUsageQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(loggeduser.Columns.USERNUM)
			.Equals.Value.EndQuery;

		private static IQuery _getAllProductsQuery = Select.From<productsold>().OrderAscendingBy.Column(productsold.Columns.PRODUCTTYPE).EndQuery;

		/// <summary>
		/// Stamps LASTUSED on one user's named assignment row for a product.
		/// </summary>
		private static IModifierQuery _updateNamedAndWorkstationLastUsedTimesIsNamed = Update<userxlicense>.Set.Column(userxlicense.Columns.LASTUSED).Equals.Value.Where.Column(userxlicense.Columns.USERNUM)
			.Equals.Value.And.Column(userxlicense.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Same stamp as above, but on a workstation's registration row, keyed by REGISTERNUM.
		/// </summary>
		private static IModifierQuery _updateNamedAndWorkstationLastUsedTimes = Update<regusersproducts>.Set.Column(regusersproducts.Columns.LASTUSED).Equals.Value.Where.Column(regusersproducts.Columns.REGISTERNUM)
			.Equals.Value.And.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// A row matches only when all four values agree: user, workstation, terminal session and
		/// product.
		/// </summary>
		private static IQuery _findLoggedUserQuery = Select.From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM).Equals.Value.And.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.TERMINALSESSIONID)
			.Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _findLoggedUserBySessionGuidQuery = Select.From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM).Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(loggeduser.Columns.SESSIONGUID)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Selects only CHECKIN, so the loggeduser built from a result row has no other column read
		/// from it.
		/// </summary>
		private static IQuery _getCheckinValueForLoggedUserQuery = Select.Columns(loggeduser.Columns.CHECKIN).From<loggeduser>().Where.Column(loggeduser.Columns.SESSIONID).Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Writes CHECKIN and HEARTBEAT together for one session and product. Bind order is
		/// check-in, heartbeat, session, product.
		/// </summary>
		private static IModifierQuery _updateLoggedUser = Update<loggeduser>.Set.Column(loggeduser.Columns.CHECKIN).Equals.Value.Column(loggeduser.Columns.HEARTBEAT).Equals.Value.Where.Column(loggeduser.Columns.SESSIONID)
			.Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _getProductQuery = Select.From<productsold>().Where.Column(productsold.Columns.PRODUCTTYPE).Equals.Value.EndQuery;

		/// <summary>
		/// Adds up NUMUNITS, so a registration row holding several units counts for all of them.
		/// The next query counts rows instead.
		/// </summary>
		private static IQuery _getSumOfRegisteredWorkstationProductsQuery = Select.Columns(FunctionExtensions.SQLSumOf(regusersproducts.Columns.NUMUNITS)).From<regusersproducts>().Where.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _getCountOfRegisteredWorkstationProductsQuery = Select.Columns(FunctionExtensions.SQLCountOf(regusersproducts.Columns.PRODUCTTYPE)).From<regusersproducts>().Where.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Counts sessions on a workstation for a product whose TERMINALSESSIONID differs from the
		/// second placeholder. The method below fills that placeholder with 0.
		/// </summary>
		private static IQuery _findCountOfLoggedUsersForWorkstationAndProductQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.TERMINALSESSIONID)
			.NotEquals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _getCountOfRegisteredWorkstationProductsForWorkstationQuery = Select.Columns(FunctionExtensions.SQLCountOf(regusersproducts.Columns.PRODUCTTYPE)).From<regusersproducts>().Where.Column(regusersproducts.Columns.REGISTERNUM)
			.Equals.Value.And.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// The same sum of units as above, but excluding one workstation, so a caller can see what
		/// all the others hold together.
		/// </summary>
		private static IQuery _getSumOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery = Select.Columns(FunctionExtensions.SQLSumOf(regusersproducts.Columns.NUMUNITS)).From<regusersproducts>().Where.Column(regusersproducts.Columns.REGISTERNUM)
			.NotEquals.Value.And.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _getCountOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery = Select.Columns(FunctionExtensions.SQLCountOf(regusersproducts.Columns.PRODUCTTYPE)).From<regusersproducts>().Where.Column(regusersproducts.Columns.REGISTERNUM)
			.NotEquals.Value.And.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IModifierQuery<regusersproducts> _deleteProductForWorkstationQuery = Delete<regusersproducts>.Where.Column(regusersproducts.Columns.REGISTERNUM).Equals.Value.And.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IQuery _getAllRegisteredProductForWorkstationQuery = Select.From<regusersproducts>().Where.Column(regusersproducts.Columns.REGISTERNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Deletes a product's sessions only when both CHECKIN and HEARTBEAT are below their
		/// cutoffs. A row with a recent value in either column survives.
		/// </summary>
		private static IModifierQuery<loggeduser> _cleanOutZombiesQuery = Delete<loggeduser>.Where.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.And.Column(loggeduser.Columns.CHECKIN)
			.LessThan.Value.And.Column(loggeduser.Columns.HEARTBEAT)
			.LessThan.Value.EndQuery;

		/// <summary>
		/// Two OR-ed scopes, each with its own product placeholder. The first takes rows with
		/// CHECKIN equal to 0 and HEARTBEAT at or below the first cutoff. The second takes rows
		/// whose HEARTBEAT alone is below the second cutoff. Bind order is product, cutoff,
		/// product, cutoff.
		/// </summary>
		private static IModifierQuery<loggeduser> _cleanOutZombiesAndTombstonesQuery = Delete<loggeduser>.Where.BeginScope.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value.And.Column(loggeduser.Columns.CHECKIN)
			.Equals.ConstantValue(0L)
			.And.Column(loggeduser.Columns.HEARTBEAT)
			.LessThanEquals.Value.EndScope.Or.BeginScope.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(loggeduser.Columns.HEARTBEAT)
			.LessThan.Value.EndScope.EndQuery;

		/// <summary>
		/// Has no product filter: it removes session rows for all products whose HEARTBEAT is at or
		/// below the value.
		/// </summary>
		private static IModifierQuery<loggeduser> _cleanOutAllNonHeartbeatingZombiesQuery = Delete<loggeduser>.Where.Column(loggeduser.Columns.HEARTBEAT).LessThanEquals.Value.EndQuery;

		/// <summary>
		/// Counts application rows with APPNUM above 0. The 0L is embedded as a literal.
		/// </summary>
		private static IQuery _getCountOfApplicationCopies = Select.Columns(FunctionExtensions.SQLCountOf(application.Columns.APPNUM)).From<application>().Where.Column(application.Columns.APPNUM)
			.GreaterThan.ConstantValue(0L)
			.EndQuery;

		private static IQuery _licenseAffinityQuery = Select.From<licenseaffinity>().Where.Column(licenseaffinity.Columns.USERGROUPNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Has nine placeholders: user, workstation and session, then six product types inside one
		/// OR scope. A row holding any one of the six types matches.
		/// </summary>
		private static IQuery _findAnyLoggedUserQueryForThickClient = Select.Columns(loggeduser.Columns.SESSIONID).From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.SESSIONID)
			.Equals.Value.And
			.BeginScope.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndScope.EndQuery;

		private static IModifierQuery<userxlicense> _deleteNamedLicenseAssignment = Delete<userxlicense>.Where.Column(userxlicense.Columns.USERNUM).Equals.Value.And.Column(userxlicense.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		private static IModifierQuery<userxlicense> _deleteAllNamedLicenseAssignmentsFromUser = Delete<userxlicense>.Where.Column(userxlicense.Columns.USERNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Session rows for a product on one workstation. IsWorkstationConsumingProduct turns this
		/// count into a bool.
		/// </summary>
		private static IQuery _loggeduserForProductAndWorkstationQuery = Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Counts distinct workstations that have a session for the product but no regusersproducts
		/// row for that same workstation and product. The left join plus Is.Null selects exactly
		/// those workstations.
		/// </summary>
		private static IQuery _getInUseButNotAssignedForWorkstation = Select.Columns(FunctionExtensions.SQLDistinctCountOf(loggeduser.Columns.REGISTERNUM)).From<loggeduser>().LeftOuterJoin<regusersproducts>()
			.On.Column(loggeduser.Columns.REGISTERNUM).Equals.Column(regusersproducts.Columns.REGISTERNUM).And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Column(regusersproducts.Columns.PRODUCTTYPE)
			.Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(regusersproducts.Columns.REGISTERNUM)
			.Is.Null.EndQuery;

		/// <summary>
		/// Distinct users, other than the excluded one, who hold a session for the product. The
		/// excluded user binds first.
		/// </summary>
		private static IQuery _getInUseNamedLicenseCountForOtherUsers = Select.Columns(FunctionExtensions.SQLDistinctCountOf(loggeduser.Columns.USERNUM)).From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM)
			.NotEquals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Distinct users holding a session for the product with no userxlicense row for the same
		/// user and product. The left join on both columns plus Is.Null finds them.
		/// </summary>
		private static IQuery _getInUseLicenseCountForNamedLicense = Select.Columns(FunctionExtensions.SQLDistinctCountOf(loggeduser.Columns.USERNUM)).From<loggeduser>().LeftOuterJoin<userxlicense>()
			.On.Column(loggeduser.Columns.USERNUM).Equals.Column(userxlicense.Columns.USERNUM).And.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Column(userxlicense.Columns.PRODUCTTYPE)
			.Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.And.Column(userxlicense.Columns.USERNUM)
			.Is.Null.EndQuery;

		private static IQuery _currentNamedLicenseAssignmentCountForProductType = Select.Columns(FunctionExtensions.SQLCountOf(userxlicense.Columns.USERNUM)).From<userxlicense>().Where.Column(userxlicense.Columns.PRODUCTTYPE).Equals.Value.EndQuery;

		/// <summary>
		/// Walks from the user to their groups, to those groups' license lists, to the lists'
		/// license assignments. Distinct returns each product type once even when several paths
		/// reach it.
		/// </summary>
		private static IQuery _getAutoAssignableLicensesForUser = Select.Distinct.Columns(licenseassignment.Columns.PRODUCTTYPE).From<licenseassignment>().InnerJoin<usergxlicenselist>()
			.On.Column(licenseassignment.Columns.LICENSELISTNUM).Equals.Column(usergxlicenselist.Columns.LICENSELISTNUM)
			.InnerJoin<userxusergroup>()
			.On.Column(usergxlicenselist.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
			.Where.Column(userxusergroup.Columns.USERNUM)
			.Equals.Value.EndQuery;

		private static IQuery _getAllAssignedNamedLicensesForUserQuery = Select.From<userxlicense>().Where.Column(userxlicense.Columns.USERNUM).Equals.Value.EndQuery;

		private static IQuery _getAssignedNamedProductTypesQuery = Select.Columns(userxlicense.Columns.PRODUCTTYPE).From<userxlicense>().Where.Column(userxlicense.Columns.USERNUM).Equals.Value.EndQuery;

		private static IQuery _getNamedProductAssignmentsForUserAndProductTypeQuery = Select.From<userxlicense>().Where.Column(userxlicense.Columns.USERNUM)
			.Equals.Value.And.Column(userxlicense.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Finds a user's session on a workstation for one product type, selecting only SESSIONID.
		/// </summary>
		private static IQuery _findAnyLoggedUserQueryForProductTypeForCoreQuery = Select.Columns(loggeduser.Columns.SESSIONID).From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM).Equals.Value.And.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndQuery;

		/// <summary>
		/// Like the thick-client query but without a session filter. It has eight placeholders:
		/// user and workstation, then six product types OR-ed together.
		/// </summary>
		private static IQuery _findAnyLoggedUserQueryForCoreQuery = Select.Columns(loggeduser.Columns.SESSIONID).From<loggeduser>().Where.Column(loggeduser.Columns.USERNUM)
			.Equals.Value.And.Column(loggeduser.Columns.REGISTERNUM)
			.Equals.Value.And
			.BeginScope.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.Or.Column(loggeduser.Columns.PRODUCTTYPE)
			.Equals.Value.EndScope.EndQuery;

		/// <summary>
		/// Selects a product type next to a count for product types other than 0, with 0 as a
		/// literal.
		/// </summary>
		private static IQuery _licenseUsageQuery = Select.Columns(loggeduser.Columns.PRODUCTTYPE, FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE)).From<loggeduser>().Where.Column(loggeduser.Columns.PRODUCTTYPE)
			.NotEquals.ConstantValue(0)
			.EndQuery;

		/// <summary>
		/// Every session row carrying one session ID, across all products that session holds.
		/// </summary>
		private static IQuery _getAcquiredLicensesBySessionIDQuery = Select.From<loggeduser>().Where.Column(loggeduser.Columns.SESSIONID).Equals.Value.EndQuery;

		internal LicenseContext(DatabaseContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Builds a new DatabaseContext from the data source name on each call, so separate calls
		/// never share a context.
		/// </summary>
		public static ILicenseContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static ILicenseContext Create(DatabaseContext context)
		{
			return new LicenseContext(context);
		}

		/// <summary>
		/// Passes the context's IDisposable straight through. Wrap a run of calls on this instance
		/// in it and dispose it when the run ends.
		/// </summary>
		public IDisposable ObtainSustainedConnection()
		{
			return _context.ObtainSustainedConnection();
		}

		/// <summary>
		/// Example: groups [5, 7] and product 3 bind as IN (5, 7) and PRODUCTTYPE = 3.
		/// </summary>
		public long GetCurrentLicenseCountForUserGroups(InClauseList userGroupIDs, long productTypeID)
		{
			return _context.ExecuteCount(_getCurrentLicenseCountForUserGroups, userGroupIDs, productTypeID);
		}

		public IEnumerable<usergxproductsold> GetReservedUserGroups(long ID, long productTypeID)
		{
			// The Select projection is deferred, so GetDataObject runs only as the caller
			// enumerates the result.
			return _context.Execute(_getReservedUserGroups, ID, productTypeID).Select((AggregateDataObject x) => x.GetDataObject<usergxproductsold>());
		}

		public long GetCurrentLicenseCount(InClauseList userGroupIDs, long productTypeID)
		{
			return _context.ExecuteCount(_getCurrentLicenseCount, userGroupIDs, productTypeID);
		}

		public long CurrentLicenseCount(long productTypeID)
		{
			return _context.ExecuteCount(_currentLicenseCount, productTypeID);
		}

		public long CanUserAcquireFromReservedLicenses(long groupID, long ID)
		{
			// Returns the number of sessions held by members of groupID for product ID, not a yes
			// or no. Callers compare the count themselves.
			return _context.ExecuteCount(_usergroupLicenseUsageQuery, groupID, ID);
		}

		public void DeleteLoggedUser(long sessionId, long productId)
		{
			_context.Execute(_deleteLoggedUserQuery, sessionId, productId);
		}

		public long GetLoggedUsersForProduct(long productID)
		{
			return _context.ExecuteCount(_loggeduserForProductQuery, productID);
		}

		public long GetOtherLoggedUsersForProduct(long sessionID, long productID)
		{
			// The arguments are swapped here to match the query's placeholder order: product
			// first, then session.
			return _context.ExecuteCount(_otherLoggeduserForProductQuery, productID, sessionID);
		}

		public long GetLoggedUserCount(long productType, long userID)
		{
			return _context.ExecuteCount(_userLicenseUsageQuery, productType, userID);
		}

		public IEnumerable<productsold> GetProducts()
		{
			return _context.Execute(_getAllProductsQuery).Select((AggregateDataObject x) => x.GetDataObject<productsold>());
		}

		public void UpdateNamedAndWorkstationLastUsedTimesIsNamed(long heartBeat, long userId, long productId)
		{
			_context.Execute(_updateNamedAndWorkstationLastUsedTimesIsNamed, heartBeat, userId, productId);
		}

		public void UpdateNamedAndWorkstationLastUsedTimes(long heartBeat, long workstationId, long productId)
		{
			_context.Execute(_updateNamedAndWorkstationLastUsedTimes, heartBeat, workstationId, productId);
		}

		public loggeduser FindLoggedUser(long userID, long workstationId, long terminalSessionId, long productId)
		{
			// Returns the first matching row as a loggeduser, or null when no row matches.
			return _context.Execute(_findLoggedUserQuery, userID, workstationId, terminalSessionId, productId).FirstOrDefault()?.GetDataObject<loggeduser>();
		}

		public loggeduser FindLoggedUserBySessionGuid(long userId, long productId, string sessionGuid)
		{
			return _context.Execute(_findLoggedUserBySessionGuidQuery, userId, productId, sessionGuid).FirstOrDefault()?.GetDataObject<loggeduser>();
		}

		public loggeduser GetCheckinValueForLoggedUser(long sessionId, long productId)
		{
			// Only CHECKIN is selected, so read just checkin from the returned object.
			return _context.Execute(_getCheckinValueForLoggedUserQuery, sessionId, productId).FirstOrDefault()?.GetDataObject<loggeduser>();
		}

		public long UpdateLoggedUser(long checkIn, long heartBeat, long sessionID, long productID)
		{
			// Returns the context's result for the modifier query unchanged.
			return _context.Execute(_updateLoggedUser, checkIn, heartBeat, sessionID, productID);
		}

		public void InsertLoggedUser(loggeduser loggedUser)
		{
			_context.Insert(loggedUser);
		}

		public productsold GetProduct(long producttype)
		{
			return _context.Execute(_getProductQuery, producttype).FirstOrDefault()?.GetDataObject<productsold>();
		}

		public long GetSumOfRegisteredWorkstationProductsIsMultiRegisterable(long productType)
		{
			// Reads SUM(NUMUNITS) from the first result row and casts its Value to long.
			return (long)_context.Execute(_getSumOfRegisteredWorkstationProductsQuery, productType).FirstOrDefault().GetSqlSum(regusersproducts.Columns.NUMUNITS)
				.Value;
		}

		public long GetCountOfRegisteredWorkstationProducts(long productType)
		{
			return _context.ExecuteCount(_getCountOfRegisteredWorkstationProductsQuery, productType);
		}

		public long GetCountOfCurrentlyLoggedInTerminalUsersForWorkstationAndProduct(long workstationId, long productType)
		{
			// The fixed 0 fills the TERMINALSESSIONID placeholder, so sessions with terminal
			// session 0 are left out of the count.
			return _context.ExecuteCount(_findCountOfLoggedUsersForWorkstationAndProductQuery, workstationId, 0, productType);
		}

		public long GetCountOfRegisteredWorkstationProducts(long workstationID, long productType)
		{
			return _context.ExecuteCount(_getCountOfRegisteredWorkstationProductsForWorkstationQuery, workstationID, productType);
		}

		public long GetSumOfRegisteredWorkstationProductsOnAllOtherWorkstationsIsMultiRegisterable(long workstationID, long productType)
		{
			// Like the overall sum above, but the workstation binds to a NotEquals, so its own
			// units are excluded.
			return (long)_context.Execute(_getSumOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery, workstationID, productType).FirstOrDefault()
				.GetSqlSum(regusersproducts.Columns.NUMUNITS)
				.Value;
		}

		public long GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(long workstationID, long productType)
		{
			return _context.ExecuteCount(_getCountOfRegisteredWorkstationProductsForAllOtherWorkstationsQuery, workstationID, productType);
		}

		public void DeleteWorkstationRegistrationForWorkstationAndProduct(long workstationID, long productType)
		{
			_context.Execute(_deleteProductForWorkstationQuery, workstationID, productType);
		}

		/// <summary>
		/// The single argument binds to REGISTERNUM, so this returns every product row registered
		/// to that workstation.
		/// </summary>
		public IEnumerable<regusersproducts> GetAllRegisteredWorkstationProductsForWorkstation(long productID)
		{
			return _context.Execute(_getAllRegisteredProductForWorkstationQuery, productID).Select((AggregateDataObject x) => x.GetDataObject<regusersproducts>());
		}

		public void CleanOutZombies(long productID, long licenseTimeMinutes, long ageToClearMinutes)
		{
			// Both cutoffs are the same difference. With licenseTimeMinutes 1000 and
			// ageToClearMinutes 30, it deletes this product's rows whose CHECKIN and HEARTBEAT are
			// both below 970.
			_context.Execute(_cleanOutZombiesQuery, productID, licenseTimeMinutes - ageToClearMinutes, licenseTimeMinutes - ageToClearMinutes);
		}

		public void CleanOutZombiesAndTombstones(long productID, long licenseTimeMinutes, long ageToClearMinutes)
		{
			// With licenseTimeMinutes 1000 and ageToClearMinutes 30, it deletes this product's
			// rows with CHECKIN 0 and HEARTBEAT at or below 1000. It also deletes rows with
			// HEARTBEAT below 970, whatever their CHECKIN.
			_context.Execute(_cleanOutZombiesAndTombstonesQuery, productID, licenseTimeMinutes, productID, licenseTimeMinutes - ageToClearMinutes);
		}

		public void CleanOutAllThatHaveNotHeartBeated(long heartBeat)
		{
			// Clears stale sessions for every product at once, unlike the two per-product cleanups
			// above.
			_context.Execute(_cleanOutAllNonHeartbeatingZombiesQuery, heartBeat);
		}

		public long GetApplicationCopies()
		{
			return _context.ExecuteCount(_getCountOfApplicationCopies);
		}

		public IEnumerable<licenseaffinity> GetLicenseAffinitiesForUserGroup(long userGroupId)
		{
			return _context.Execute(_licenseAffinityQuery, userGroupId).Select((AggregateDataObject x) => x.GetDataObject<licenseaffinity>());
		}

		public bool FindAnyLoggedUserForThickClient(long userID, long workstationID, long sessionID, long clientWorkstation, long clientConcurrent, long clientNamed, long configuration, long enterpriseClientConcurrent, long informationManagementConcurrentClient)
		{
			// The arguments bind positionally: user, workstation and session, then the six product
			// types in the order the query's OR scope lists them.
			return _context.Execute(_findAnyLoggedUserQueryForThickClient, userID, workstationID, sessionID, clientWorkstation, clientConcurrent, clientNamed, configuration, enterpriseClientConcurrent, informationManagementConcurrentClient) != null;
		}

		public long DeleteAssignedNamedProduct(long userID, long productType)
		{
			// Returns the context's result for deleting the user's assignment row for one product.
			return _context.Execute(_deleteNamedLicenseAssignment, userID, productType);
		}

		public void DeleteAllAssignedNamedProductsFromUser(long userID)
		{
			// Removes every named assignment row for the user, whatever the product.
			_context.Execute(_deleteAllNamedLicenseAssignmentsFromUser, userID);
		}

		public bool IsWorkstationConsumingProduct(long productType, long workstationID)
		{
			// True when at least one session row ties this product to the workstation. The product
			// binds first.
			return _context.ExecuteCount(_loggeduserForProductAndWorkstationQuery, productType, workstationID) > 0;
		}

		public long GetInUseButNotAssignedWorkstationLicenseCount(long productID)
		{
			return _context.ExecuteCount(_getInUseButNotAssignedForWorkstation, productID);
		}

		public long GetInUseLicenseCountForOtherUsers(long productType, long excludedUserID)
		{
			// The excluded user binds before the product type, matching the query rather than the
			// parameter order.
			return _context.ExecuteCount(_getInUseNamedLicenseCountForOtherUsers, excludedUserID, productType);
		}

		public long GetInUseNotAssignedNamedLicenses(long productType)
		{
			return _context.ExecuteCount(_getInUseLicenseCountForNamedLicense, productType);
		}

		public long GetAssignedNamedCountForProductType(long productType)
		{
			return _context.ExecuteCount(_currentNamedLicenseAssignmentCountForProductType, productType);
		}

		public IEnumerable<licenseassignment> GetAvailableLicensesForAutoAssignment(long userID)
		{
			// Only PRODUCTTYPE is selected, so each licenseassignment returned carries just that
			// column from its row.
			return _context.Execute(_getAutoAssignableLicensesForUser, userID).Select((AggregateDataObject x) => x.GetDataObject<licenseassignment>());
		}

		public IEnumerable<userxlicense> GetAllAssignedNamedLicensesForUser(long ID)
		{
			return _context.Execute(_getAllAssignedNamedLicensesForUserQuery, ID).Select((AggregateDataObject x) => x.GetDataObject<userxlicense>());
		}

		public IEnumerable<long> GetAssignedNamedProductTypes(long ID)
		{
			// Projects each row's product type to a long. The query selects only that column.
			return from x in _context.Execute(_getAssignedNamedProductTypesQuery, ID)
				select x.GetDataObject<userxlicense>().producttype;
		}

		public userxlicense GetNamedProductAssignmentsForUserAndProductType(long userID, long productType)
		{
			return _context.Execute(_getNamedProductAssignmentsForUserAndProductTypeQuery, userID, productType).FirstOrDefault()?.GetDataObject<userxlicense>();
		}

		public long? FindAnyLoggedUserQueryForProductTypeForCore(long userId, long workstationId, long productType)
		{
			// Returns the first matching session's ID, or null when no session matches.
			return _context.Execute(_findAnyLoggedUserQueryForProductTypeForCoreQuery, userId, workstationId, productType).FirstOrDefault()?.GetDataObject<loggeduser>().sessionid;
		}

		public long? FindAnyLoggedUserQueryForCore(long userId, long workstationId, long clientWorkstation, long clientConcurrent, long clientNamed, long configuration, long enterpriseClientConcurrent, long informationManagementConcurrentClient)
		{
			// Returns the session ID of the first row holding any of the six product types, or
			// null when none exists.
			return _context.Execute(_findAnyLoggedUserQueryForCoreQuery, userId, workstationId, clientWorkstation, clientConcurrent, clientNamed, configuration, enterpriseClientConcurrent, informationManagementConcurrentClient).FirstOrDefault()?.GetDataObject<loggeduser>().sessionid;
		}

		public IEnumerable<LoggedUserCount> GetLicenseUsage()
		{
			// Filled eagerly inside the call, so all rows are read before the method returns,
			// unlike the deferred projections elsewhere.
			List<LoggedUserCount> list = new List<LoggedUserCount>();
			foreach (AggregateDataObject item in _context.Execute(_licenseUsageQuery))
			{
				// The product type comes from the row's loggeduser columns.
				long productType = item.GetDataObject<loggeduser>().producttype;
				// The count comes from the row's SQL COUNT over PRODUCTTYPE.
				long value = item.GetSqlCount(loggeduser.Columns.PRODUCTTYPE).Value;
				list.Add(new LoggedUserCount(productType, value));
			}
			return list;
		}

		public bool InsertLicUsage(licusage licusage)
		{
			// The remaining methods hand whole entity rows to the context and return its bool or
			// long result as given.
			return _context.Insert(licusage);
		}

		public IEnumerable<loggeduser> GetAcquiredLicensesBySessionID(long sessionID)
		{
			return _context.Execute(_getAcquiredLicensesBySessionIDQuery, sessionID).Select((AggregateDataObject x) => x.GetDataObject<loggeduser>());
		}

		public bool InsertAssignedNamedProduct(userxlicense userxLicense)
		{
			return _context.Insert(userxLicense);
		}

		public long UpdateAssignedNamedProduct(userxlicense userxLicense)
		{
			return _context.Update(userxLicense);
		}

		public bool InsertRegisteredWorkstationProduct(regusersproducts regusersProducts)
		{
			return _context.Insert(regusersProducts);
		}

		public long UpdateRegisteredWorkstationProduct(regusersproducts regusersProducts)
		{
			return _context.Update(regusersProducts);
		}

		public long UpdateProductsold(productsold wksProduct)
		{
			return _context.Update(wksProduct);
		}

		/// <summary>
		/// Deletes the row the entity identifies. The query-based
		/// DeleteWorkstationRegistrationForWorkstationAndProduct deletes by workstation and product
		/// instead.
		/// </summary>
		public long DeleteRegisteredWorkstationProduct(regusersproducts regusersProducts)
		{
			return _context.Delete(regusersProducts);
		}
	}
}
