using System;
using System.Collections.Generic;

using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;

using sc = FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
	[Meldanix.Types.Emit.ElementClassAttribute(Meldanix.Types.Emit.ElementSerialization.AsDirectData)]
	public class QuestionCategory : CoreDataObjectContainerDataSourceBased<sc.tsqcategory>, IDataIndexed, IDataIndexedById,
        ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ILockable
    {

		public QuestionCategory()
        {
        }

		public QuestionCategory(sc.tsqcategory dObject)
        {
			this.dataObject = dObject;
		}


		public long ID
        {
			get { return this.dataObject.tsqcategorynum; }
			set { this.dataObject.tsqcategorynum = value; }
		}

		public string Name
        {
			get { return this.dataObject.tscategoryname; }
			set { this.dataObject.tscategoryname = value; }
		}

		public string Description
        {
			get { return this.dataObject.tscategorydesc; }
			set { this.dataObject.tscategorydesc = value; }
		}

		public long AuthorID
        {
			get { return this.dataObject.authornum; }
			set { this.dataObject.authornum = value; }
		}

		public List<QCUser> GetAssignedUsers()
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(this.DataSourceName).GetAssignedUsers(this);
		}

		public void AssignUsers(List<QCUser> users)
        {
			QuestionCategoryDataAccessRegistry.Instance.GetService().Create(this.DataSourceName).SaveAssignedUsers(this,users);
		}

		public void AddUserWithAllPrivileges(long userID)
        {
			QuestionCategoryDataAccessRegistry.Instance.GetService().Create(this.DataSourceName).AddUserWithAllPrivileges(this,userID);
		}

		public static void Save(Session session, QuestionCategory category)
        {
            // An ID of zero marks a category that has never been saved, so it is inserted; any
            // other ID updates the existing row.
            if (category.ID == 0)
            {
                var dataAccess = QuestionCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                // InsertCategory only writes when IsNew is set, so this flag must be set before
                // the call or nothing is inserted.
                category.IsNew = true;
                category.IsDirty = true;

                dataAccess.InsertCategory(category);
            }
            else
            {
                var dataAccess = QuestionCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                category.IsNew = false;
                // UpdateCategory skips the write unless IsDirty is true, so every update is forced
                // through regardless of earlier state.
                category.IsDirty = true;

                dataAccess.UpdateCategory(category);
            }
        }

		/// <summary>
		/// The key is the author's user number and name, and each value lists that author's
		/// category numbers and names.
		/// </summary>
		public static Dictionary<Tuple<long, string>, List<Tuple<long,string>>> GetOtherSuperUserCategories(Session session)
        {
			 return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetOtherSuperUserCateogories(session);
        }
        
		public static QuestionCategoryList GetQuestionCategories(Session session)
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetQuestionCategories(session);
		}

		/// <summary>
		/// Each category is paired with the privileges the session user holds on it through the
		/// user-to-category link table.
		/// </summary>
		public static Dictionary<QuestionCategory, QuestionCategoryPrivileges> GetQuestionCategoriesForUser(Session session)
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetUserQuestionCategories(session);
		}

		/// <summary>
		/// Ownership is transferred by rewriting the category's author number; the user assignments
		/// are left as they are.
		/// </summary>
		public static void SetNewSuperUser(Session session, long catID, long userID)
		{
			QuestionCategoryDataAccessRegistry.Instance.GetService()
					.Create(session.DataSourceName).SetNewSuperUserAsOwner(catID, userID);
		}

		/// <summary>
		/// Returns every category in the data source, unlike the session overload which returns
		/// only those the session user authored.
		/// </summary>
		public static QuestionCategoryList GetQuestionCategories(string datasourceName)
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(datasourceName).GetQuestionCategories();
		}

		public static bool DoesUserHavePrivilegesToQuestionCategories(string dataSourceName, long userID)
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(dataSourceName).DoesUserHavePrivilegesToQuestionCategories(userID);
		}

		public static QuestionCategory FromID(string dataSourceName, long ID)
        {
			return QuestionCategoryDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetQuestionCategoryByID(ID);
		}

		#region ILockable Members

		/// <summary>
		/// Tries to signify to other sessions, if possible, that the specified session is currently
		/// utilizing this instance.
		/// </summary>
		/// <param name="session">The session trying to acquire the item.</param>
		/// <param name="userID">The ID of the user locking this object (the ID of a user
		/// from a different session that has a lock on this object).</param>
		/// <param name="lockStatus">The status of the existing lock.</param>
		/// <returns>True if the lock was acquired; false if there was a lock and it could not be acquired.</returns>
		public bool TryLock(Session session, out long userID, out LockStatus lockStatus)
		{
			bool lockAcquired = false;

			Meldanix.Core.LockManager lockmgr = new Meldanix.Core.LockManager(session);
			LockableItem existingLock;
			// The lock counts as acquired only when the manager succeeds and reports no existing
			// lock; a success that finds someone else's lock still returns false.
			if (lockmgr.TryLock(new LockableItem(session, this), out existingLock))
			{
				if (existingLock.LockStatus == LockStatus.NoLock)
				{
					lockAcquired = true;
				}
			}
			// The status and user of any existing lock are always passed back, so callers can
			// report who holds the category.
			lockStatus = existingLock.LockStatus;
			userID = existingLock.UserID;
			return lockAcquired;
		}

        /// <summary>
        /// Attempt to unlock this object within the specified session.
        /// </summary>
		/// <param name="session">The session trying to acquire the item.</param>
		/// <returns>True if the lock was released; otherwise, false.</returns>
		public bool TryUnlock(Session session)
		{
			Meldanix.Core.LockManager lockmgr = new Meldanix.Core.LockManager(session);
			LockableItem lockInfo = new LockableItem(session, this);
			// The lock type is set explicitly so the release matches the QuestionCategory lock key
			// taken by TryLock.
			lockInfo.LockType = LockType.QuestionCategory;
			if (lockmgr.TryUnlock(lockInfo))
			{
				return true;
			}
			// A failed unlock is logged through the guard, and false is returned if the guard does
			// not throw.
			CommonCoreGuard.ThrowOptionalApplicationException("Could not unlock Question Category #(" + this.ID + ").", FailureOptions.WriteToLog);
			return false;
		}

		/// <summary>
		/// A unique key for the storage of this lock.
		/// </summary>
		long ILockable.LockKeyID
		{
			get
			{
				// The category ID is the lock key, so a category with ID zero shares one key with
				// every other unsaved category.
				return this.ID;
			}
		}

		/// <summary>
		/// The type of lock, for this lock. This can be used to separate locks further.
		/// </summary>
		LockType ILockable.LockType
		{
			get
			{
				return LockType.QuestionCategory;
			}
		}

		/// <summary>
		/// The time associated with this item's lock.
		/// </summary>
		DateTime ILockable.LockTime
		{
			get
			{
				// Reports the current time at each read, so the lock time is the moment it is
				// asked for, not when the lock was taken.
				return DateTime.Now;
			}
		}

		#endregion
	}

	/// <summary>
	/// Pairs a user with the privileges that user holds on one category; ID and Name come from the
	/// user record.
	/// </summary>
	[Meldanix.Types.Emit.ElementClassAttribute(Meldanix.Types.Emit.ElementSerialization.Directly)]
	public class QCUser : DataObjectContainer<sc.tsugxqcategory>
	{
		private UserInfo _user;
		private QuestionCategoryPrivileges _privileges;

        public QCUser(UserInfo user, QuestionCategoryPrivileges privileges) 
		{
			_user = user;
			_privileges = privileges;
		}

		public long ID
		{
			get { return _user.ID; }
		}
		public string Name
		{
			get { return _user.Name; }
		}

		public QuestionCategoryPrivileges Privileges
		{
			get { return _privileges; }
		}
	}

    public class QuestionCategoryList : DataObjectList<QuestionCategory>
    {
        public QuestionCategoryList()
        {
        }

    }
}
