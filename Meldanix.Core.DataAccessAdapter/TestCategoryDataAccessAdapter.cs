/*
 * Reads and writes test categories, and the users and privilege values assigned to them, through
 * an ITestCategoryContext, converting legacy FenteLor rows into core types. A factory wires each
 * adapter to a data source name, a context and a UserInfoListCache. The cache resolves user
 * numbers stored on assignment rows into UserInfo objects. Several queries return aggregate rows
 * that each hold a category together with a user or assignment record; these are unpacked and
 * grouped into dictionaries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;

using Legacy = FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;


namespace Meldanix.Core.DataAccessAdapter {
    public class TestCategoryDataAccessAdapterFactory : Meldanix.Core.TestsAndSurveys.ITestCategoryDataAccessFactory {
        /// <summary>
        /// The default path builds a context from the data source name and a fresh, empty
        /// UserInfoListCache for each adapter.
        /// </summary>
        public Meldanix.Core.TestsAndSurveys.ITestCategoryDataAccess Create(string dataSourceName) {
            return Create(dataSourceName, TestCategoryContext.Create(dataSourceName), new UserInfoListCache());
        }

        /// <summary>
        /// Lets callers supply their own context and cache, for example a shared cache or a
        /// substitute context.
        /// </summary>
        public Meldanix.Core.TestsAndSurveys.ITestCategoryDataAccess Create(string dataSourceName, ITestCategoryContext context, UserInfoListCache userinfocache) {
            return new TestCategoryDataAccessAdapter(dataSourceName, context, userinfocache);
        }
    }

    public class TestCategoryDataAccessAdapter : ITestCategoryDataAccess {
        string _dataSourceName;
        ITestCategoryContext _context;
        UserInfoListCache _userinfocache;

        public TestCategoryDataAccessAdapter(string dataSourceName, ITestCategoryContext context, UserInfoListCache userinfocache) {
            _dataSourceName = dataSourceName;
            _context = context;
            _userinfocache = userinfocache;
        }

        public void AddUserWithAllPrivileges(TestCategory category, long userID) {
            // Assigns the fixed privilege value 7 to the given user for this category.
            Legacy.tsugxtestcategory dao = new Legacy.tsugxtestcategory() {
                tstestcategorynum = category.ID,
                usernum = userID,
                categorypriv = 7L
            };
            // Both flags are set before the insert so that the new row is marked as new and
            // changed.
            dao.IsNew = true;
            dao.IsDirty = true;

            _context.InsertTsugxtestcategory(dao);
        }

        public void SaveAssignedUsers(TestCategory category, List<TCUser> users) {
            // All existing assignments are deleted first, so the list replaces the category's
            // users rather than merging with them; an empty list leaves the category with no
            // assigned users.
            _context.DeleteUsersForCategory(category.ID);

            List<Legacy.tsugxtestcategory> daos = new List<Legacy.tsugxtestcategory>();
            foreach (TCUser user in users) {
                Legacy.tsugxtestcategory dao = new Legacy.tsugxtestcategory {
                    tstestcategorynum = category.ID,
                    usernum = user.ID,
                    categorypriv = (long)user.Privileges
                };
                dao.IsNew = true;
                dao.IsDirty = true;
                daos.Add(dao);
            }

            _context.BulkInsertTsugxtestcategory(daos);
        }

        public TestCategory GetTestCategoryByID(long ID) {
            Legacy.tstestcategory dao = _context.GetTestCategoryByID(ID);

            // A missing category is returned as null rather than converted.
            if (dao == null)
                return null;

            return dao.ConvertTo<Legacy.tstestcategory, TestCategory>(_dataSourceName);
        }
        public TestCategory GetTestCategoryByID(User user, long ID) {
            // The lookup is restricted to the given user, so this returns null whenever that user
            // is not the owner the context matches on.
            Legacy.tstestcategory dao = _context.GetOwnerCategoryByID(ID, user.ID);

            if (dao == null)
                return null;

            return dao.ConvertTo<Legacy.tstestcategory, TestCategory>(_dataSourceName);
        }

        public TestCategoryList GetAllTestCategoriesForUser(User user) {
            return _context.GetAllTestCategoriesForUser(user.ID).ConvertTo<Legacy.tstestcategory, TestCategoryList>(_dataSourceName);
        }

        public List<TCUser> GetAssignedUsers(TestCategory category) {
            IEnumerable<Legacy.tsugxtestcategory> users = _context.GetTestCategoryUsers(category.ID);

            List<TCUser> assignedUsers = new List<TCUser>();

            // The active-user list is fetched once and reused for every assignment row in the loop
            // below.
            UserInfoList cachedusers = _userinfocache.GetCacheActiveUserInfo(_dataSourceName);

            foreach (Legacy.tsugxtestcategory userpriv in users) {
                UserInfo userinfo = cachedusers.Find(userpriv.usernum);
                // Assignments whose user number is not found among the cached active users are
                // dropped silently, so the result can be shorter than the stored assignments.
                if (userinfo != null) {
                    TCUser user = new TCUser(userinfo, (TestCategoryPrivileges)userpriv.categorypriv);
                    assignedUsers.Add(user);
                }
            }

            return assignedUsers;
        }

        public bool DoesUserHavePrivilegesToTestCategories(long userID) {
            // Reduces the context's count to a bool: any count above zero means true.
            return _context.GetTestCategoryUserWithPrivsCount(userID) > 0;
        }

        public Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(Session session) {
            return GetOtherSuperUserCateogories(session.User.ID);
        }

        /// <summary>
        /// Returns the list of all super users and their owned categoryIDs. 
        /// </summary>
        public Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(long UserID) {
            // The fixed value 3 is passed through to the context query unchanged.
            IEnumerable<AggregateDataObject> results = _context.GetOtherSuperUserCategories(UserID, 3L);
            Dictionary<Tuple<long, string>, List<Tuple<long, string>>> List = new Dictionary<Tuple<long, string>, List<Tuple<long, string>>>();
            foreach (AggregateDataObject ado in results) {
                Legacy.tstestcategory testcat = ado.GetDataObject<Legacy.tstestcategory>(null);
                Legacy.useraccount usera = ado.GetDataObject<Legacy.useraccount>(null);
                // Grouping works because Tuple compares by value. For example, rows (5,"ann",cat
                // 10) and (5,"ann",cat 12) produce a single key (5,"ann") mapped to
                // [(10,…),(12,…)].
                Tuple<long, string> usercat = new Tuple<long, string>(usera.usernum, usera.username);
                List<Tuple<long, string>> testcats;
                // The first row for a user creates that user's list; later rows append to the
                // existing list.
                if (!List.TryGetValue(usercat, out testcats)) {
                    testcats = new List<Tuple<long, string>>();
                    testcats.Add(new Tuple<long, string>(testcat.tstestcategorynum, testcat.tscategoryname));
                    List.Add(usercat, testcats);
                } else {
                    testcats.Add(new Tuple<long, string>(testcat.tstestcategorynum, testcat.tscategoryname));
                    List[usercat] = testcats;
                }

            }

            return List;
        }

        public void SetNewSuperUserAsOwner(long catID, long userID) {
            _context.SetNewSuperUser(userID, catID);
        }

        public Dictionary<TestCategory, TestCategoryPrivileges> GetTestCategoriesForUser(Session session) {
            return GetTestCategoriesForUser(session.User.ID);
        }

        public Dictionary<TestCategory, TestCategoryPrivileges> GetTestCategoriesForUser(long UserID) {
            IEnumerable<AggregateDataObject> results = _context.GetTestCategoriesForUser(UserID);
            Dictionary<TestCategory, TestCategoryPrivileges> List = new Dictionary<TestCategory, TestCategoryPrivileges>();
            foreach (AggregateDataObject ado in results) {
                Legacy.tsugxtestcategory usercat = ado.GetDataObject<Legacy.tsugxtestcategory>(null);
                Legacy.tstestcategory testcat = ado.GetDataObject<Legacy.tstestcategory>(null);
                // Dictionary.Add throws if a key equal to this TestCategory is already present.
                List.Add(new TestCategory(testcat), (TestCategoryPrivileges)usercat.categorypriv);

            }

            return List;
        }

        public void InsertCategory(TestCategory category) {
            // Categories that are not flagged IsNew are ignored, and nothing is written for them.
            if (category.IsNew) {
                Legacy.tstestcategory dao = category.As<TestCategory, Legacy.tstestcategory>();

                _context.Inserttstestcategory(dao);
            }
        }

        public void UpdateCategory(TestCategory category) {
            // Only categories flagged IsDirty are written; unchanged categories produce no context
            // call.
            if (category.IsDirty) {
                Legacy.tstestcategory dao = category.As<TestCategory, Legacy.tstestcategory>();

                _context.UpdateCategory(dao);
            }
        }
    }
}
