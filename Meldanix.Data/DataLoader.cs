/*
 * Base for loaders that turn one DatabaseReader into a single result of type T, each subclass
 * keeping the checked Logger from construction.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    internal abstract class DataLoader<T>
    {
        protected Logger Logger
        {
            get;
        }

        protected DataLoader(Logger logger)
        {
            Guard.VerifyArgumentNotNull(logger, "logger");
            Logger = logger;
        }

        internal abstract T Load(DatabaseReader reader);
    }
}
