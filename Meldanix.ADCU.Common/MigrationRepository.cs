/*
 * Reads and writes rows of the migration tracking table through one DatabaseContext, against which
 * every query and command here runs. Prebuilt static queries are executed with positional values.
 * LoadMigrationObject finds a migration by name, or else inserts a new row stamped with the
 * database's own time and user and marked InitiatedMigration. UpdateStepCompleted moves a row to a
 * new status only when its stored step matches the expected one, while the count and
 * last-completed queries report progress. Most members are virtual, so a subclass can replace any
 * database call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.DatabaseTableFactory;
using static Meldanix.ADCU.Migration.migration.Columns;

namespace Meldanix.ADCU.Common
{

	internal class MigrationRepository
	{
		/// <summary>
		/// Guard rejects a null context, so members built through this constructor can rely on
		/// DatabaseContext being set.
		/// </summary>
		internal MigrationRepository(DatabaseContext context)
		{
			Guard.VerifyArgumentNotNull(context, nameof(context));
			DatabaseContext = context;
		}

		/// <summary>
		/// Leaves DatabaseContext null, so a subclass built this way must override every member it
		/// calls that reads the context.
		/// </summary>
		protected MigrationRepository()
		{ }


		internal virtual DatabaseContext DatabaseContext { get; }

		/// <summary>
		/// The single aggregate row is read back by the same COUNT expression used in the select
		/// list, so both must stay in step.
		/// </summary>
		internal virtual long? GetCountOfCompletedRows()
		{
			return DatabaseContext.Execute(_countOfCompletedRows)
				.SingleOrDefault().GetSqlCount(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf());
		}

		internal virtual long? GetCountOfLockedRows()
		{
			return DatabaseContext.Execute(_countOfLockedRows)
				.SingleOrDefault().GetSqlCount(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf());
		}

		/// <summary>
		/// An existing row found by migration.Name wins; a new row is inserted only when none
		/// exists, so repeated calls do not duplicate rows.
		/// </summary>
		internal virtual void LoadMigrationObject(Migration.DatabaseMigration migration)
		{
			var currentMigrationRecord = this.GetMigrationByName(migration.Name);
			if (currentMigrationRecord != null)
			{
				migration.MigrationObject = currentMigrationRecord;
				return;
			}

			PopulateInitalMigrationObject(migration);
		}

		private static readonly Meldanix.Data.StaticQuery.IQuery _selectMigrationBaseOnMigrationName =
			Meldanix.Data.StaticQuery.Select
				.Columns(
					MIGRATIONNAME,
					STEPCOMPLETED)
				.From<Migration.migration>()
				.Where.Column(MIGRATIONNAME)
					.Equals.Value
			.EndQuery;

		/// <summary>
		/// The name fills the query's Value placeholder; no match gives null, and more than one row
		/// with that name makes SingleOrDefault throw.
		/// </summary>
		protected virtual Migration.migration GetMigrationByName(string name)
		{
			return DatabaseContext.Execute(_selectMigrationBaseOnMigrationName, name)
				.SingleOrDefault()?.GetDataObject<Migration.migration>();
		}

		/// <summary>
		/// Name and description are copied from the migration's current MigrationObject, so it must
		/// already be set. The date and user come from the database rather than the local machine.
		/// </summary>
		internal void PopulateInitalMigrationObject(Migration.DatabaseMigration migration)
		{
			var dataObject = new Migration.migration
			{
				migrationname = migration.MigrationObject.migrationname,
				migrationdescription = migration.MigrationObject.migrationdescription,
				migrationdate = GetDatabaseDateTimeOffset(),
				databaseuser = GetDatabaseUser(),
				stepcompleted = Migration.MigrationStatus.InitiatedMigration
			};

			DatabaseContext.Insert(dataObject);
			migration.MigrationObject = dataObject;
		}

		internal virtual DateTimeOffset GetDatabaseDateTimeOffset()
		{
			return DatabaseContext.GetDatabaseDateTimeOffset();
		}

		internal virtual string GetDatabaseUser()
		{
			return DatabasePropertiesCache.GetCurrentLoggedUser(DatabaseContext);
		}

		internal virtual bool DoesMigrationTableExist()
		{
			return TableFactory.DoesTableExist(DatabaseContext, (new Migration.migration()).TableDefinition);
		}

		internal virtual DatabaseBuilder CreateBuilder()
		{
			return DatabaseBuilderFactory.Create(DatabaseContext);
		}

		private static readonly Meldanix.Data.StaticQuery.IQuery _countOfCompletedRows =
			Meldanix.Data.StaticQuery.Select
				.Columns(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf())
				.From<Migration.migration>()
				.Where.Column(STEPCOMPLETED)
					.Equals.ConstantValue(Migration.MigrationStatus.PostMigrationCompleted)
			.EndQuery;

		private static readonly Meldanix.Data.StaticQuery.IQuery _countOfLockedRows =
			Meldanix.Data.StaticQuery.Select
				.Columns(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf())
				.From<Migration.migration>()
				.Where.Column(STEPCOMPLETED)
					.Equals.ConstantValue(Migration.MigrationStatus.InProgress)
			.EndQuery;

		/// <summary>
		/// Keeps rows whose name matches migrateto* and whose step is PostMigrationCompleted, and
		/// sorts them by date descending so the newest comes first.
		/// </summary>
		private static readonly Meldanix.Data.StaticQuery.IQuery _getLastCompletedMigration =
			Meldanix.Data.StaticQuery.Select
					.Columns(MIGRATIONNAME)
				.From<Migration.migration>()
				.Where.MAXROWCOUNT(1)
					.And.Column(MIGRATIONNAME).Like.ConstantValue("migrateto*")
					.And.Column(STEPCOMPLETED).Equals.ConstantValue(Migration.MigrationStatus.PostMigrationCompleted)
				.OrderDescendingBy.Column(MIGRATIONDATE)
			.EndQuery;

		internal virtual string GetLastCompletedMigrationName() =>
			DatabaseContext.Execute(_getLastCompletedMigration)
				.Select(x => x.GetDataObject<Migration.migration>())
				.FirstOrDefault()
				?.migrationname;

		/// <summary>
		/// Returns null when nothing is missing. Otherwise duplicates are dropped ignoring case, so
		/// ["ALTER", "alter", "CREATE"] gives "Missing privilege(s): ALTER, CREATE".
		/// </summary>
		internal virtual StringBuilder CheckRequiredPrivileges(DatabaseBuilder databaseBuilder)
		{
			var missingPrivileges = ExecuteCheckPrivileges(databaseBuilder);

			if (missingPrivileges.Any())
			{
				var privChecker = true;
				var privileges = new StringBuilder();
				privileges.Append("Missing privilege(s): ");

				foreach (var p in missingPrivileges.Distinct(StringComparer.OrdinalIgnoreCase))
				{
					if (privChecker)
					{
						privileges.Append(p + "");
						privChecker = false;
					}
					else
					{
						privileges.Append(", " + p);
					}
				}

				return privileges;
			}
			return null;
		}

		protected virtual IEnumerable<string> ExecuteCheckPrivileges(DatabaseBuilder databaseBuilder)
		{
			databaseBuilder.CheckRequiredPrivileges(out var missingPrivileges);
			return missingPrivileges;
		}

		/// <summary>
		/// Its three Value placeholders are, in order, the new step, the migration name and the
		/// expected current step.
		/// </summary>
		private static Meldanix.Data.IModifierQuery _updateMigrationWhereMigrationNameAndStepIsEqual =
			Meldanix.Data.Update<Migration.migration>.Set
				.Column(STEPCOMPLETED).Equals.Value
				.Where.Column(MIGRATIONNAME).Equals.Value
					.And.Column(STEPCOMPLETED).Equals.Value
			.EndQuery;

		/// <summary>
		/// Because the current step is part of the WHERE clause, zero rows updated means either the
		/// name is absent or its stored step differs from currentMigrationStatus, and false is
		/// returned in both cases.
		/// </summary>
		internal virtual bool UpdateStepCompleted(long newMigrationStatus, Migration.DatabaseMigration databaseMigration, long currentMigrationStatus)
		{
			var rowsUpdated = DatabaseContext.Execute(_updateMigrationWhereMigrationNameAndStepIsEqual,
											newMigrationStatus, databaseMigration.Name, currentMigrationStatus);

			if (rowsUpdated == 0)
				return false;

			return true;
		}

		internal virtual DatabaseTransaction ObtainTransaction()
		{
			return DatabaseContext.BeginTransaction();
		}

		internal virtual bool HasOpenTransaction()
		{
			return DatabaseContext.HasOpenTransaction;
		}

		private static readonly Meldanix.Data.StaticQuery.IQuery _countOfNotCompletedRows =
			Meldanix.Data.StaticQuery.Select
				.Columns(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf())
				.From<Migration.migration>()
				.Where.Column(STEPCOMPLETED)
					.NotEquals.ConstantValue(Migration.MigrationStatus.PostMigrationCompleted)
			.EndQuery;

		/// <summary>
		/// Counts every row not at PostMigrationCompleted, so both InitiatedMigration and
		/// InProgress rows are included.
		/// </summary>
		internal virtual long? GetCountOfNotCompletedRows()
		{
			return DatabaseContext.Execute(_countOfNotCompletedRows)
				.SingleOrDefault().GetSqlCount(Migration.migration.Columns.MIGRATIONNAME.SQLCountOf());
		}

		/// <summary>
		/// The scope groups the two name tests, so the row limit and the completed-status test
		/// apply to both. Unlike _getLastCompletedMigration, this query also accepts the initial
		/// creation row.
		/// </summary>
		private static readonly Meldanix.Data.StaticQuery.IQuery _getLastCompletedMigrationNameAndDate =
			Meldanix.Data.StaticQuery.Select
					.Columns(MIGRATIONNAME, MIGRATIONDATE)
				.From<Migration.migration>()
				.Where.BeginScope
					.Column(MIGRATIONNAME)
						.Like.ConstantValue("migrateto*")
						.Or.Column(MIGRATIONNAME)
						.Equals.ConstantValue("Initial Database Creation")
					.EndScope.And.MAXROWCOUNT(1)
					.And.Column(STEPCOMPLETED).Equals.ConstantValue(Migration.MigrationStatus.PostMigrationCompleted)
				.OrderDescendingBy.Column(MIGRATIONDATE)
			.EndQuery;

		internal virtual Migration.migration GetLastCompletedMigration()
		{
			return DatabaseContext.Execute(_getLastCompletedMigrationNameAndDate)
				.Select(x => x.GetDataObject<Migration.migration>())
				.FirstOrDefault();
		}

		private static readonly Meldanix.Data.StaticQuery.IQuery _getMigrationsInTimeRange =
			Meldanix.Data.StaticQuery.Select
					.Columns(MIGRATIONNAME)
				.From<Migration.migration>()
				.Where.Column(MIGRATIONDATE).LessThanEquals.Value
					.And.Column(MIGRATIONDATE).GreaterThanEquals.Value
				.OrderAscendingBy.Column(MIGRATIONDATE)
			.EndQuery;

		/// <summary>
		/// The window is one day back and includes both ends. For example, an upper bound of 12:00
		/// gives 12:00 on the previous day. Values are passed upper first, matching the order of
		/// the LessThanEquals and GreaterThanEquals placeholders.
		/// </summary>
		internal virtual IEnumerable<Migration.migration> GetMigrationsFromWithin24Hours(DateTimeOffset upperEndofRange)
		{
			var lowerEndofRange = upperEndofRange.AddDays(-1);
			return DatabaseContext.Execute(_getMigrationsInTimeRange, upperEndofRange, lowerEndofRange)
				.Select(x => x.GetDataObject<Migration.migration>());
		}

		private const string _initialMigrationName = "Initial Database Creation";
		/// <summary>
		/// A null, blank or exactly matching (case-sensitive) name maps to the fixed migrateto name
		/// below; any other name is returned unchanged.
		/// </summary>
		internal string IsInitialMigration(string migrationName)
		{
			if (string.IsNullOrWhiteSpace(migrationName) ||
					string.Equals(migrationName, _initialMigrationName))
			{
				return "migrateto202002441";
			}

			return migrationName;
		}
	}
}
