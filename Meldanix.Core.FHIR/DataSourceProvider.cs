using Meldanix.Common;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Provides data source information
    /// </summary>
    public sealed class DataSourceProvider : IDataSource
    {
        /// <summary>
        /// The data source name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceProvider"/> class.
        /// </summary>
        /// <param name="name">
        /// The data source name.
        /// </param>
        public DataSourceProvider(string name)
        {
            // A null, empty or whitespace name is rejected here, so every consumer that reads Name
            // can pass it on as a data source key without checking it again.
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));

            // The name is fixed at construction and cannot change for the life of the instance.
            Name = name;
        }
    }
}
