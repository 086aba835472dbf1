using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents a list of Category.
    /// </summary>
    public class CategoryList : List<Category>
    {
        /// <summary>
        /// Find a category by its ID.
        /// </summary>
        /// <param name="categoryId">ID of the category to find.</param>
        /// <returns>The corresponding category, or null if it does not exist.</returns>
        public Category Find(long categoryId)
        {
            // This calls the base List.Find predicate overload and returns the first category with
            // that ID, or null when none matches.
            return Find(c => c.ID == categoryId);
        }
    }
}
