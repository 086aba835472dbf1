using System;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// Holds a custom query ID or name.
    /// </summary>
    public class TestDataCustomQuery
    {
        /// <summary>
        /// Gets the name of the query.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets a value indicating whether query was created by name.
        /// </summary>
        public bool ByName => StringUtils.IsNotNullOrEmpty(Name);

        /// <summary>
        /// Gets the id of the query.
        /// </summary>
        public long Id { get; }

        /// <summary>
        /// Gets a value indicating whether query was created by value.
        /// </summary>
        public bool ById => Id > 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestDataCustomQuery"/> class.
        /// </summary>
        /// <param name="customQuery">The string that represents the custom query. Can be the name or ID of the query.</param>
        public TestDataCustomQuery(string customQuery)
        {
            // Empty or null input leaves both Name null and Id 0, so IsValid returns false.
            if (StringUtils.IsNotNullOrEmpty(customQuery))
            {
                // Any string that parses as a 64-bit integer is taken as an id, so a query named
                // "42" is treated as id 42. A zero or negative number sets Id but leaves ById and
                // IsValid false.
                if (Int64.TryParse(customQuery, out long queryId))
                {
                    Id = queryId;
                }
                else
                {
                    Name = customQuery;
                }
            }
        }

        /// <summary>
        /// Gets the query identifier.
        /// </summary>
        /// <returns>The identifier which corresponds to the query.</returns>
        public string GetQueryIdentifier() => ById ? Id.ToString() : Name;

        /// <summary>
        /// Determines if this instance is valid.
        /// </summary>
        /// <returns>True if the query has a name or an id.</returns>
        public bool IsValid()
        {
            return StringUtils.IsNotNullOrEmpty(Name) || Id > 0;
        }
    }
}
