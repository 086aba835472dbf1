/*
 * Declares tsqcategory reads, inserts and updates, and tsugxqcategory user-assignment reads,
 * inserts and deletes. It also declares owner and privilege queries keyed by user and category
 * IDs.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IQuestionCategoryContext
    {
        IEnumerable<tsqcategory> GetQuestionCategories();

        tsqcategory GetQuestionCategoryByID(long id);

        bool InsertCategory(tsqcategory category);

        long UpdateCategory(tsqcategory category);

        IEnumerable<tsugxqcategory> GetAssignedUsers(long id);

        long GetQuestionCategoryUserWithPrivilages(long userID);

        bool InsertQuestionCategoryUser(tsugxqcategory qsUser);

        long DeleteQuestionCategoryUser(long id);

        IEnumerable<tsqcategory> GetUserQuestionCategoriesByID(long id);

        /// <summary>
        /// Takes userID before catID. Both are long, so swapped arguments still compile.
        /// </summary>
        long SetNewSuperUserAsOwner(long userID, long catID);

        IEnumerable<AggregateDataObject> GetOtherSuperUserCateogories(long userID, long userType);

        IEnumerable<AggregateDataObject> GetUserQuestionCategories(long userID);
    }
}
