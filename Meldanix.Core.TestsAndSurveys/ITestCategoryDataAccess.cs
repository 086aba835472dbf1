/*
 * Declares storage operations for test categories: lookup by ID, optionally scoped to a user,
 * listing a user's categories, inserting and updating, and managing assigned users and their
 * privileges. GetTestCategoriesForUser pairs each category with its TestCategoryPrivileges flags.
 * Ownership can be handed to another super user.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
    public interface ITestCategoryDataAccess
    {
        void AddUserWithAllPrivileges(TestCategory category, long userID);
        void SaveAssignedUsers(TestCategory category, List<TCUser> users);
        TestCategory GetTestCategoryByID(long ID);
        TestCategory GetTestCategoryByID(User user, long ID);
        TestCategoryList GetAllTestCategoriesForUser(User user);
        List<TCUser> GetAssignedUsers(TestCategory category);
        bool DoesUserHavePrivilegesToTestCategories(long userID);
        Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(Session session);
        void SetNewSuperUserAsOwner(long catID, long userID);

        // New for 10.4. For us to use the SDK objects
        Dictionary<TestCategory, TestCategoryPrivileges> GetTestCategoriesForUser(Session session);
        void InsertCategory(TestCategory category);
        void UpdateCategory(TestCategory category);
    }
}
