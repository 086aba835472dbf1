/*
 * Declares storage operations for question categories: listing them with or without a session,
 * fetching one by ID, inserting and updating, and managing which users are assigned to a category
 * and whether a user holds privileges. Ownership of a category can be moved to another super user.
 * GetUserQuestionCategories maps each category to its QuestionCategoryPrivileges flag set.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
    public interface IQuestionCategoryDataAccess
    {
        QuestionCategoryList GetQuestionCategories();

        QuestionCategory GetQuestionCategoryByID(long ID);

        void InsertCategory(QuestionCategory category);

        void UpdateCategory(QuestionCategory category);

        List<QCUser> GetAssignedUsers(QuestionCategory category);

        bool DoesUserHavePrivilegesToQuestionCategories(long userID);

        void AddUserWithAllPrivileges(QuestionCategory category, long userID);

        void SaveAssignedUsers(QuestionCategory category, List<QCUser> users);

        QuestionCategoryList GetQuestionCategories(Session session);

        void SetNewSuperUserAsOwner(long catID, long userID);

        Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(Session session);

        // New for 10.4. For us to use the SDK objects

        Dictionary<QuestionCategory, QuestionCategoryPrivileges> GetUserQuestionCategories(Session session);
    }
}
