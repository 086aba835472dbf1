using Meldanix.Common;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// A wrapper class around the Enterprise Content Management (ECM) Core SDK, specifically
    /// for accessing configuration such as keyword types.
    /// </summary>
    public sealed class CoreConfigurationWrapper : ICoreConfigurationWrapper
    {
        /// <summary>
        /// Represents a source of data, commonly a database.
        /// </summary>
        private readonly IDataSource _dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreConfigurationWrapper"/> class.
        /// </summary>
        /// <param name="dataSource">
        /// Represents the source of data, commonly a database.
        /// </param>
        public CoreConfigurationWrapper(IDataSource dataSource)
        {
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));

            _dataSource = dataSource;
        }

        /// <summary>
        /// Get the keyword type name for the specified keyword type ID,
        /// <paramref name="keywordTypeID"/>, in the derived implementation.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        public string GetKeywordTypeName(long keywordTypeID)
        {
            // An unknown keyword type gives an empty string rather than null, so callers cannot
            // tell it apart from a type whose name is empty.
            return KeywordType.FromID(_dataSource.Name, keywordTypeID)?.Name ?? string.Empty;
        }
    }
}
