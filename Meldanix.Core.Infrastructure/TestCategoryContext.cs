/*
 * Wraps a DatabaseContext to read and write test categories (tstestcategory rows) and the rows
 * linking users to them (tsugxtestcategory). Each method either calls the context's Insert or
 * BulkInsert helpers or runs one prebuilt static query through Execute. The queries are built
 * once, when the type is initialized, and every instance shares them. Each Value placeholder is
 * filled positionally from the arguments passed to Execute, so argument order must match
 * placeholder order. Read methods map each result row to a typed object with GetDataObject, while
 * the modifier queries return a long from Execute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class TestCategoryContext : ITestCategoryContext
    {
        /// <summary>
        /// Set once by the constructor; every method runs its query against this context.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Outside the assembly, instances come from the Create factories because this constructor
        /// is internal.
        /// </summary>
        internal TestCategoryContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext from the data source name and passes it to the other
        /// overload.
        /// </summary>
        public static ITestCategoryContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ITestCategoryContext Create(DatabaseContext context)
        {
            return new TestCategoryContext(context);
        }

        public bool InsertTsugxtestcategory(tsugxtestcategory tsUser)
        {
            return _context.Insert(tsUser);
        }
        
        public bool BulkInsertTsugxtestcategory(List<tsugxtestcategory> tsUser)
        {
            return _context.BulkInsert(tsUser);
        }
        
        /// <summary>
        /// Removes every user link row of the category, leaving the tstestcategory row itself in
        /// place.
        /// </summary>
        public long DeleteUsersForCategory(long categoryID)
        {
            return _context.Execute(_deleteUsersForCategoryQuery, categoryID);
        }
        
        /// <summary>
        /// FirstOrDefault yields null when no category has this ID.
        /// </summary>
        public tstestcategory GetTestCategoryByID(long ID)
        {
            return _context.Execute(_getTestCategoryByIDQuery, ID)
                    .Select(x => x.GetDataObject<tstestcategory>())
                    .FirstOrDefault();
        }

        /// <summary>
        /// Returns the category only when both its ID matches and its AUTHORNUM equals UserID;
        /// otherwise null.
        /// </summary>
        public tstestcategory GetOwnerCategoryByID(long ID, long UserID)
        {
            return _context.Execute(_getOwnerCategoryByIDQuery, ID, UserID)
                    .Select(x => x.GetDataObject<tstestcategory>())
                    .FirstOrDefault();
        }

        /// <summary>
        /// Select is deferred, so each row is mapped to a tstestcategory only as the caller
        /// enumerates the result.
        /// </summary>
        public IEnumerable<tstestcategory> GetAllTestCategoriesForUser(long UserID)
        {
            return _context.Execute(_getAllTestCategoriesForUserQuery, UserID)
                    .Select(x => x.GetDataObject<tstestcategory>());
        }

        public IEnumerable<tsugxtestcategory> GetTestCategoryUsers(long categoryID)
        {
            return _context.Execute(_getTestCategoryUsersQuery, categoryID)
                    .Select(x => x.GetDataObject<tsugxtestcategory>());
        }

        /// <summary>
        /// A COUNT query without grouping returns a single row, so FirstOrDefault takes that row
        /// and GetSqlCount reads the USERNUM count from it.
        /// </summary>
        public long GetTestCategoryUserWithPrivsCount(long userID)
        {
            return _context.Execute(_getTestCategoryUserWithPrivsCountQuery, userID)
                           .FirstOrDefault()
                           .GetSqlCount(tsugxtestcategory.Columns.USERNUM)
                           .Value;
        }

        /// <summary>
        /// Returns raw rows holding category ID and name plus author ID and name, for categories
        /// whose author is not UserID and whose author's USERTYPE is not External.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetOtherSuperUserCategories(long UserID, long External)
        {
            return _context.Execute(_getOtherSuperUserCategoriesQuery, UserID, External);
        }

        public long SetNewSuperUser(long catID, long userID)
        {
            return _context.Execute(_setNewSuperUserQuery, catID, userID);
        }

        public IEnumerable<AggregateDataObject> GetTestCategoriesForUser(long UserID)
        {
            return _context.Execute(_getTestCategoriesForUserQuery, UserID);
        }

        public bool Inserttstestcategory(tstestcategory category)
        {
            return _context.Insert(category);
        }

        /// <summary>
        /// Arguments follow the placeholder order in _updateCategoryQuery: four SET values first,
        /// then the key used in WHERE.
        /// </summary>
        public long UpdateCategory(tstestcategory category)
        {
            return _context.Execute(_updateCategoryQuery,
                                    category.tscategoryname,
                                    category.tscategorydesc,
                                    category.tscategorytype,
                                    category.authornum,
                                    category.tstestcategorynum);
        }

        /// <summary>
        /// Static fields initialize in textual order, so this field must stay above
        /// _getTestCategoryUserWithPrivsCountQuery, which bakes its value in as a constant when
        /// built.
        /// </summary>
        private static long categoryprivVal = 0l;

        private static IModifierQuery _deleteUsersForCategoryQuery = Delete<tsugxtestcategory>.Where
            .Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        private static IQuery _getTestCategoryByIDQuery = Select
            .From<tstestcategory>(null)
                .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        private static IQuery _getOwnerCategoryByIDQuery = Select
            .From<tstestcategory>(null)
                .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
                    .And.Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .EndQuery;

        private static IQuery _getAllTestCategoriesForUserQuery = Select
            .From<tstestcategory>(null)
                .Where.Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .EndQuery;

        private static IQuery _getTestCategoryUsersQuery = Select
            .From<tsugxtestcategory>(null)
                .Where.Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts a user's link rows whose CATEGORYPRIV exceeds categoryprivVal. For example, links
        /// with privileges 0, 2 and 3 give a count of 2.
        /// </summary>
        private static IQuery _getTestCategoryUserWithPrivsCountQuery = Select
            .Columns(tsugxtestcategory.Columns.USERNUM.SQLCountOf())
            .From<tsugxtestcategory>(null)
                .Where.Column(tsugxtestcategory.Columns.USERNUM).Equals.Value
                    .And.Column(tsugxtestcategory.Columns.CATEGORYPRIV).GreaterThan.ConstantValue(categoryprivVal)
            .EndQuery;

        /// <summary>
        /// The first Value placeholder is the excluded user number and the second is the excluded
        /// user type, matching the order of GetOtherSuperUserCategories' arguments.
        /// </summary>
        private static IQuery _getOtherSuperUserCategoriesQuery = Select
            .Columns
            (
                tstestcategory.Columns.TSTESTCATEGORYNUM,
                tstestcategory.Columns.TSCATEGORYNAME,
                useraccount.Columns.USERNUM,
                useraccount.Columns.USERNAME
            )
            .From<tstestcategory>(null)
                .InnerJoin<useraccount>(null).On.Column(tstestcategory.Columns.AUTHORNUM).Equals.Column(useraccount.Columns.USERNUM)
            .Where.Column(useraccount.Columns.USERNUM).NotEquals.Value
                .And.Column(useraccount.Columns.USERTYPE).NotEquals.Value
            .EndQuery;

        private static IModifierQuery _setNewSuperUserQuery = Update<tstestcategory>.Set
            .Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// For example, a category with ID 7 gets its name, description, type and author
        /// overwritten, in that order, on the row where TSTESTCATEGORYNUM is 7.
        /// </summary>
        private static IModifierQuery _updateCategoryQuery = Update<tstestcategory>.Set
            .Column(tstestcategory.Columns.TSCATEGORYNAME).Equals.Value
            .Column(tstestcategory.Columns.TSCATEGORYDESC).Equals.Value
            .Column(tstestcategory.Columns.TSCATEGORYTYPE).Equals.Value
            .Column(tstestcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(tstestcategory.Columns.TSTESTCATEGORYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The user filter sits in the inner join's ON clause, which for an inner join acts like a
        /// WHERE. The result is one row per category linked to the user, carrying every category
        /// column plus that user's CATEGORYPRIV.
        /// </summary>
        private static IQuery _getTestCategoriesForUserQuery = Select
            .Columns(tstestcategory.Columns.All, tsugxtestcategory.Columns.CATEGORYPRIV)
            .From<tstestcategory>(null)
                .InnerJoin<tsugxtestcategory>(null).On
                    .Column(tsugxtestcategory.Columns.TSTESTCATEGORYNUM).Equals.Column(tstestcategory.Columns.TSTESTCATEGORYNUM)
                        .And.Column(tsugxtestcategory.Columns.USERNUM).Equals.Value
            .EndQuery;
    }
}
