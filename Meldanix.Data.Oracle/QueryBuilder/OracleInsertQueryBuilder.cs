using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.Oracle.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Data.Oracle.QueryBuilder
{
	/// <inheritdoc />
	internal class OracleInsertQueryBuilder : InsertQueryBuilder
	{
		/// <summary>
		/// Each batch is sized so columns per row times rows stays at or under this count.
		/// </summary>
		private const int MAX_PARAMETERS = 2000;

		private readonly QueryNodeBuilderFactory _factory;
		private readonly List<IEnumerable<DatabaseColumnValue>> _values;
		private TableDefinition _tableDefinition;
		private DatabaseColumn _identityColumn;
		private IEnumerable<DatabaseColumnValue> _databaseColumns;
		private readonly DataTypeConverter _typeConverter;

		internal OracleInsertQueryBuilder(QueryNodeBuilderFactory factory,
			DataTypeConverter typeConverter)
		{
			_factory = factory;
			_values = new List<IEnumerable<DatabaseColumnValue>>();
			_typeConverter = typeConverter;
		}

		/// <inheritdoc />
		public override InsertQueryBuilder SetTable(TableDefinition tableDefinition)
		{
			_tableDefinition = tableDefinition;
			return this;
		}

		/// <inheritdoc />
		public override InsertQueryBuilder SetColumns(
			IEnumerable<DatabaseColumnValue> databaseColumns)
		{
			_databaseColumns = databaseColumns;
			return this;
		}

		/// <inheritdoc />
		public override InsertQueryBuilder SetIdentity(DatabaseColumn databaseColumn)
		{
			_identityColumn = databaseColumn;
			return this;
		}

		/// <inheritdoc />
		public override InsertQueryBuilder AddValues(
			IEnumerable<DatabaseColumnValue> databaseColumnValues)
		{
			_values.Add(databaseColumnValues);
			return this;
		}

		/// <inheritdoc />
		public override CompiledQuery Build()
		{
			Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));
			Guard.VerifyArgumentNotNull(_databaseColumns, nameof(_databaseColumns));

			// An INSERT with no rows is refused rather than producing empty SQL.
			if(!_values.Any())
			{
				throw new InvalidOperationException(
					"Values are required before calling InsertQueryBuilder.Build()");
			}

			var builder = _factory.Create();
			// The single insert takes its values from the first row added through AddValues.
			builder.Append("INSERT").Append(getInsertFragment());
			appendValueListNode(builder, _values[0]);

			return new OracleQueryNodeCompiledQuery(builder);
		}

		/// <inheritdoc />
		public override IEnumerable<CompiledQuery> BuildBulk()
		{
			Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));
			Guard.VerifyArgumentNotNull(_databaseColumns, nameof(_databaseColumns));

			if(!_values.Any())
			{
				throw new InvalidOperationException(
					"Values must be added when using InsertQueryBuilder.BuildBulk()");
			}

			// With an identity column every row gets its own statement instead of being grouped.
			if(_identityColumn != null)
			{
				return buildIdentityBulk();
			}

			var batches = getBatches(_values, _tableDefinition);

			var queries = new List<OracleQueryNodeCompiledQuery>(batches.Count());

			string insertFragment = getInsertFragment();

			foreach(var batch in batches)
			{
				var builder = _factory.Create();
				// Each row in a batch adds its own INTO clause under one INSERT ALL.
				builder.Append("INSERT ALL");

				foreach(var valueSet in batch)
				{
					builder.Append(insertFragment);
					appendValueListNode(builder, valueSet);
				}

				//// Required for Insert All statement.
				builder.Append(" SELECT 1 FROM DUAL");

				queries.Add(new OracleQueryNodeCompiledQuery(builder));
			}

			return queries;
		}

		/// <summary>
		/// Creates a collection of compiled queries that represent a batched insert
		/// operation for a table with an identity column.
		/// </summary>
		private IEnumerable<CompiledQuery> buildIdentityBulk()
		{
			var insertFragment = getInsertFragment();

			// NOTE: It is more efficient to use an INSERT ALL clause.
			// However, until Oracle adds support for returning inserted ID
			// from an insert all, we cannot use one.
			var queries = new List<CompiledQuery>(_values.Count);
			// One statement per row, so the number of queries equals the number of added rows.
			foreach (var valueSet in _values)
			{
				var builder = _factory.Create();
				builder.Append("INSERT").Append(insertFragment);

				appendValueListNode(builder, valueSet);

				queries.Add(new OracleQueryNodeCompiledQuery(builder));
			}

			return queries;
		}

		/// <summary>
		/// Builds the relevant information + "VALUES" keyword required to insert a row.
		/// </summary>
		/// <returns>
		/// A string with the format:
		///	" INTO SchemaName.TableName(ColumnName1, ColumnName2, ...) VALUES "
		/// </returns>
		/// <remarks>
		/// This function depends on the table definition and database columns fields.
		/// These fields must be set before executing this function.
		/// </remarks>
		private string getInsertFragment()
		{
			var builder = new StringBuilder(128);

			// Schema and table names are written as given, with no quoting.
			builder.Append(" INTO ")
				.Append("{0}.{1}".Invariant(_tableDefinition.SchemaName, _tableDefinition.TableName))
				.Append('(');

			appendColumns(builder, _databaseColumns);

			builder.Append(") VALUES ");

			return builder.ToString();
		}

		/// <summary>
		/// Direct method. Appends the names of databaseColumns to the supplied builder.
		/// </summary>
		/// <param name="builder">The builder object to append the column names to.</param>
		/// <param name="databaseColumns">The columns to add to the builder.</param>
		private void appendColumns(StringBuilder builder,
			IEnumerable<DatabaseColumnValue> databaseColumns)
		{
			// Despite its name, this flag becomes true after the first column is written and puts
			// a comma before every later column.
			bool first = false;
			foreach(var column in databaseColumns)
			{
				//skip the identity column, since we don't want to set values for it
				if(_identityColumn == null || !column.Name.Equals(_identityColumn.Name))
				{
					if(first)
					{
						builder.Append(", ");
					}

					builder.Append(column.Name);
					first = true;
				}
			}
		}

		/// <summary>
		/// Direct method. Appends a collection of SQL Parameters to the builder.
		/// </summary>
		/// <param name="builder">The builder object to append the column names to.</param>
		/// <param name="databaseColumnValues">The columns to add to the builder.</param>
		private void appendValueListNode(QueryNodeBuilder builder,
			IEnumerable<DatabaseColumnValue> databaseColumnValues)
		{
			var valueListBuilder = builder.CreateValueListNodeBuilder();

			foreach(var column in databaseColumnValues)
			{
				//skip the identity column
				if(_identityColumn == null || !column.Name.Equals(_identityColumn.Name))
				{
					// NOTE: Any null objects will be converted to string.Empty
					valueListBuilder.AddParameter(
						_typeConverter.Convert(column.DataType),
						column.Length,
						column.GetValue() ?? string.Empty);
				}
			}

			builder.AddValueListNode(valueListBuilder);
		}

		/// <summary>
		/// Splits the set of columns being inserted into valid sets.
		/// </summary>
		/// <example>
		/// "... VALUES ("A string", 123), ("Yet another string", 456), ..."
		/// </example>
		/// <returns>
		/// A list of batches, each a sequence of rows of <see cref="DatabaseColumnValue"/>s.
		/// </returns>
		private static IEnumerable<IEnumerable<IEnumerable<DatabaseColumnValue>>> getBatches(
			IEnumerable<IEnumerable<DatabaseColumnValue>> insertRows, TableDefinition tableDefinition)
		{
			int columnLength = tableDefinition.Columns.Length;
			// The row count per batch comes from the table definition's column count, not from the
			// columns being inserted; for example 2000 / 7 gives 285 rows.
			int batchSize = MAX_PARAMETERS / columnLength;

			// A table with more than 2000 columns yields 0 rows per batch and is rejected.
			if(batchSize == 0)
			{
				throw new ArgumentException(
					("Amount of columns in table {0} exceeds the "
					+ "amount of parameters allowed in an insert {1}").Invariant(
						columnLength, MAX_PARAMETERS));
			}

			// Rounds up so a partial last batch is kept; for example 600 rows at 285 per batch
			// gives 3 batches.
			int numberOfBatches = Convert.ToInt32(Math.Ceiling(insertRows.Count()
				/ (double)batchSize));

			var batches = new List<IEnumerable<IEnumerable<DatabaseColumnValue>>>(numberOfBatches);

			for(var x = 0; x < numberOfBatches; x++)
			{
				// Batches are lazy Skip/Take views over the row list, evaluated only when
				// enumerated.
				var batch = insertRows.Skip(x * batchSize).Take(batchSize);

				batches.Add(batch);
			}

			return batches;
		}
	}
}
