/*
 * Runs question category reads and writes against one named data source. The factory builds a data
 * access object bound to that name, and most methods run one prebuilt static query through a new
 * data operation, binding their arguments in order. Category rows are inserted whole or updated by
 * column. Link rows in tsugxqcategory pair a user with a category and a privilege number; assigned
 * users are saved by deleting every link for the category and then inserting one per user. Results
 * are mapped into QuestionCategory, QCUser or dictionaries for the callers in QuestionCategory.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Schema = FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
    /// <summary>
    /// Default factory, used when the registry has none; nothing is cached between calls.
    /// </summary>
    internal class QuestionCategoryDataAccessFactory : IQuestionCategoryDataAccessFactory
    {
        public IQuestionCategoryDataAccess Create(string dataSource)
        {
            // Each call returns a new instance bound to the given data source.
            return new QuestionCategoryDataAccess(dataSource);
        }
    }

    internal class QuestionCategoryDataAccess : DataAccessBase, IQuestionCategoryDataAccess
    {
        /// <summary>
        /// Kept so GetAssignedUsers can fetch the cached user list for the same data source.
        /// </summary>
        private string _dataSourceName;
        public QuestionCategoryDataAccess(string dataSourceName): base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        #region Update Queries

        #region Insert Update Question Category Queries

        /// <summary>
        /// Does nothing unless IsNew is set, so a caller must flag the category as new first, as
        /// QuestionCategory.Save does.
        /// </summary>
        public void InsertCategory(QuestionCategory category)
        {
            // insert the category question
            if (category.IsNew)
            {
                NewDataOperation().Insert(category);
            }
        }

        /// <summary>
        /// Skips the write unless IsDirty is set.
        /// </summary>
        public void UpdateCategory(QuestionCategory category)
        {
            if (category.IsDirty)
            {
                // Update Category fields
                var dop = NewDataOperation();
                var whereClause = new WhereClause();
                // The row is matched by category ID; the ID column itself is never written.
                whereClause.Add(Schema.tsqcategory.Columns.TSQCATEGORYNUM, category.ID);
                // Only these three columns are written, so any other column on the row keeps its
                // stored value.
                var columns = new string[]
                {
                    Schema.tsqcategory.Columns.TSCATEGORYNAME,
                    Schema.tsqcategory.Columns.TSCATEGORYDESC,
                    Schema.tsqcategory.Columns.AUTHORNUM
                };
                dop.Update(category, whereClause, columns);
            }
        }

        #endregion Insert Update Question Category Queries

        #region assigning category to Users Queries
        /// <summary>
        /// Values bind in the order they appear: the new author number first, then the category
        /// number to match.
        /// </summary>
        private static IModifierQuery<Schema.tsqcategory> _setNewSuperUser = Meldanix.Data.Update<Schema.tsqcategory>.Set
            .Column(Schema.tsqcategory.Columns.AUTHORNUM).Equals.Value
            .Where.Column(Schema.tsqcategory.Columns.TSQCATEGORYNUM).Equals.Value.EndQuery;
        public void SetNewSuperUserAsOwner(long catID, long userID)
        {
            // Argument order matches the query: userID fills the author column, catID the where
            // clause.
            NewDataOperation().Execute(_setNewSuperUser, userID, catID);
        }

        /// <summary>
        /// Joins each category to its author account and takes one value, a user number to leave
        /// out; rows whose author has the SuperUser user type are also left out.
        /// </summary>
        private static IQuery _getOtherSuperUserCategories = 
            Select.Columns(
                    Schema.tsqcategory.Columns.TSQCATEGORYNUM, Schema.tsqcategory.Columns.TSCATEGORYNAME,
                    Schema.useraccount.Columns.USERNUM, Schema.useraccount.Columns.USERNAME
                )
                  .From<Schema.tsqcategory>().InnerJoin<Schema.useraccount>().On.Column(Schema.tsqcategory.Columns.AUTHORNUM).Equals
                            .Column(Schema.useraccount.Columns.USERNUM)
                  .Where.Column(Schema.useraccount.Columns.USERNUM).NotEquals.Value
                            .And.Column(Schema.useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.SuperUser)
                  .EndQuery;
							
		/// <summary>
		/// Gets other superuser categories
		/// </summary>
        public Dictionary<Tuple<long,string>,List<Tuple<long,string>>> GetOtherSuperUserCateogories(Session session)
        {
            // The bound value is the session user's ID, so that user's own categories never
            // appear.
            var data = NewDataOperation().ExecuteList(_getOtherSuperUserCategories, session.User.ID);
            Dictionary<Tuple<long,string>, List<Tuple<long,string>>> list = new Dictionary<Tuple<long,string>, List<Tuple<long,string>>>();
            foreach (var row in data)
            {
                var cat = row.GetDataObject<Schema.tsqcategory>();
                var user = row.GetDataObject<Schema.useraccount>();
                // Rows are grouped by author; for example rows (category 5 "A", user 9) and
                // (category 6 "B", user 9) yield one key for user 9 with the list [(5, "A"), (6,
                // "B")], since tuples compare by value.
                var key = new Tuple<long, string>(user.usernum, user.username);
                List<Tuple<long, string>> items;
                if (!list.TryGetValue(key, out items))
                {
                    items = new List<Tuple<long, string>>();
                    items.Add(new Tuple<long, string>(cat.tsqcategorynum, cat.tscategoryname));
                    list.Add(key, items);
                }
                else
                {
                    items.Add(new Tuple<long, string>(cat.tsqcategorynum, cat.tscategoryname));
                    list[key] = items;
                }
            }
            return list;
        }
        #endregion assigning category to Users Queries

        #endregion

        #region Select Queries

        #region Business Layer

        #region Question Category

        /// <summary>
        /// No filter, so every category in the data source is returned regardless of author.
        /// </summary>
        private static IQuery _getAllQuestionCategories
            = Select.From<Schema.tsqcategory>().EndQuery;
            
		/// <summary>
		/// Gets all Question Categories
		/// </summary>
		public QuestionCategoryList GetQuestionCategories()
        {
			return NewDataOperation().ExecuteListAs<QuestionCategoryList>(_getAllQuestionCategories);
        }

        /// <summary>
        /// Matches on the author column, not on the user link table.
        /// </summary>
        private static IQuery _getUserQuestionCategories 
            = Select.From<Schema.tsqcategory>().Where.Column(Schema.tsqcategory.Columns.AUTHORNUM).Equals.Value.EndQuery;
        private static IQuery _getQuestionCategoryByID 
            = Select.From<Schema.tsqcategory>().Where.Column(Schema.tsqcategory.Columns.TSQCATEGORYNUM).Equals.Value.EndQuery;

        /// <summary>
		/// Gets Question Category By ID
		/// </summary>
        public QuestionCategory GetQuestionCategoryByID(long ID)
        {
			return NewDataOperation().ExecuteAs<QuestionCategory>(_getQuestionCategoryByID, ID);
        }

		/// <summary>
		/// Gets the Question Categories authored by the session's user
		/// </summary>
		public QuestionCategoryList GetQuestionCategories(Session session)
        {
			// Returns only categories authored by the session user; categories assigned to them
			// through link rows come from GetUserQuestionCategories instead.
			return NewDataOperation().ExecuteListAs<QuestionCategoryList>(_getUserQuestionCategories, session.User.ID);
        }
        #endregion Question Category

        #region assigning category to Users Queries

        private static IQuery _getQuestionCategoryUsers 
            = Select.From<Schema.tsugxqcategory>().Where.Column(Schema.tsugxqcategory.Columns.TSQCATEGORYNUM).Equals.Value.EndQuery;
        
		/// <summary>
		/// Gets Assigned Users To Question Category
		/// </summary>
		public List<QCUser> GetAssignedUsers(QuestionCategory category)
		{
			var link = NewDataOperation().ExecuteList<Schema.tsugxqcategory>(_getQuestionCategoryUsers, category.ID);
			var users = new List<QCUser>();
            // Users are looked up in the cached active user list, so a link to a user missing from
            // that list is skipped and not returned.
            UserInfoList uiList = UserInfoList.GetCachedUserInfo(_dataSourceName).ActiveUsers;
			foreach (var l in link)
			{
				var user = uiList.Find(l.usernum);
                if (user != null)
                {
					// The privilege is stored as a long and cast through int to the enum.
					var qcuser = new QCUser(user, (QuestionCategoryPrivileges)(int)l.categorypriv);
					users.Add(qcuser);
				}
			}
			return users;
		}

		/// <summary>
		/// Counts link rows for one user whose privilege is above zero, so links holding zero do
		/// not count as access.
		/// </summary>
		private static IQuery _getQuestionCategoryUserWithPrivs
            = Select.Columns(Schema.tsugxqcategory.Columns.USERNUM.SQLCountOf())
                  .From<Schema.tsugxqcategory>()
                  .Where.Column(Schema.tsugxqcategory.Columns.USERNUM).Equals.Value
                    .And.Column(Schema.tsugxqcategory.Columns.CATEGORYPRIV).GreaterThan.ConstantValue(0)
                  .EndQuery;
		/// <summary>
		/// Whether the user has privileges to any question category
		/// </summary>
		public bool DoesUserHavePrivilegesToQuestionCategories(long userID)
		{
			// True when at least one such link row exists.
			return NewDataOperation().Execute(_getQuestionCategoryUserWithPrivs, userID).GetSqlCount(Schema.tsugxqcategory.Columns.USERNUM).Value > 0;
		}

		/// <summary>
		/// Assigns user with full privileges to category.
		/// </summary>
		public void AddUserWithAllPrivileges(QuestionCategory category, long userID)
		{
			// The row is flagged new and dirty so that Insert writes it as a new link.
			var tsugxqcateogry = new Schema.tsugxqcategory()
			{
				tsqcategorynum = category.ID,
				usernum = userID,
                categorypriv = 7,
				IsNew = true,
				IsDirty = true
			};
            Insert(tsugxqcateogry);
		}
        /// <summary>
        /// Removes every link row for one category, whatever its user.
        /// </summary>
        private static IModifierQuery<Schema.tsugxqcategory> _deleteUsersForCategory =
            Meldanix.Data.Delete<Schema.tsugxqcategory>.Where.Column(Schema.tsugxqcategory.Columns.TSQCATEGORYNUM).Equals.Value.EndQuery;
		/// <summary>
		/// Saves assigned users to category, removes old users and assigns new users.
		/// </summary>
		/// <param name="users">The users with their privileges for the category.</param>
		public void SaveAssignedUsers(QuestionCategory category, List<QCUser> users)
        {
            //Clear out users from category.
            NewDataOperation().Execute(_deleteUsersForCategory, category.ID);
			//Insert all the new users for the category.
			foreach (var us in users)
			{
				// Each user gets a new link row, with its privileges enum stored as a long.
				var tsugxqcateogry = new Schema.tsugxqcategory()
				{
					tsqcategorynum = category.ID,
					usernum = us.ID,
					categorypriv = (long)us.Privileges,
					IsNew = true,
					IsDirty = true
				};
				Insert(tsugxqcateogry);
			}
		}

        /// <summary>
        /// The user number sits in the join condition, so only categories with a link row for that
        /// user are returned, each carrying that link's privilege.
        /// </summary>
        private static IQuery _getQuestionCategoriesForUser
            = Select.Columns(Schema.tsqcategory.Columns.All, Schema.tsugxqcategory.Columns.CATEGORYPRIV)
                  .From<Schema.tsqcategory>()
                  .InnerJoin<Schema.tsugxqcategory>().On
                             .Column(Schema.tsugxqcategory.Columns.TSQCATEGORYNUM)
                          .Equals.Column(Schema.tsqcategory.Columns.TSQCATEGORYNUM)
                  .And.Column(Schema.tsugxqcategory.Columns.USERNUM)
                                .Equals.Value
                  .EndQuery;
        /// <summary>
        /// Gets only question categories assigned to user.
        /// </summary>
        public Dictionary<QuestionCategory,QuestionCategoryPrivileges> GetUserQuestionCategories(Session session)
        {
            // Bound to the session user's ID.
            var data = NewDataOperation().ExecuteList(_getQuestionCategoriesForUser, session.User.ID);
            var returner = new Dictionary<QuestionCategory, QuestionCategoryPrivileges>();
            foreach (var row in data)
            {
                // A new QuestionCategory wraps the category part of each row and serves as the
                // dictionary key.
                QuestionCategory category = new QuestionCategory(row.GetDataObject<Schema.tsqcategory>());
                Schema.tsugxqcategory justPriv = row.GetDataObject<Schema.tsugxqcategory>();
                // The link's stored privilege is cast through int to the enum, as in
                // GetAssignedUsers.
                returner.Add(category, (QuestionCategoryPrivileges)(int)justPriv.categorypriv);
            }
            return returner;
		}
        #endregion assigning category to Users Queries

        #endregion Business Layer

        #endregion
    }
}
