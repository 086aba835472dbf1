/*
 * Provides a base for database migrations that adapts the library's migration hooks to this
 * program's own builder types and keeps the stored schema version numbers current. The sealed
 * Migration override wraps the library builder and calls the derived Migration. The sealed
 * PostMigration runs the final steps when flagged, then the derived UpdateSchemaVersion, then
 * replays the derived Migration to update new columns, and then runs the derived PostMigration and
 * ExecuteAlways. The version helpers read the current value, write conditionally on it and throw
 * when nothing is found or changed.
 */
using Meldanix.ADCU;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor.Common;
using System;
using System.Linq;
namespace FenteLor.DatabaseUpgrade
{
    internal abstract class OnBaseDatabaseMigration : DatabaseMigration
    {
        private static readonly IQuery _selectLicenseTable =
            Select.Columns(licensetable.Columns.DBVERSION)
                .From<licensetable>()
                .EndQuery;

        /// <summary>
        /// The update only matches a row whose dbversion still equals the value just read, so a
        /// change made between the read and the write leaves no row updated.
        /// </summary>
        private static readonly IModifierQuery _updateLicenseTableVersion =
            Update<licensetable>
                .Set.Column(licensetable.Columns.DBVERSION).Equals.Value
                .Where.Column(licensetable.Columns.DBVERSION).Equals.Value
                .EndQuery;

        private static readonly IQuery _selectDBSectionVersion =
            Select.Columns(dbsection.Columns.DBVERSION)
                .From<dbsection>()
                .Where.Column(dbsection.Columns.DBSECTIONNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Same conditional update as for licensetable, restricted to one section number.
        /// </summary>
        private static readonly IModifierQuery _updateDBSectionVersion =
            Update<dbsection>
                .Set.Column(dbsection.Columns.DBVERSION).Equals.Value
                .Where.Column(dbsection.Columns.DBVERSION).Equals.Value
                .And.Column(dbsection.Columns.DBSECTIONNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// When true, PostMigration runs FinalMigrationSteps before anything else.
        /// </summary>
        internal bool IsFinalMigration { get; set; }

        protected OnBaseDatabaseMigration(string migrationName, string migrationDescription)
            : base(migrationName, migrationDescription)
        {
        }

        /// <summary>
        /// Called from PostMigration with the post-migration context; the two version helpers below
        /// can be used to implement it.
        /// </summary>
        internal abstract void UpdateSchemaVersion(DatabaseContext context);
        /// <summary>
        /// Runs twice: once in the migration phase with an OnBaseMigrationBuilder, and again in
        /// PostMigration with a NewColumnMigrationBuilder, so an override must work with either
        /// builder.
        /// </summary>
        internal virtual void Migration(IOnBaseMigrationBuilder builder)
        {
        }

        internal virtual void PostMigration(IOnBasePostMigrationBuilder builder)
        {
        }

        /// <summary>
        /// Runs last in PostMigration, after the derived PostMigration.
        /// </summary>
        internal virtual void ExecuteAlways(DatabaseContext context)
        {
        }

        /// <summary>
        ///     OnBaseMigrations should not change object security.  Otherwise the database schema can get out of sync with the
        ///     security seeding after previous migrations have been executed.
        /// </summary>
        /// <param name="securityBuilder"></param>
        protected sealed override void GrantObjectPrivileges(DatabaseSecurityBuilder securityBuilder)
        {
            FenteLorBase.GetSecurityInfo(securityBuilder);
        }

        internal void UpdateMainSchemaVersion(DatabaseContext context, string version)
        {
            // Takes dbversion from the first row; the value is null if the table is empty or the
            // column is null.
            var originalVersion = context.Execute(_selectLicenseTable)
                .Select(x => x.GetDataObject<licensetable>()).FirstOrDefault()?.dbversion;

            if (originalVersion == null)
            {
                throw new InvalidOperationException(
                    "Could not retrieve the current dbversion from dranerel.licensetable");
            }

            // The parameters bind in order: new version, then old version. A result of zero is
            // treated as a failed update.
            if (context.Execute(_updateLicenseTableVersion, version, originalVersion) == 0)
                throw new InvalidOperationException("Unable to update the new dbversion in dranerel.licensetable");
        }

        internal void UpdateProductizedSchemaVersion(DatabaseContext context, DatabaseSchema.DBSection dBSection,
            string version)
        {
            // The main version lives in licensetable rather than dbsection, so it is rejected
            // here.
            if (dBSection == DatabaseSchema.DBSection.Main)
                throw new InvalidOperationException(
                    "Unable to update the main schema version.  See the UpdateMainSchemaVersion method");

            // The enum value cast to long is used as the section number filter.
            var originalVersion = context.Execute(_selectDBSectionVersion, (long)dBSection)
                .Select(x => x.GetDataObject<dbsection>()).FirstOrDefault()?.dbversion;

            if (originalVersion == null)
            {
                throw new InvalidOperationException(
                    "Could not retrieve the current dbversion from dranerel.dbsection");
            }

            // The parameters bind in order: new version, old version, section number.
            if (context.Execute(_updateDBSectionVersion, version, originalVersion, (long)dBSection) == 0)
                throw new InvalidOperationException("Could not update to the new dbsection version");
        }

        protected sealed override void Migration(MigrationBuilder migrationBuilder)
        {
            IOnBaseMigrationBuilder onBaseMigrationBuilder = new OnBaseMigrationBuilder(migrationBuilder);
            Migration(onBaseMigrationBuilder);
        }

        protected sealed override void PostMigration(PostMigrationBuilder migrationBuilder)
        {
            if (IsFinalMigration)
            {
                var finalMigrationSteps = new FinalMigrationSteps();
                finalMigrationSteps.Execute(migrationBuilder);
            }

            // The version is written before the new-column updates and the derived post-migration
            // steps run.
            UpdateSchemaVersion(migrationBuilder.DatabaseContext);

            NewColumnMigrationBuilder migrationBuilderForNewColumns = new NewColumnMigrationBuilder();
            // Replays the derived Migration only to collect its new columns, which the next line
            // then applies.
            Migration(migrationBuilderForNewColumns);
            migrationBuilderForNewColumns.UpdateNewColumns(migrationBuilder.DatabaseContext);

            PostMigration(new OnBasePostMigrationBuilder(migrationBuilder));
            ExecuteAlways(migrationBuilder.DatabaseContext);
        }
    }
}
