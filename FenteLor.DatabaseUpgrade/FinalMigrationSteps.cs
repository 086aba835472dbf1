using System;
using System.Reflection;
using Meldanix.ADCU.Migration;
using FenteLor.Common;


namespace FenteLor.DatabaseUpgrade
{
    /// <summary>
    /// Dynamically executes steps after Schema Migration is complete.
    /// </summary>
    internal class FinalMigrationSteps
    {
        /// <summary>
        /// This method Executes each step that needs to be run after the schema is migrated.
        /// </summary>
        /// <param name="postMigrationBuilder"></param>
        internal void Execute(PostMigrationBuilder postMigrationBuilder)
        {
            ExecuteEulaEvent(postMigrationBuilder);
        }

        /// <summary>
        /// Writes a new EULA event record for the current FenteLor.dll version
        /// </summary>
        /// <param name="builder"></param>
        internal void ExecuteEulaEvent(PostMigrationBuilder builder)
        {
            // The version recorded is that of the assembly holding eulaevents, not of the running
            // application.
            var assemlby = Assembly.GetAssembly(typeof(eulaevents));
            var assemblyName = assemlby.GetName();

            var eulaEvent = new EULAEvent(builder.DatabaseContext, assemblyName.Version);

            // Inserts only when this version is not yet accepted and no initialised row exists, so
            // repeated runs never add a second row.
            if (!eulaEvent.IsAcceptedForThisVersion() && !eulaEvent.DoesInitilizedRowExist())
            {
                //This should be the only spot in the codebase that you should be calling this method.
                eulaEvent.InsertEulaEvent();
            }
        }
    }
}
