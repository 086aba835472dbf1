/*
 * Checks which migrations a database upgrade would run after a given last completed migration. The
 * test reaches the loader's non-public LoadMigrations method by reflection and returns only the
 * migration names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor.Common;
using Meldanix.ADCU.Migration;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class MigrationLoaderTests
    {
        // The loader is the schema's own (internal); the database upgrade calls LoadMigrations.
        private static List<string> LoadAfter(string lastCompleted)
        {
            var loader = new FenteLorMigrationFactory().GetMigrationLoader();
            // LoadMigrations is non-public, so it is found by reflection as an instance method.
            var load = loader.GetType().GetMethod("LoadMigrations", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                return ((IEnumerable<DatabaseMigration>)load.Invoke(loader, new object[] { lastCompleted })).Select(m => m.Name).ToList();
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the inner exception, so callers see the loader's own exception type
                // rather than the reflection wrapper.
                throw e.InnerException;
            }
        }

        [Fact]
        public void UpgradeRunsTheMigrationsAfterTheLastCompletedInNameOrder()
        {
            // migrateto2023034652 is marked pending, so it is not run.
            Assert.Equal(new[] { "migrateto2023034642", "migrateto2023034651" }, LoadAfter("migrateto2023024641"));
            // When the last completed migration is the newest runnable one, nothing is left to
            // run.
            Assert.Empty(LoadAfter("migrateto2023034651"));
            // A last completed name the loader does not know makes it throw instead of returning a
            // list.
            Assert.Throws<InvalidOperationException>(() => LoadAfter("migrateto1999"));
        }
    }
}
