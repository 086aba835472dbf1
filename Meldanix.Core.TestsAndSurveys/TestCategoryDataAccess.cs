/*
 * Reads and writes test categories and the per-user link rows that give users privileges on them,
 * by running prebuilt static queries on a new data operation for each call. Category records come
 * back as TestCategory objects. Link rows carry a usernum, a category number and a categorypriv
 * value that is cast to TestCategoryPrivileges. Assigned users are matched against the cached
 * active users of the same data source. Ownership is the category's AUTHORNUM column, which the
 * owner-scoped lookups filter on and SetNewSuperUserAsOwner rewrites.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.TestsAndSurveys
{
    internal class TestCategoryDataAccess : DataAccessBase, ITestCategoryDataAccess
    {
        /// <summary>
        /// Kept so GetAssignedUsers can read the cached user list of the same data source the base
        /// class was built with.
        /// </summary>
        private string _dataSourceName;

        public TestCategoryDataAccess(string dataSourceName) : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Inserts one link row with the fixed privilege value 7L, unlike SaveAssignedUsers, which
        /// stores each user's own Privileges; any existing row for the same pair is left in place.
        /// </summary>
        public void AddUserWithAllPrivileges(TestCategory category, long userID)
        {
            var catUser = new tsugxtestcategory
            {
                tstestcategorynum = category.ID,
                usernum = userID,
                categorypriv = 7L,
                IsNew = true,
                IsDirty = true
            };

            Insert(catUser);
        }

        /// <summary>
        /// Replaces rather than merges: every link row of the category is deleted first, then one
        /// row is inserted per list entry, so an empty list leaves the category with no assigned
        /// users.
        /// </summary>
        public void SaveAssignedUsers(TestCategory category, List<TCUser> users)
        {
            // Remove all the current users
            _deleteUsersForCategory.Execute(NewDataOperation(), category.ID);

            // Add all the current users
            foreach (var user in users)
            {
                var catUser = new tsugxtestcategory
                {
                    tstestcategorynum = category.ID,
                    usernum = user.ID,
                    categorypriv = (long) user.Privileges,
                    IsNew = true,
                    IsDirty = true
                };

                Insert(catUser);
            }
        }

        public TestCategory GetTestCategoryByID(long ID)
        {
            return _getTestCategoryByID.ExecuteAs<TestCategory>(NewDataOperation(), ID);
        }

        /// <summary>
        /// Owner-scoped overload that returns a match only when AUTHORNUM equals user.ID; ID and
        /// user.ID fill the query's two Value slots in that order.
        /// </summary>
        public TestCategory GetTestCategoryByID(User user, long ID)
        {
            return _getOwnerCategoryByID.ExecuteAs<TestCategory>(NewDataOperation(), ID, user.ID);
        }

        public TestCategoryList GetAllTestCategoriesForUser(User user)
        {
            return _getAllTestCategoriesForUser.ExecuteListAs<TestCategoryList>(NewDataOperation(), user.ID);
        }

        public List<TCUser> GetAssignedUsers(TestCategory category)
        {
            var users = _getTestCategoryUsers.ExecuteList<tsugxtestcategory>(NewDataOperation(), category.ID);
            var userList = new List<TCUser>();
            var activeUsers = UserInfoList.GetCachedUserInfo(_dataSourceName).ActiveUsers;

            foreach (var u in users)
            {
                // Stored rows whose usernum is not among the cached active users are dropped, so
                // the returned list can be shorter than the stored assignments.
                var ui = activeUsers.Find(u.usernum);
                if (ui != null)
                {
                    var user = new TCUser(ui, (TestCategoryPrivileges) u.categorypriv);
                    userList.Add(user);
                }
            }

            return userList;
        }

        public bool DoesUserHavePrivilegesToTestCategories(long userID)
        {
            // Counts only this user's link rows whose categorypriv is above 0, so rows stored with
            // privilege 0 do not grant access.
            var count = _getTestCategoryUserWithPrivs.Execute(NewDataOperation(), userID)
                .GetSqlCount(tsugxtestcategory.Columns.USERNUM);
            return count.Value > 0;
        }

        /// <summary>
        /// Groups the returned categories by author under a (usernum, username) key, and Tuple
        /// compares by value, so rows from the same author share one list. For example, rows (5, A,
        /// 12, x) and (6, B, 12, x) give one key (12, x) holding [(5, A), (6, B)].
        /// </summary>
        public Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(Session session)
        {
            var retrievedCategories = _getOtherSuperUserCategories.ExecuteList(NewDataOperation(), session.User.ID);
            var superUserCategories = new Dictionary<Tuple<long, string>, List<Tuple<long, string>>>();
            foreach (var aggregateDataObject in retrievedCategories)
            {
                var category = aggregateDataObject.GetDataObject<tstestcategory>();
                var categoryOwner = aggregateDataObject.GetDataObject<useraccount>();
                var userInfo = new Tuple<long, string>(categoryOwner.usernum, categoryOwner.username);
                List<Tuple<long, string>> superUserCategoryForUser;
                if (!superUserCategories.TryGetValue(userInfo, out superUserCategoryForUser))
                {
                    superUserCategoryForUser = new List<Tuple<long, string>>();
                    superUserCategoryForUser.Add(new Tuple<long, string>(category.tstestcategorynum,
                        category.tscategoryname));
                    superUserCategories.Add(userInfo, superUserCategoryForUser);
                }
                else
                {
                    superUserCategoryForUser.Add(new Tuple<long, string>(category.tstestcategorynum,
                        category.tscategoryname));
                    superUserCategories[userInfo] = superUserCategoryForUser;
                }
            }

            return superUserCategories;
        }

        public void SetNewSuperUserAsOwner(long catID, long userID)
        {
            // userID comes before catID because the first Value slot of _setNewSuperUser sets
            // AUTHORNUM and the second selects the category number.
            _setNewSuperUser.Execute(NewDataOperation(), userID, catID);
        }

        public Dictionary<TestCategory, TestCategoryPrivileges> GetTestCategoriesForUser(Session session)
        {
            var testCategoriesUserCanAccess = _getTestCategoriesForUser.ExecuteList(NewDataOperation(), session.User.ID);
            var categories = new Dictionary<TestCategory, TestCategoryPrivileges>();
            foreach (var aggregateDataObject in testCategoriesUserCanAccess)
            {
                var relationship = aggregateDataObject.GetDataObject<tsugxtestcategory>();
                var category = aggregateDataObject.GetDataObject<tstestcategory>();
                // Dictionary.Add throws if two rows produce TestCategory keys that are equal under
                // TestCategory's equality.
                categories.Add(new TestCategory(category), (TestCategoryPrivileges)relationship.categorypriv);
            }

            return categories;
        }

        public void InsertCategory(TestCategory category)
        {
            // A category not flagged IsNew is ignored, so calling this on an existing category
            // writes nothing.
            if (category.IsNew)
            {
                NewDataOperation().Insert(category);
            }
        }

        public void UpdateCategory(TestCategory category)
        {
            // Writes only the name, description, type and author columns of the row whose category
            // number matches, so other columns keep their stored values; a category not flagged
            // IsDirty is skipped.
            if (category.IsDirty)
            {
                var dataOp = NewDataOperation();
                var whereClause = new WhereClause();
                whereClause.Add(tstestcategory.Columns.TSTESTCATEGORYNUM, category.ID);
                string[] fieldsToUpdate =
                {
                    tstestcategory.Columns.TSCATEGORYNAME,
                    tstestcategory.Columns.TSCATEGORYDESC,
                    tstestcategory.Columns.TSCATEGORYTYPE,
                    tstestcategory.Columns.AUTHORNUM
                };
                dataOp.Update(category, whereClause, fieldsToUpdate);
            }
        }

        /// <summary>
        /// Returns categories whose author is not the given user and whose author is not a
        /// SuperUser, joined so each row also carries the author's number and name.
        /// </summary>
        static IQuery _getOtherSuperUserCategories = Select
            .Columns(tstestcategory.Columns.TSTESTCATEGORYNUM, tstestcategory.Columns.TSCATEGORYNAME,
                useraccount.Columns.USERNUM, useraccount.Columns.USERNAME)
            .From<tstestcategory>()
            .InnerJoin<useraccount>().On.Column(tstestcategory.Columns.AUTHORNUM).Equals.Column(
                useraccount.Columns.USERNUM)
            .Where.Column(useraccount.Columns.USERNUM).NotEquals.Value
            .And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.SuperUser)
            .EndQuery;

        static IQuery _getTestCategoryUsers = Select.From<tsugxtestcategory>()
            .Where.Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        static IQuery _getTestCategoryUserWithPrivs = Select.Columns(tsugxtestcategory.Columns.USERNUM.SQLCountOf())
            .From<tsugxtestcategory>()
            .Where.Column(tsugxtestcategory.Columns.USERNUM).Equals.Value
            .And.Column(tsugxtestcategory.Columns.CATEGORYPRIV).GreaterThan.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// The user filter is part of the inner join condition, so only categories linked to that
        /// user are returned, each paired with that user's categorypriv.
        /// </summary>
        static IQuery _getTestCategoriesForUser = Select
            .Columns(tstestcategory.Columns.All, tsugxtestcategory.Columns.CATEGORYPRIV)
            .From<tstestcategory>()
            .InnerJoin<tsugxtestcategory>().On.Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals
            .Column(tstestcategory.Columns.TSTESTCATEGORYNUM)
            .And.Column(tsugxtestcategory.Columns.USERNUM).Equals.Value
            .EndQuery;

        static IQuery _getAllTestCategories = Select.From<tstestcategory>()
            .EndQuery;

        static IQuery _getTestCategoryByID = Select.From<tstestcategory>()
            .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        static IQuery _getOwnerCategoryByID = Select.From<tstestcategory>()
            .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .And.Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .EndQuery;

        static IQuery _getAllTestCategoriesForUser = Select.From<tstestcategory>()
            .Where.Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<tsugxtestcategory> _deleteUsersForCategory = Meldanix.Data.Delete<tsugxtestcategory>.Where
            .Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<tstestcategory> _setNewSuperUser = Meldanix.Data.Update<tstestcategory>.Set
            .Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;
    }
}
