using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Form Closing layout settings that were to big for a column, these will be stored in a blob
	/// </summary>
	[Serializable]
	public sealed class fcmlayoutsettingsdata : DataObject
	{
		#region Class Custom Data

                /// <summary>
                /// Shared by every chunk of one blob; with seqnum it identifies a chunk, though no
                /// unique index enforces the pair.
                /// </summary>
                private long _obblobnum;
                /// <summary>
                /// Blob Number
                /// </summary>
                public long obblobnum
                {
                    get { return _obblobnum; }
                    set { this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
                }

                /// <summary>
                /// Chunks are reassembled in ascending seqnum from 0, e.g. a 150000-character
                /// layout becomes seqnums 0, 1 and 2.
                /// </summary>
                private long _seqnum;
                /// <summary>
                /// 0-based index of which subblob this is.  NOT 1-based.
                /// </summary>
                public long seqnum
                {
                    get { return _seqnum; }
                    set { this.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
                }

                /// <summary>
                /// Each chunk holds at most 64000 characters, the Varchar length below.
                /// </summary>
                private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// If the settings are too big for fcLayoutString, they'll be here.
                /// </summary>
                public string obblobdata
                {
                    get { return _obblobdata; }
                    set { this.setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
                }

		#endregion Class Custom Data

		public fcmlayoutsettingsdata()
		{

                }


		#region Schema Definition

		public static class Columns
		{
                    public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
                    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
                    public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
                    public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
		}

		public static class ColumnNames
		{
                    public const string OBBLOBNUM = "obblobnum";
                    public const string SEQNUM = "seqnum";
                    public const string OBBLOBDATA = "obblobdata";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return fcmlayoutsettingsdata._tableDef;
		}

		internal static TableDefinition initTableDef()
		{
			// Every column has IsPrimary false, so this table has no primary key column.
			ColumnDefinition[] cols=new ColumnDefinition[3];
			cols[0]=new ColumnDefinition("obblobnum",DataType.Integer);
			cols[0].Property="_obblobnum";
			cols[0].IsPrimary=false;
			cols[0].IsIdentity=false;
			cols[0].MaxNumKey=0;
			cols[1]=new ColumnDefinition("seqnum",DataType.Integer);
			cols[1].Property="_seqnum";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			// 64000 is the per-chunk limit; content longer than this must be split over more
			// seqnums.
			cols[2]=new ColumnDefinition("obblobdata",DataType.Varchar,64000);
			cols[2].Property="_obblobdata";
			cols[2].IsPrimary=false;
			cols[2].IsIdentity=false;
			cols[2].MaxNumKey=0;

			IndexDefinition[] idxs=new IndexDefinition[1];
			// Non-unique index on obblobnum alone, so all chunks of one blob are found together
			// but duplicates are not rejected.
			idxs[0]=new IndexDefinition("fcmlayoutsettingsdata1",new ColumnDefinition[]{cols[0]},DbSpace.Data);

			return new TableDefinition("fcmlayoutsettingsdata",cols,idxs,DbSpace.Data,typeof(fcmlayoutsettingsdata), "dranerel");
		}
		#endregion Schema Definition
		//base properties and methods

		public static string TableName { get { if (_tableName == null) { _tableName = typeof(fcmlayoutsettingsdata).Name; } return _tableName; } }
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// This method initializes the DataObject's Columns array.  The Columns
		/// array is a collection of DatabaseColumns that are used by custom queries,
		/// NIRepository save methods and other methods.
		/// </summary>
		/// <param name="builder">The builder object that class properties and backing fields will be added to for mapping to the database</param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The Select All and Column Name Constants are static readonly objects, they aren't
			// normally needed for each instance, so the create is a static initializer.

			// This is the code that gets executed when "Columns" only is being used.
			builder.SetMapAction(c =>
			{
				c.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				c.MapColumn(ref _seqnum, Columns.SEQNUM);
				c.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});
		}

		/// <summary>
		/// Empty because there is no generated key; callers set obblobnum and seqnum themselves.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

	}
}
