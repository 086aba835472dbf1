using Meldanix.Data.DataOperation;
using Microsoft.Extensions.Logging;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Class used to provide additional options when initializing a <see cref="DatabaseContext"/>
    /// </summary>
    public sealed class DatabaseContextOptions
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DatabaseContextOptions"/>
        /// </summary>
        public DatabaseContextOptions()
        {
            // Created once and never replaced, so CommandTimeout always reads and writes the same
            // CommandTimeout object.
            Timeout = new CommandTimeout();
        }

        /// <summary>
        /// Gets or sets the command timeout, in seconds, for any operations initialized using this
        /// <see cref="DatabaseContext"/>
        /// </summary>
        /// <remarks>
        /// A value of 0, the default, indicates that there is no limit and the operation should only be canceled manually.
        /// </remarks>
        public int CommandTimeout
        {
            // Forwards to Timeout, so setting it through either path is seen by both.
            get { return Timeout.Timeout; }
            set { Timeout.Timeout = value; }
        }

        internal CommandTimeout Timeout { get; }

        // These aren't public because we don't want to expose the internals of the library quite yet
        internal OnBaseDatabaseOptions OnBaseDatabaseOptions { get; set; }
        /// <summary>
        /// Left null unless set inside the library; readers must allow for that.
        /// </summary>
        internal ILogger Logger { get; set; }
    }
}
