/*
 * Wraps column lists in dynamic data objects that carry their own TableDefinition.
 * DynamicExternalObject builds that definition from tuples describing each column, while
 * DynamicTableObject adopts an existing definition. Both expose their columns as a fresh array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess.Utils
{
	internal sealed class DynamicExternalObject : DynamicDataObject
	{
		private readonly TableDefinition _tableDef;
		private readonly IList<ColumnDefinition> _columnListDef;

		public DynamicExternalObject(string tableName, IList<Tuple<string, DataType, long>> columnDefinition, string serverName = "", string linkedServerDBName = "")
		{
			_columnListDef = new List<ColumnDefinition>();
			foreach (Tuple<string, DataType, long> item in columnDefinition)
			{
				_columnListDef.Add(new ColumnDefinition(item.Item1, item.Item2, item.Item3));
			}

			// The table gets no indexes, an undefined DbSpace, and a last argument that joins
			// server and database with a dot, so "srv" and "db" give "srv.db".
			_tableDef = new TableDefinition(tableName, _columnListDef.ToArray(), Enumerable.Empty<IndexDefinition>().ToArray(), DbSpace.Undefined, null, serverName + "." + linkedServerDBName);
		}

		/// <summary>
		/// Same as the other constructor, except the tuples carry no third value, so columns use
		/// the two-argument ColumnDefinition constructor.
		/// </summary>
		public DynamicExternalObject(string tableName, IList<Tuple<string, DataType>> columnDefinition, string serverName = "", string linkedServerDBName = "")
		{
			_columnListDef = new List<ColumnDefinition>();
			foreach (Tuple<string, DataType> item in columnDefinition)
			{
				_columnListDef.Add(new ColumnDefinition(item.Item1, item.Item2));
			}

			_tableDef = new TableDefinition(tableName, _columnListDef.ToArray(), Enumerable.Empty<IndexDefinition>().ToArray(), DbSpace.Undefined, null, serverName + "."+ linkedServerDBName);
		}

		public ColumnDefinition[] ColumnDefinitionList
		{
			get
			{
				// ToArray returns a new copy on each call, so changes to the returned array do not
				// reach the stored list.
				return _columnListDef.ToArray();
			}
		}


		public override TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}
	}

	public sealed class DynamicTableObject : DynamicDataObject
	{
		private readonly TableDefinition _tableDef;
		private readonly List<ColumnDefinition> _columnListDef;

		public DynamicTableObject(TableDefinition tableDefinition)
		{
			Guard.VerifyArgumentNotNull(tableDefinition, nameof(tableDefinition));

			_tableDef = tableDefinition;
			_columnListDef = tableDefinition.Columns.ToList();
		}

		public ColumnDefinition[] ColumnDefinitionList
		{
			get { return _columnListDef.ToArray(); }
		}

		public override TableDefinition TableDefinition => _tableDef;
	}
}
