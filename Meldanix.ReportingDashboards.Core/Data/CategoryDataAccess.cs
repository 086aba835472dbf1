using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.Data;
using FenteLor;
using Meldanix.Types;

using Where = Meldanix.Data.DynamicQuery.Where;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Data
{
  public class CategoryDataAccess : ICategoryDataAccess
  {
    #region defaults

    private const int DefaultDBTimeout = 5;

    #endregion


    private static readonly IQuery _getCategoryById =
      Meldanix.Data.StaticQuery.Select
      .From<dashboardcategory>()
      .Where.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.Value
      .EndQuery;


    public CategoryDataAccess()
    {

    }


    #region create, update, delete

    public bool Insert(string dataSourceName, ICategory categoryConfig)
    {
      // Passes false as the second argument to Insert. The result reports whether the insert
      // succeeded.
      return NewDataContext(dataSourceName).Insert(categoryConfig.GetDataObject(), false);
    }

    public Int64 Update(string dataSourceName, ICategory categoryConfig)
    {
      return NewDataOperation(dataSourceName).Update(categoryConfig.GetDataObject());
    }

    public bool Delete(string dataSourceName, Int64 categoryID)
    {
      // Zero and negative numbers are rejected before any database access.
      Guard.VerifyArgumentGreaterThanZero(categoryID, "categoryID");

      DataOperation dataOp = NewDataOperation(dataSourceName);

      return DeleteImpl(dataOp, categoryID);
    }

    #endregion create, update, delete

    #region selects

    public dashboardcategory GetConfigurationByID(string dataSourceName,
      Int64 categoryID)
    {
      Guard.VerifyArgumentGreaterThanZero(categoryID, "categoryID");

      IEnumerable<AggregateDataObject> queryResult = NewDataContext(dataSourceName).Execute(
        _getCategoryById, categoryID);

      if (queryResult == null) { return null; }

      // SingleOrDefault throws if more than one row comes back for the number, and returns null
      // when none do.
      return queryResult.SingleOrDefault()
        ?.GetDataObject<dashboardcategory>();
    }

    public bool CategoryExists(string dataSourceName,
      Int64 categoryID)
    {
      Guard.VerifyArgumentGreaterThanZero(categoryID, "categoryID");

      long count = NewDataContext(dataSourceName).ExecuteCount(
        _getCategoryById, categoryID);

      // Any matching row counts as existing.
      return count > 0;
    }

    /// <summary>Gets the user access flags for a particular category</summary>
    public Int64? GetUserAccessFlagsForCategory(string dataSourceName, Int64 categorynum, Int64 usernum)
    {

      dashboardcategoryxuser categoryUser = null;

      IEnumerable<AggregateDataObject> queryResult = NewDataContext(dataSourceName)
        .Execute(_getCategoryXUserForUserQuery,
          usernum,
          usernum,
          categorynum);

      // A direct user row (usertype 0) always wins and ends the search. Otherwise the first group
      // row is kept, but any later group row carrying EVERYONE_HAS_ACCESS replaces it. So among
      // several group rows, the result depends on row order unless one has that flag.
      foreach (AggregateDataObject ado in queryResult)
      {
        dashboardcategoryxuser testCategoryUser = ado.GetDataObject<dashboardcategoryxuser>();
        if (testCategoryUser.usertype == 0)
        {
          // this is the special case for this category
          // where usertype is a new column with values of 1 for user group and 0 for user
          categoryUser = testCategoryUser;
          break;  // this definitially these are the flags we want so no need to keep looking
        }
        else if (categoryUser == null || (testCategoryUser.flags & (Int64)CategoryFlags.EVERYONE_HAS_ACCESS) != 0)
        {
          // if categoryUser is null we haven't found any yet
          // if EVERYONE_HAS_ACCESS flag is true by law these are user group ids and therefore a category with this flag would never be a type user
          //    thus if we have more than one record in the loop we may or may not want this everyone flag
          categoryUser = testCategoryUser;
        }
      }

      // Null when the user has no direct or group row for the category.
      return categoryUser?.flags;
    }

    public IEnumerable<dashboardcategoryxuser> GetCategoryXUserForUser(string dataSourceName, Int64 categorynum, Int64 usernum)
    {
      // Same argument order as the compiled query requires: usernum twice, then categorynum.
      IEnumerable<AggregateDataObject> resultsIados = NewDataContext(dataSourceName)
        .Execute(_getCategoryXUserForUserQuery,
          usernum,
          usernum,
          categorynum);

      // The projection is deferred and runs only when the caller enumerates it.
      return resultsIados.Select(ado => ado.GetDataObject<dashboardcategoryxuser>());
    }
    #endregion selects

    #region WIL
    private DataOperation NewDataOperation(string dataSourceName)
    {
      var dataSourceAccess = new ReportingDataSourceAccess(dataSourceName, DefaultDBTimeout);

      return dataSourceAccess.NewDataOperation();
    }

    private DatabaseContext NewDataContext(string dataSourceName)
    {
      return new DatabaseContext(dataSourceName);
    }

    private bool DeleteImpl(DataOperation op, Int64 categoryID)
    {
      // The CATEGORYNUM column of dashboardcategory is reused to filter the two link tables as
      // well.
      var whereClause = new WhereClause();
      whereClause.Add(dashboardcategory.Columns.CATEGORYNUM, categoryID);

      // Link rows go first, so no dashboard or user link is left pointing at a deleted category.
      // The return value reflects only the category delete.
      op.Delete<dashboardxcategory>(whereClause);
      op.Delete<dashboardcategoryxuser>(whereClause);
      return op.Delete<dashboardcategory>(whereClause);
    }

    #endregion WIL
    
    /// <summary>For dashboard categories, usergrpoup and users are all in the same pool, but not really the same data</summary>
    /// <remarks>
    /// 1. USERGROUP - Gets all users that are in a user group (this is independent between categories)
    /// 2. USERTYPE  - Gets the actual usernum of the user (this one is also independent between categories)
    /// 3. USERGROUP - Gets the usergroup from USERTYPE in order to check against the user list (this is the key to tie the two lists together)
    /// </remarks>
    private static IQuery _getCategoryXUserQueryCompiledQueryBase(Meldanix.Data.DynamicQuery.Where restrictTo = null)
    {
      Meldanix.Data.DynamicQuery.Select qFrom = Meldanix.Data.DynamicQuery.Select.Distinct.From<dashboardcategoryxuser>().End;

      // The line that joins dbcxu with uxug is taking all the users
      // that are in any dbcxu group and assigning the usernum as the dbcxu.usernum.
      IDynamicJoin join1 = LeftOuterJoin.With<userxusergroup>()
        .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(
            dashboardcategoryxuser.Columns.USERNUM)
          .And.Column(dashboardcategoryxuser.Columns.USERTYPE).Equals.ConstantValue(1)
        .End;

      // First placeholder: matches a user through group membership, because only group rows
      // (usertype 1) join to userxusergroup.
      Where rhsWhere1 = Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.End;
      // Second placeholder: matches a direct user row. flagsNot limits this to usertype 0, so a
      // group whose number equals the usernum is not taken as the user.
      Where lhsWhere1 = Where.Column(dashboardcategoryxuser.Columns.USERNUM).Equals.Value.End;

      Where flagsNot = Where.Column(dashboardcategoryxuser.Columns.USERTYPE).Equals.ConstantValue(0).End;

      var resultDynamicQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();

      resultDynamicQuery.Add(qFrom);
      resultDynamicQuery.Add(join1);

      // Builds (uxug.usernum = ? OR (dbcxu.usernum = ? AND usertype = 0)). The nested parentheses
      // keep the OR from swallowing the AND.
      resultDynamicQuery.AddWhereLeftParenthesis();
      resultDynamicQuery.Add(rhsWhere1);
      resultDynamicQuery.AddWhereLeftParenthesis();
      resultDynamicQuery.Add(lhsWhere1, Connector.Or);
      resultDynamicQuery.Add(flagsNot, Connector.And);

      resultDynamicQuery.AddWhereRightParenthesis();
      resultDynamicQuery.AddWhereRightParenthesis();

      // When restrictTo is given, it adds the category filter and a third placeholder after the
      // user filter.
      if (restrictTo != null)
      {
        resultDynamicQuery.Add(restrictTo);
      }

      return resultDynamicQuery.Compile();
    }

    /// <summary>
    /// Compiled once at type load. Its three value placeholders take, in order, the group member's
    /// usernum, the direct usernum and the categorynum. Callers must pass arguments in that order.
    /// </summary>
    private static readonly IQuery _getCategoryXUserForUserQuery = _getCategoryXUserQueryCompiledQueryBase(Where.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.Value.End);
  }
}
