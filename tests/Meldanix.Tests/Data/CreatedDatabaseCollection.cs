using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The test classes that use the created database share one: the database is made once for
    /// the run, since making it anew ends the connections the earlier classes pooled.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class CreatedDatabaseCollection : ICollectionFixture<CreatedDatabase>
    {
        public const string Name = "Created database";
    }
}
