using Meldanix.Data;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// Extends PostMigrationContext with column options; only code in this assembly can construct
    /// it, and both flags start false until set.
    /// </summary>
    public class PostCreationContext : PostMigrationContext
    {
        /// <summary>
        /// Represents the context directly after SQL database is created.
        /// </summary>
        internal PostCreationContext(DatabaseContext databaseContext, LoggingAdapter logger) : base(databaseContext, logger)
        {
        }

        /// <summary>
        /// Indicates whether the column/string that will be created should be stored with 2 bytes per character.
        /// </summary>
        public bool Unicode { get; set; }
        /// <summary>
        /// Indicates whether the column that will be created should be a 64 bit integer.
        /// </summary>
        public bool Use64BitIntegers { get; set; }
    }
}
