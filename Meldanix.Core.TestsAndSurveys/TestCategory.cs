/*
 * Wraps a tstestcategory row as a test category with typed properties. Every lookup, save and
 * user-assignment call goes through a data access object built per call by the factory in
 * TestCategoryDataAccessRegistry, for the session's or the category's data source. Save chooses
 * between insert and update from the category Type, promoting New categories to Enabled. Through
 * ILockable the category identifies itself to LockManager by its ID and a fixed lock type, and
 * TryLock and TryUnlock wrap the manager's calls.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
    /// <summary>
    /// Defines a test category and its essential data attributes.
    /// </summary>
    [ElementClass(ElementSerialization.SingleAttribute)]
	public class TestCategory : CoreDataObjectContainerDataSourceBased<tstestcategory>, IDataIndexed, IDataIndexedById, IDataIndexedByName, ILockable
	{
		public TestCategory()
		{
		}

		/// <summary>
		/// Adopts the given row as the backing data object.
		/// </summary>
		public TestCategory(tstestcategory testCategory)
		{
			this.dataObject = testCategory;
		}

		/// <summary>
		/// Builds a data access object for this category's data source on every call.
		/// </summary>
		public List<TCUser> GetAssignedUsers()
		{
			return TestCategoryDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetAssignedUsers(this);
		}

		public long ID
		{
			get
			{
				return base.dataObject.tstestcategorynum;
			}
			set
			{
				base.dataObject.tstestcategorynum = value;
			}
		}

		public string Name
		{
			get
			{
				return base.dataObject.tscategoryname;
			}
			set
			{
				base.dataObject.tscategoryname = value;
			}
		}

		public string Description
		{
			get
			{
				return base.dataObject.tscategorydesc;
			}
			set
			{
				base.dataObject.tscategorydesc = value;
			}
		}

		/// <summary>
		/// Stored as a long, which the getter casts straight to the enum, so a value with no
		/// matching member comes back as an unnamed enum value.
		/// </summary>
		public TestCategoryType Type
		{
			get
			{
				return (TestCategoryType) base.dataObject.tscategorytype;
			}
			set
			{
				base.dataObject.tscategorytype = (long) value;
			}
		}

		public long AuthorID
		{
			get
			{
				return base.dataObject.authornum;
			}
			set
			{
				base.dataObject.authornum = value;
			}
		}

		public static TestCategoryList GetTestCategories(Session session)
		{
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			return da.GetAllTestCategoriesForUser(session.User);
		}

        public static bool DoesUserHavePrivilegesToTestCategories(string dataSourceName, long userID)
        {
            var da = TestCategoryDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return da.DoesUserHavePrivilegesToTestCategories(userID);                        
        }

        public static Dictionary<TestCategory, TestCategoryPrivileges> GetTestCategoriesForUser(Session session)
        {
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            return da.GetTestCategoriesForUser(session);
        }

		public static Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCategories(Session session)
		{
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			return da.GetOtherSuperUserCateogories(session);
		}

		public static void SetNewSuperUser(Session session, long catID, long userID)
		{
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			da.SetNewSuperUserAsOwner(catID, userID);
		}

        public void AddUserWithAllPrivileges(long userID)
        {
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
            da.AddUserWithAllPrivileges(this, userID);            
        }

        public void AssignUsers(List<TCUser> users)
        {
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
            da.SaveAssignedUsers(this, users);
        }

		/// <summary>
		/// A category whose Type is New is switched to Enabled before the insert, so the stored row
		/// is Enabled and a later Save on the same object takes the update path. Any other type is
		/// updated. Both paths mark the object dirty first.
		/// </summary>
		public static void Save(Session session, TestCategory category)
		{
			if (category.Type == TestCategoryType.New)
			{
				ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
				category.IsNew = true;
				category.IsDirty = true;
				category.Type = TestCategoryType.Enabled;
				da.InsertCategory(category);
            }
            else
            {
				ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
				category.IsNew = false;
                category.IsDirty = true;
                da.UpdateCategory(category);
            }
        }

		/// <summary>
		/// Explicit ILockable members: the lock key is the category ID, and the lock type is the
		/// same for all test categories.
		/// </summary>
		long ILockable.LockKeyID
		{
			get
			{
				return ID;
			}
		}

		LockType ILockable.LockType
		{
			get
			{
				return LockType.TestsAndSurveysTestCategory;
			}
		}

		DateTime ILockable.LockTime
		{
			get
			{
				// Reports the current local time on each read, not a stored lock time.
				return DateTime.Now;
			}
		}

		/// <summary>
		/// Returns true only when LockManager accepts the request and reports LockObtained. The out
		/// values are copied from the item the manager returns, so they hold whatever state it
		/// reported even when false is returned.
		/// </summary>
		public bool TryLock(Session session, out long userID, out LockStatus lockStatus)
		{

			var LM = new LockManager(session);
			LockableItem item;
			var isLocked = false;
			if (LM.TryLock(new LockableItem(session, this), out item)
				&& item.LockStatus == LockStatus.LockObtained)
			{
				isLocked = true;
			}

			lockStatus = item.LockStatus;
			userID = item.UserID;

			return isLocked;
		}

		public bool TryUnlock(Session session)
		{
			var LM = new LockManager(session);
			var item = new LockableItem(session, this);
			// Sets the lock type on the item explicitly before asking the manager to release it.
			item.LockType = ((ILockable)this).LockType;

			var result = LM.TryUnlock(item);

			if (result)
			{
				return true;
			}

			// On failure, ThrowOptionalApplicationException is called with DoNotLog; false is
			// returned only when that call does not throw.
			CommonCoreGuard.ThrowOptionalApplicationException("Could not unlock Test Category #(" + this.ID + ").", FailureOptions.DoNotLog);
			return false;
		}

		public static TestCategory FromID(string dataSourceName, long ID)
		{
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(dataSourceName);
			return da.GetTestCategoryByID(ID);
        }

        /// <summary>
        /// Unlike FromID, it passes the session user, so the data layer looks up the category in
        /// that user's context.
        /// </summary>
        public static TestCategory GetUserTestCategory(Session session, long ID)
        {
			ITestCategoryDataAccess da = TestCategoryDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			return da.GetTestCategoryByID(session.User, ID);
		}
    }
}
