/*
 * Declares data access for test categories and their user links: single and bulk insert of
 * tsugxtestcategory rows, and deletion of a category's users. It also covers category lookups by
 * ID, owner or user, super user changes, and insert or update of a category.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITestCategoryContext
    {
        bool InsertTsugxtestcategory(tsugxtestcategory tsUser);

        /// <summary>
        /// Takes a List, so many links are inserted in one call, unlike InsertTsugxtestcategory,
        /// which takes one.
        /// </summary>
        bool BulkInsertTsugxtestcategory(List<tsugxtestcategory> tsUser);

        long DeleteUsersForCategory(long categoryID);

        tstestcategory GetTestCategoryByID(long ID);

        tstestcategory GetOwnerCategoryByID(long ID, long UserID);

        IEnumerable<tstestcategory> GetAllTestCategoriesForUser(long UserID);

        IEnumerable<tsugxtestcategory> GetTestCategoryUsers(long categoryID);

        long GetTestCategoryUserWithPrivsCount(long userID);

        IEnumerable<AggregateDataObject> GetOtherSuperUserCategories(long UserID, long External);

        long SetNewSuperUser(long catID, long userID);

        IEnumerable<AggregateDataObject> GetTestCategoriesForUser(long UserID);

        bool Inserttstestcategory(tstestcategory category);

        long UpdateCategory(tstestcategory category);
    }
}
