using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Database context for question category dependent operations.
    /// </summary>
    public class QuestionCategoryContext : IQuestionCategoryContext
    {
        /// <summary>
        /// Read once when the static queries are built, so changing it later has no effect on the
        /// privilege query.
        /// </summary>
        private static long categoryPriv = 0;

        /// <summary>
        /// Two placeholders in order: the user number to exclude, then the user type to exclude;
        /// argument order in GetOtherSuperUserCateogories must match.
        /// </summary>
        private static IQuery _getOtherSuperUserCategories
            // SELECT tsqcategory.tsqcategorynum, tsqcategory.tscategoryname, useraccount.usernum, useraccount.username
            // FROM tsqcategory
            // INNER JOIN useraccount ON tsqcategory.authornum = useraccount.usernum
            // WHERE usernum != @p1
            //      AND usertype != @p2
            = Select.Columns(tsqcategory.Columns.TSQCATEGORYNUM,
                             tsqcategory.Columns.TSCATEGORYNAME,
                             useraccount.Columns.USERNUM,
                             useraccount.Columns.USERNAME)
           .From<tsqcategory>()
               .InnerJoin<useraccount>()
                   .On.Column(tsqcategory.Columns.AUTHORNUM).Equals.Column(useraccount.Columns.USERNUM)
           .Where.Column(useraccount.Columns.USERNUM).NotEquals.Value
               .And.Column(useraccount.Columns.USERTYPE).NotEquals.Value
          .EndQuery;

        private static IQuery _getAllQuestionCategories
            // SELECT *
            // FROM tsqcategory
            = Select.From<tsqcategory>()
            .EndQuery;

        private static IQuery _getUserQuestionCategories
            // SELECT *
            // FROM tsqcategory
            // WHERE authornum = @p1
            = Select.From<tsqcategory>()
            .Where.Column(tsqcategory.Columns.AUTHORNUM).Equals.Value
          .EndQuery;

        private static IQuery _getQuestionCategoryByID
            // SELECT *
            // FROM tsqcategory
            // WHERE tsqcategorynum = @p1
            = Select.From<tsqcategory>()
          .Where.Column(tsqcategory.Columns.TSQCATEGORYNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Returns the assignment rows linking users to one category.
        /// </summary>
        private static IQuery _getQuestionCategoryUsers
            // SELECT *
            // FROM tsugxqcategory
            // WHERE tsqcategorynum = @p1
            = Select.From<tsugxqcategory>()
          .Where.Column(tsugxqcategory.Columns.TSQCATEGORYNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Removes every user assignment for the category at once; callers re-add the wanted users
        /// afterwards.
        /// </summary>
        private static IModifierQuery _deleteUsersForCategory
            // DELETE
            // FROM tsugxqcategory
            // WHERE tsqcategorynum = @p1
            = Delete<tsugxqcategory>.Where
            .Column(tsugxqcategory.Columns.TSQCATEGORYNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Counts only rows whose privilege value is above zero, so plain assignments without
        /// rights are not counted.
        /// </summary>
        private static IQuery _getQuestionCategoryUserWithPrivs
            // SELECT COUNT(usernum) AS count
            // FROM tsugxqcategory
            // WHERE usernum = @p1 AND categorypriv > 0
            = Select.Columns(tsugxqcategory.Columns.USERNUM.SQLCountOf())
                .From<tsugxqcategory>()
            .Where.Column(tsugxqcategory.Columns.USERNUM).Equals.Value
                .And.Column(tsugxqcategory.Columns.CATEGORYPRIV).GreaterThan.ConstantValue(categoryPriv)
          .EndQuery;

        /// <summary>
        /// The user filter sits in the join condition; with an inner join this acts like a WHERE
        /// filter and yields only categories assigned to the user.
        /// </summary>
        private static IQuery _getQuestionCategoriesForUser
            // SELECT tsqcategory.*
            //       ,tsugxqcategory.categorypriv
            // FROM tsqcategory INNER JOIN tsugxqcategory
            //              ON tsugxqcategory.tsqcategorynum = tsqcategory.tsqcategorynum AND
            //                 tsugxqcategory.usernum = @p1
            = Select.Columns(tsqcategory.Columns.All, tsugxqcategory.Columns.CATEGORYPRIV)
                .From<tsqcategory>()
               .InnerJoin<tsugxqcategory>()
                   .On.Column(tsugxqcategory.Columns.TSQCATEGORYNUM).Equals.Column(tsqcategory.Columns.TSQCATEGORYNUM)
                 .And.Column(tsugxqcategory.Columns.USERNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Placeholders bind in order: new author number first, category number second.
        /// </summary>
        private static IModifierQuery _setNewSuperUser
            //    UPDATE tsqcategory
            //       SET authornum = @p1
            //     WHERE tsqcategorynum = @p2
            = Update<tsqcategory>.Set
            .Column(tsqcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(tsqcategory.Columns.TSQCATEGORYNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Four placeholders in order: name, description, author, then category number;
        /// UpdateCategory passes them in this order.
        /// </summary>
        private static IModifierQuery _updateCategory
            // 	UPDATE tsqcategory
            //     	SET tscategoryname = @p1, tscategorydesc = @p2, authornum = @p3
            //	WHERE tsqcategorynum = @p4
            = Update<tsqcategory>.Set
            .Column(tsqcategory.Columns.TSCATEGORYNAME).Equals.Value.Column(tsqcategory.Columns.TSCATEGORYDESC).Equals.Value
            .Column(tsqcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(tsqcategory.Columns.TSQCATEGORYNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Provided by the creator and shared; not disposed here.
        /// </summary>
        private DatabaseContext _context;

        internal QuestionCategoryContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a new QuestionCategoryContext with the specified data source name
        /// </summary>
        /// <param name="dataSourceName">The data source name to use to connect to the database</param>
        /// <returns>The database context</returns>
        public static IQuestionCategoryContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create a new QuestionCategoryContext context using an existing database context.
        /// </summary>
        /// <param name="context">The existing database context.</param>
        /// <returns>The QuestionCategoryContext.</returns>
        public static IQuestionCategoryContext Create(DatabaseContext context)
        {
            return new QuestionCategoryContext(context);
        }

        /// <summary>
        /// Gets all questions categories.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<tsqcategory> GetQuestionCategories()
        {
            return _context.Execute(_getAllQuestionCategories)
                .Select(x => x.GetDataObject<tsqcategory>());
        }

        /// <summary>
        /// Gets question category by ID.
        /// </summary>
        /// <returns></returns>
        public tsqcategory GetQuestionCategoryByID(long ID)
        {
            // An unknown ID yields null through FirstOrDefault.
            return _context.Execute(_getQuestionCategoryByID, ID)
                .Select(x => x.GetDataObject<tsqcategory>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Inserts a category.
        /// </summary>
        /// <returns></returns>
        public bool InsertCategory(tsqcategory category)
        {
            return _context.Insert(category);
        }

        /// <summary>
        /// Updates a category.
        /// </summary>
        /// <returns></returns>
        public long UpdateCategory(tsqcategory category)
        {
            // Returns the row count from Execute; zero means no category had that number.
            return _context.Execute(_updateCategory, category.tscategoryname, category.tscategorydesc, category.authornum, category.tsqcategorynum);
        }

        /// <summary>
        /// Gets the users for the specified category.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<tsugxqcategory> GetAssignedUsers(long id)
        {
            return _context.Execute(_getQuestionCategoryUsers, id)
                .Select(x => x.GetDataObject<tsugxqcategory>());
        }

        /// <summary>
        /// Gets count of user question categories with greater rights.
        /// </summary>
        /// <returns></returns>
        public long GetQuestionCategoryUserWithPrivilages(long userID)
        {
            // A COUNT query always yields one row, so FirstOrDefault is not null here; the count
            // is zero when nothing matches.
            return _context.Execute(_getQuestionCategoryUserWithPrivs, userID)
                .FirstOrDefault().GetSqlCount(tsugxqcategory.Columns.USERNUM).Value;
        }

        /// <summary>
        /// Inserts a user for a question category.
        /// </summary>
        /// <returns></returns>
        public bool InsertQuestionCategoryUser(tsugxqcategory qsUser)
        {
            return _context.Insert(qsUser);
        }

        /// <summary>
        /// Deletes users from question category.
        /// </summary>
        /// <param name="ID">The question category ID.</param>
        /// <returns></returns>
        public long DeleteQuestionCategoryUser(long ID)
        {
            // The ID is the category number, not a user number; every user of that category is
            // removed.
            return _context.Execute(_deleteUsersForCategory, ID);
        }

        /// <summary>
        /// Gets all user created question categories.
        /// </summary>
        /// <param name="id">The user ID.</param>
        /// <returns></returns>
        public IEnumerable<tsqcategory> GetUserQuestionCategoriesByID(long id)
        {
            return _context.Execute(_getUserQuestionCategories, id)
                .Select(x => x.GetDataObject<tsqcategory>());
        }

        /// <summary>
        /// Sets the new super user as the owner.
        /// </summary>
        /// <param name="userID">The user ID for the new user.</param>
        /// <param name="catID">The question category ID for the category to set new owner.</param>
        /// <returns></returns>
        public long SetNewSuperUserAsOwner(long userID, long catID)
        {
            // Argument order must match the query: user first, then category.
            return _context.Execute(_setNewSuperUser, userID, catID);
        }

        /// <summary>
        /// Gets other super users question categories.
        /// </summary>
        /// <param name="userID">The user ID for the new user.</param>
        /// <param name="userType">The user type.</param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetOtherSuperUserCateogories(long userID, long userType)
        {
            // Excludes the given user and the given user type.
            return _context.Execute(_getOtherSuperUserCategories, userID, userType);
        }

        /// <summary>
        /// Gets the question categories for user.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetUserQuestionCategories(long userID)
        {
            // Each aggregate carries the category columns plus that user's categorypriv value.
            return _context.Execute(_getQuestionCategoriesForUser, userID);
        }

       
    }
}
