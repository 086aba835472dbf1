using Meldanix.Data.Tables.Comparers;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	/// <summary>
	/// Collects the WHERE items as deferred factories, so columns are resolved against whichever
	/// TableMap is passed to Build, and only then.
	/// </summary>
	sealed class WhereClauseBuilder
	{
		internal WhereClauseBuilder(Logger logger)
		{
			_logger = logger;
		}

		/// <summary>
		/// Defines the opening parenthesis.
		/// </summary>
		internal WhereClauseBuilder AddBeginScope()
		{
			// Each "(" is counted so that Build can reject unbalanced scopes. Only the totals are
			// compared, not their order, so ") (" still passes.
			_whereItems.Add(c => BeginScope.Instance);
			_leftParenthesisCount++;
			return this;
		}

		/// <summary>
		/// Defines the closing parenthesis.
		/// </summary>
		internal WhereClauseBuilder AddEndScope()
		{
			// This is the counterpart of the count kept for "(" in AddBeginScope. Build throws if
			// the two totals differ.
			_whereItems.Add(c => EndScope.Instance);
			_rightParenthesisCount++;
			return this;
		}

		/// <summary>
		/// Defines the 'AND' clause.
		/// </summary>
		internal WhereClauseBuilder AddAndConnector()
		{
			_whereItems.Add(c => AndConnector.Instance);
			return this;
		}

		/// <summary>
		/// Defines the 'OR' clause.
		/// </summary>
		internal WhereClauseBuilder AddOrConnector()
		{
			_whereItems.Add(c => OrConnector.Instance);
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the equals clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with equals, equals column, or equals value.
		/// </remarks>
		internal WhereClauseBuilder AddEqualsCondition(DatabaseColumn databaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			// Aliasing is resolved inside the factory rather than now, because the TableMap is
			// only known at Build time. The same builder can therefore produce clauses for
			// different maps.
			_whereItems.Add(c =>
			{
				var whereColumn = getAliasedWhereColumn(c, databaseColumn);
				return new ColumnEqualsCondition(whereColumn, isCaseInsensitive);
			});
			return this;
		}

		/// <summary>
		/// Defines a condition where the columns flag is not set.
		/// </summary>
		internal WhereClauseBuilder AddFlagNotSetCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new FlagNotSetCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the greater than clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with greater than, greater than column, or greater than
		/// value.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnGreaterThanCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the greater than or equals clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with greater than or equals, greater than or equals
		/// column, or equals value.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanOrEqualsCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnGreaterThanEqualsCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines a condition where the columns flag has been set.
		/// </summary>
		internal WhereClauseBuilder AddHasFlagSetCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new HasFlagSetCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the in clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with in column, in value, in query, not in query, not
		/// in, or in values.
		/// </remarks>
		internal WhereClauseBuilder AddInCondition(DatabaseColumn databaseColumn, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnInCondition(getAliasedWhereColumn(c, databaseColumn), isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines a condition of column not being equal to null.
		/// </summary>
		internal WhereClauseBuilder AddIsNotNullCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnIsNotNullCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines a condition of column being neither null nor empty.
		/// </summary>
		internal WhereClauseBuilder AddIsNotNullOrEmptyCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnIsNotNullOrEmptyCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines a condition of column being equal to null.
		/// </summary>
		internal WhereClauseBuilder AddIsNullCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnIsNullCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines a condition of column being null or empty.
		/// </summary>
		internal WhereClauseBuilder AddIsNullOrEmptyCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnIsNullOrEmptyCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the less than clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with less than, less than column, or less than value.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnLessThanCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the less than or equals clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with less than or equals, less than or equals column, or
		/// less than or equals value.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanOrEqualsCondition(DatabaseColumn databaseColumn)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnLessThanEqualsCondition(getAliasedWhereColumn(c, databaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the like clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with like value.
		/// </remarks>
		internal WhereClauseBuilder AddLikeCondition(DatabaseColumn databaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnLikeCondition(getAliasedWhereColumn(c, databaseColumn), isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the not equals clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with not equals, not equals column, or not equals value.
		/// </remarks>
		internal WhereClauseBuilder AddNotEqualsCondition(DatabaseColumn databaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnNotEqualsCondition(getAliasedWhereColumn(c, databaseColumn), isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the not in clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with not in query, not in values, in column, in value,
		/// or in values.
		/// </remarks>
		internal WhereClauseBuilder AddNotInCondition(DatabaseColumn databaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnNotInCondition(getAliasedWhereColumn(c, databaseColumn), isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the left hand side of the not like clause.
		/// </summary>
		/// <remarks>
		/// Follow this up with not like value.
		/// </remarks>
		internal WhereClauseBuilder AddNotLikeCondition(DatabaseColumn databaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));

			_whereItems.Add(c => new ColumnNotLikeCondition(getAliasedWhereColumn(c, databaseColumn), isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the equals clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddEqualsValueCondition(DatabaseColumn databaseColumn,
			object argumentValue, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			// Both null and DBNull are rejected here. A comparison against null has to be written
			// as an IS NULL condition instead.
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnEqualsValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines a condition where the columns flag is not set.
		/// </summary>
		internal WhereClauseBuilder AddFlagNotSetValueCondition(DatabaseColumn databaseColumn,
			object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new FlagNotSetValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the greater than clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanValueCondition(DatabaseColumn databaseColumn, object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnGreaterThanValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the greater than or equal to clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanOrEqualsValueCondition(DatabaseColumn databaseColumn,
			object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnGreaterThanEqualsValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines a condition where the columns flag has been set.
		/// </summary>
		internal WhereClauseBuilder AddHasFlagSetValueCondition(DatabaseColumn databaseColumn,
			object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new HasFlagSetValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the less than clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanValueCondition(DatabaseColumn databaseColumn, object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnLessThanValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the less than or equal to clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanOrEqualsValueCondition(DatabaseColumn databaseColumn,
			object argumentValue)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnLessThanEqualsValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the like clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddLikeValueCondition(DatabaseColumn databaseColumn,
			object argumentValue, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnLikeValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the not equals clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddNotEqualsValueCondition(DatabaseColumn databaseColumn, object argumentValue, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnNotEqualsValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the not like clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a constant value.
		/// </remarks>
		internal WhereClauseBuilder AddNotLikeValueCondition(DatabaseColumn databaseColumn, object argumentValue, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(argumentValue);

			_whereItems.Add(c => new ColumnNotLikeValueCondition(getAliasedWhereColumn(c, databaseColumn), argumentValue, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of a not in clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a subquery.
		/// </remarks>
		internal WhereClauseBuilder AddNotInQueryCondition(DatabaseColumn databaseColumn, ISubQueryBuilder builder)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			Guard.VerifyArgumentNotNull(builder, nameof(builder));

			_whereItems.Add(c =>
			{
				var whereColumn = getAliasedWhereColumn(c, databaseColumn);
				// The subquery is built anew on every Build against the same TableMap as the outer
				// clause. A multi-column SelectQuery throws at that point, not when it is added.
				return new ColumnNotInQueryCondition(whereColumn, createInSelectQuery(builder, c));
			});
			return this;
		}

		/// <summary>
		/// Defines the right hand side of an in clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a subquery.
		/// </remarks>
		internal WhereClauseBuilder AddInQueryCondition(DatabaseColumn databaseColumn, ISubQueryBuilder builder)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			Guard.VerifyArgumentNotNull(builder, nameof(builder));

			_whereItems.Add(c =>
			{
				var whereColumn = getAliasedWhereColumn(c, databaseColumn);
				return new ColumnInQueryCondition(whereColumn, createInSelectQuery(builder, c));
			});
			return this;
		}

		/// <summary>
		/// Only a SelectQuery is checked for its column count. Any other ISelectQuery returned by
		/// the builder passes through unchecked.
		/// </summary>
		static ISelectQuery createInSelectQuery(ISubQueryBuilder builder, TableMap tableMap)
		{
			var subQuery = builder.BuildSubQuery(tableMap);
			var selectQuery = subQuery as SelectQuery;
			// With one projected column the condition reads as "col IN (SELECT x ...)". With two
			// or more, QueryBuildingException is thrown.
			if (selectQuery != null && selectQuery.ProjectedColumns.Count > 1)
			{
				throw new QueryBuildingException("IN clause subqueries cannot contain more than one column");
			}
			return subQuery;
		}

		/// <summary>
		/// Defines the right hand side of a not exists clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a subquery.
		/// </remarks>
		internal WhereClauseBuilder AddNotExistsQueryCondition(ISubQueryBuilder builder)
		{
			Guard.VerifyArgumentNotNull(builder, nameof(builder));

			// An EXISTS subquery takes no column, so no alias resolution or column-count check
			// applies here.
			_whereItems.Add(c => new NotExistsCondition(builder.BuildSubQuery(c)));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of a exists clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a subquery.
		/// </remarks>
		internal WhereClauseBuilder AddExistsQueryCondition(ISubQueryBuilder builder)
		{
			Guard.VerifyArgumentNotNull(builder, nameof(builder));

			_whereItems.Add(c => new ExistsCondition(builder.BuildSubQuery(c)));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of a not in clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a list of values.
		/// </remarks>
		internal WhereClauseBuilder AddNotInValuesCondition(DatabaseColumn databaseColumn, InClauseList inClauseList, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			// A null list is rejected with the same message as a null value. An empty list is not
			// checked here.
			validateArgumentNotNull(inClauseList);

			_whereItems.Add(c => new ColumnNotInValuesCondition(getAliasedWhereColumn(c, databaseColumn), inClauseList, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of an in clause.
		/// </summary>
		/// <remarks>
		/// Use this when using a list of values.
		/// </remarks>
		internal WhereClauseBuilder AddInValuesCondition(DatabaseColumn databaseColumn, InClauseList inClauseList, bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn));
			validateArgumentNotNull(inClauseList);

			_whereItems.Add(c => new ColumnInValuesCondition(getAliasedWhereColumn(c, databaseColumn), inClauseList, isCaseInsensitive));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the equals clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			// The data-type check runs when the condition is added, using the unaliased columns. A
			// mismatch throws ArgumentException immediately, not at Build.
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				// Both sides are aliased first, so the self-comparison warning compares the
				// columns as they will appear in the query, table alias included.
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				// Comparing a column to itself only logs a warning. The condition is still added
				// and built.
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnEqualsColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn),
					isCaseInsensitive);
			});
			return this;
		}

		void warnIfColumnsAreTheSame(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			// The comparer is created with the All option, so every compared property must match
			// before the warning is logged.
			if (_columnComparer.Equals(lhsDatabaseColumn, rhsDatabaseColumn))
			{
				var message = "Unnecessary operation performed in WHERE clause." +
					" Column " + lhsDatabaseColumn.TableAlias + "." + lhsDatabaseColumn.Name + " is being compared to itself.";
				_logger.LogWarning(message);
			}
		}

		/// <summary>
		/// Defines the right hand side of the flag not set clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddFlagNotSetColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			// Unlike the other column-to-column conditions, the flag conditions never log a
			// self-comparison warning.
			_whereItems.Add(c => new FlagNotSetColumnCondition(getAliasedWhereColumn(c, lhsDatabaseColumn), getAliasedWhereColumn(c, rhsDatabaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the greater than clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnGreaterThanColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn));
			});
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the greater than or equal to clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddGreaterThanOrEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnGreaterThanEqualsColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn));
			});
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the flag set clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddHasFlagSetColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(c => new HasFlagSetColumnCondition(getAliasedWhereColumn(c, lhsDatabaseColumn), getAliasedWhereColumn(c, rhsDatabaseColumn)));
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the less than clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnLessThanColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn));
			});
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the less than or equal to clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddLessThanOrEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnLessThanEqualsColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn));
			});
			return this;
		}

		/// <summary>
		/// Defines the right hand side of the not equals clause.
		/// </summary>
		/// <remarks>
		/// Use this when using the value of another column.
		/// </remarks>
		internal WhereClauseBuilder AddNotEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn,
			bool isCaseInsensitive)
		{
			Guard.VerifyArgumentNotNull(lhsDatabaseColumn, nameof(lhsDatabaseColumn));
			Guard.VerifyArgumentNotNull(rhsDatabaseColumn, nameof(rhsDatabaseColumn));
			guardColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);

			_whereItems.Add(tableMap =>
			{
				var aliasedLhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(lhsDatabaseColumn);
				var aliasedRhsDatabaseColumn = tableMap.GetAliasedDatabaseColumn(rhsDatabaseColumn);
				warnIfColumnsAreTheSame(aliasedLhsDatabaseColumn, aliasedRhsDatabaseColumn);

				return new ColumnNotEqualsColumnCondition(
					castWhereColumn(aliasedLhsDatabaseColumn),
					castWhereColumn(aliasedRhsDatabaseColumn),
					isCaseInsensitive);
			});
			return this;
		}

		/// <summary>
		/// Resolves the column through the TableMap and then applies the WHERE-column rules in
		/// castWhereColumn.
		/// </summary>
		static IWhereColumn getAliasedWhereColumn(TableMap tableMap, DatabaseColumn column)
		{
			var aliasedDatabaseColumn = tableMap.GetAliasedDatabaseColumn(column);
			return castWhereColumn(aliasedDatabaseColumn);
		}

		static IWhereColumn castWhereColumn(DatabaseColumn aliasedDatabaseColumn)
		{
			// The cast comes first, so a column that is not an IWhereColumn fails there before its
			// alias is looked at.
			var whereColumn = Guard.CastDatabaseColumnTo<IWhereColumn>(aliasedDatabaseColumn, "Where Column");
			// A column carrying its own alias is rejected in a WHERE condition. A null or empty
			// Alias is accepted.
			if (!string.IsNullOrEmpty(aliasedDatabaseColumn.Alias))
			{
				throw new QueryBuildingException("Columns cannot be aliased in a WHERE condition unless referenced by an inline view.");
			}
			return whereColumn;
		}

		static void guardColumnDataTypes(DatabaseColumn databaseColumn, DatabaseColumn otherColumn)
		{
			// DataType is compared with "!=", so both sides need exactly the same type; compatible
			// types such as two numeric types still fail.
			if (databaseColumn.DataType != otherColumn.DataType)
			{
				throw new ArgumentException("The data type for " + databaseColumn.Name +
					" is different than for " + otherColumn.Name);
			}
		}

		internal WhereClause Build(TableMap tableMap)
		{
			Guard.VerifyArgumentNotNull(tableMap, nameof(tableMap));
			// Checked before any factory runs, so an unbalanced builder never resolves columns or
			// builds subqueries.
			if (_leftParenthesisCount != _rightParenthesisCount)
			{
				throw new InvalidOperationException("Parentheses in the query do not match");
			}
			var whereClause = new WhereClause();
			// When parameters are present, conditions that accept them are swapped for copies
			// holding constant values taken from the queue. Those copies are used in place of the
			// original items.
			bool hasDynamicParameters = _dynamicParameters != null && _dynamicParameters.Count > 0;
			// The following 2 variables are a state machine to determine
			// whether we need to remove a max row count place holder and whether
			// there should be an operator following a max row count.
			bool evaluateNextWhereItem = false;
			bool foundMaxRowCountPlaceHolder = false;
			// Items are produced and filtered in insertion order. The max-row-count trimming
			// relies on seeing the item that directly follows the placeholder.
			foreach (var whereItemFunc in _whereItems)
			{
				var whereItem = whereItemFunc(tableMap);
				if (hasDynamicParameters)
				{
					var dynamicCondition = whereItem as IDynamicWhereParameterCondition;
					if (dynamicCondition != null)
					{
						whereItem = dynamicCondition.CopyWithConstantValue(_dynamicParameters);
						// Once the queue is empty, later items are no longer offered to
						// CopyWithConstantValue.
						if (_dynamicParameters.Count == 0)
						{
							hasDynamicParameters = false;
						}
					}
				}
				// Only the first placeholder is removed from the clause. Any later one would be
				// added as a normal item, and its Accept throws.
				if (_containsMaxRowCount
					&& !foundMaxRowCountPlaceHolder
					&& whereItem is MaxRowCountPlaceHolder)
				{
					evaluateNextWhereItem = true;
					foundMaxRowCountPlaceHolder = true;
					// The placeholder itself is never added. The next item then decides which
					// neighbouring connector or scope goes along with it.
					continue;
				}
				if (evaluateNextWhereItem)
				{
					trimMaxRowCount(whereClause, whereItem, ref evaluateNextWhereItem);
				}
				else
				{
					whereClause.Add(whereItem);
				}
			}
			// If the placeholder was the last item, the connector before it is dropped. For
			// example, "A AND [ph]" becomes "A".
			if (evaluateNextWhereItem)
			{
				removeLastConnector(whereClause, whereClause.LastOrDefault());
			}
			return whereClause;
		}

		/// <summary>
		/// Handles the item right after the placeholder so that no dangling connector or empty
		/// scope is left behind. While evaluateNextWhereItem stays true, this method runs again for
		/// the item after that one.
		/// </summary>
		static void trimMaxRowCount(WhereClause whereClause, IWhereItem whereItem, ref bool evaluateNextWhereItem)
		{
			var prev = whereClause.LastOrDefault();
			if (prev != null)
			{
				// The placeholder opened a scope.
				if (prev is BeginScope)
				{
					if (whereItem is EndScope)
					{
						// An empty "( )" pair collapses: the "(" already in the clause is removed
						// and this ")" is not added. Evaluation then continues with the next item.
						whereClause.RemoveAt(whereClause.Count - 1);
						return;
					}
					if (whereItem is IWhereConnector)
					{
						// After "(" a leading connector is dropped and normal adding resumes. For
						// example, "( [ph] AND B )" becomes "( B )".
						evaluateNextWhereItem = false;
						return;
					}
				}
				else
				{
					if (prev is IWhereConnector)
					{
						// The connector before the placeholder is replaced by this item. For
						// example, "A AND [ph] OR B" becomes "A OR B".
						evaluateNextWhereItem = false;
						removeLastConnector(whereClause, prev);
						whereClause.Add(whereItem);
						return;
					}
				}
			}
			else if (!(whereItem is EndScope) &&
					 whereItem is IWhereConnector)
			{
				evaluateNextWhereItem = false;
			}
		}

		/// <summary>
		/// Removes the last item only if it is a connector, so a trailing condition or scope is
		/// kept.
		/// </summary>
		static void removeLastConnector(WhereClause whereClause, IWhereItem prev)
		{
			if (prev is IWhereConnector)
			{
				whereClause.RemoveAt(whereClause.Count - 1);
			}
		}

		/// <summary>
		/// Allows for there to be max rows that will be limited based on whether
		/// or not there are conditions that are defined.
		/// </summary>
		/// <remarks>
		/// Used for Filters where the SearchOptions may have a max rows set as
		/// well as conditions that get defined for the Filter regarding max rows.
		/// </remarks>
		internal WhereClauseBuilder AddMaxRowCountPlaceHolder()
		{
			// This flag enables the placeholder handling in Build. Without it, a placeholder item
			// would be kept in the clause.
			_containsMaxRowCount = true;
			_whereItems.Add(map => MaxRowCountPlaceHolder.Instance);
			return this;
		}

		internal bool AnyWhereItems()
		{
			return _whereItems.Any();
		}

		/// <summary>
		/// MemberwiseClone is shallow: the copy shares _whereItems, the logger and the parenthesis
		/// counts with this builder. Only the parameter queue differs.
		/// </summary>
		internal WhereClauseBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
		{
			var copy = (WhereClauseBuilder)MemberwiseClone();
			// Build may consume this queue, so each copy needs its own queue for its values.
			copy._dynamicParameters = dynamicParameters;
			return copy;
		}

		static void validateArgumentNotNull(object argument)
		{
			if (argument == null || argument is DBNull)
			{
				throw new QueryBuildingException("A column value cannot be equal to null. See operator 'Is.Null' if this was the intention.");
			}
		}

		public static ColumnComparerWithOptions _columnComparer = new ColumnComparerWithOptions(ColumnComparerWithOptions.ColumnCompareOption.All);

		/// <summary>
		/// A marker used only inside Build. It must never reach a visitor or an equality check,
		/// which is why both members throw.
		/// </summary>
		class MaxRowCountPlaceHolder : IWhereItem
		{
			internal static MaxRowCountPlaceHolder Instance { get; } = new MaxRowCountPlaceHolder();

			public void Accept(IWhereItemVisitor visitor)
			{
				throw new InvalidOperationException("Invalid type MaxRowCountPlaceHolder");
			}

			public bool Equals(IWhereItem other)
			{
				throw new InvalidOperationException("Invalid type MaxRowCountPlaceHolder");
			}
		}

		readonly Logger _logger;
		/// <summary>
		/// These are factories rather than finished items, so that aliases and subqueries are
		/// resolved per TableMap at Build time.
		/// </summary>
		readonly List<Func<TableMap, IWhereItem>> _whereItems = new List<Func<TableMap, IWhereItem>>();
		int _leftParenthesisCount;
		int _rightParenthesisCount;
		Queue<object> _dynamicParameters;
		bool _containsMaxRowCount;
	}
}
