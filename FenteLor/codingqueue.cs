/*
 * Maps rows of the codingqueue table onto objects with six backing fields, each behind a property
 * whose setter passes the value and its ColumnNames constant to setFieldIfDifferent. initTableDef
 * builds one shared TableDefinition at type initialization, with a unique index on the key alone,
 * and places both table and index in DbSpace.Static. Columns builds its typed columns from that
 * definition, and InitializeColumns binds the fields to them by reference. SetMaxnumKey assigns a
 * key from KeyGenerator only while codingqueuenum is still zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using H=FenteLor;

namespace FenteLor {
	[Serializable]
	public sealed class codingqueue : Meldanix.Data.DataObject {
		#region Overrides of DataObject's Virtual Methods

		protected internal override TableDefinition GetTableDefinition () {
			// The same static definition serves every instance.
			return _tableDef;
		}

		#endregion

		#region Fields

		/// <summary>
		/// A value of 0 marks a queue without a key yet, which is the only case SetMaxnumKey acts
		/// on.
		/// </summary>
		private long _codingqueuenum;
		/// <summary>
		/// Coding num
		/// </summary>
		public long codingqueuenum
		{
			get {return _codingqueuenum;}
			set
			{
				// Each of the six setters follows this form, so each ColumnNames constant must
				// match the name used in Columns and initTableDef.
				setFieldIfDifferent(ref _codingqueuenum, value, ColumnNames.CODINGQUEUENUM);
			}
		}

		private string _codingqueuename = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Queue name
		/// </summary>
		public string codingqueuename
		{
			get {return _codingqueuename;}
			set
			{
				setFieldIfDifferent(ref _codingqueuename, value, ColumnNames.CODINGQUEUENAME);
			}
		}

		private long _queuetype;
		/// <summary>
		/// Queue type
		/// </summary>
		/// <remarks>
		/// CODING_NOQUALVOIDREAD = 0
		/// CODING_ALLQUAL = 1
		/// CODING_FILTQUAL = 2
		/// CODING_SELQUAL = 3
		/// CODING_VOIDREAD = 4
		/// CODING_ALTREAD = 5
		/// CODING_DOCSUP = 6
		/// CODING_SYSTOPIC = 7
		/// CODING_CONFPEER = 8
		/// CODING_OMRREAD = 9 (customer does not use)
		/// CODING_SOHOREAD = 10
		/// </remarks>
		public long queuetype
		{
			get {return _queuetype;}
			set
			{
				// This is kept as a raw long, and this class does not validate it against the
				// codes listed above.
				setFieldIfDifferent(ref _queuetype, value, ColumnNames.QUEUETYPE);
			}
		}

		private long _flags;
		/// <summary>
		/// flags : 
		/// A.  coding, medical, med_coding, legal - case notes or manager notes 
		/// B.  Bit 1 – NOTE_MGR.  Set = manager note, not set = case history note
		/// </summary>
		public long flags
		{
			get {return _flags;}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		private long _iconnum;
		/// <summary>
		/// Icon group that represents Coding Queue
		/// </summary>
		public long iconnum
		{
			get {return _iconnum;}
			set
			{
				setFieldIfDifferent(ref _iconnum, value, ColumnNames.ICONNUM);
			}
		}

		private long _bitmapnum;
		/// <summary>
		/// Coding Queue image
		/// </summary>
		public long bitmapnum
		{
			get {return _bitmapnum;}
			set
			{
				setFieldIfDifferent(ref _bitmapnum, value, ColumnNames.BITMAPNUM);
			}
		}
		#endregion

		#region Nested type: Columns

		/// <summary>
		/// These fields look up names in _tableDef, so they depend on codingqueue's static
		/// initializer having already finished.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			public static readonly CharColumn CODINGQUEUENAME = DatabaseColumn.Create<CharColumn>("codingqueuename", _tableDef);
			public static readonly IntegerColumn QUEUETYPE = DatabaseColumn.Create<IntegerColumn>("queuetype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
			public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
			/// <summary>
			/// The order matches InitializeColumns and the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{CODINGQUEUENUM, CODINGQUEUENAME, QUEUETYPE, FLAGS, ICONNUM, BITMAPNUM});
		}

		#endregion

		#region Nested type: ColumnNames

		public static class ColumnNames
		{
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string CODINGQUEUENAME = "codingqueuename";
			public const string QUEUETYPE = "queuetype";
			public const string FLAGS = "flags";
			public const string ICONNUM = "iconnum";
			public const string BITMAPNUM = "bitmapnum";
		}

		#endregion

		#region Overrides of DataObject

		/// <summary>
		/// initTableDef runs here and must not reach Columns, which would read this field while it
		/// is still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Binds backing fields by ref, so mapped values bypass the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _codingqueuenum, Columns.CODINGQUEUENUM); 
				objectMapper.MapColumn(ref _codingqueuename, Columns.CODINGQUEUENAME); 
				objectMapper.MapColumn(ref _queuetype, Columns.QUEUETYPE); 
				objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM); 
				objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM); 
			});
		}

		/// <summary>
		/// For example, a queue with codingqueuenum 0 gets a key generated under
		/// LegacyKeys.CodingQueueNum, while a queue already holding a key keeps it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(codingqueuenum == 0)
			{
				codingqueuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CodingQueueNum);
			}
		}

		/// <summary>
 		/// Indicates whether this type uses standard key generation techniques
 		/// </summary>
 		/// <remarks>Standard key generation allows inserting rows without the need to generate new keys beforehand</remarks>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Overrides of DataObject

		#region Overrides of DataObject's Virtual Methods

		private static string _tableName;

		/// <summary>
		/// Computes "codingqueue" on first use, matching the table name given in initTableDef.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(codingqueue).Name);

		#endregion

		#endregion

		#region Overrides of DataObject

		internal static TableDefinition initTableDef()
		{
			// codingqueuename is a Char column of length 100, and MaxNumKey is set only on the
			// primary key. The Property strings must follow any rename of a backing field.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition("codingqueuenum", DataType.Integer) { Property = "_codingqueuenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 314},
				new ColumnDefinition("codingqueuename", DataType.Char, 100) { Property = "_codingqueuename", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("queuetype", DataType.Integer) { Property = "_queuetype", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("iconnum", DataType.Integer) { Property = "_iconnum", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("bitmapnum", DataType.Integer) { Property = "_bitmapnum", IsPrimary = false, IsIdentity = false, }
			};
			// The only index covers columns[0], the key, so this definition gives no index to
			// queuename, queuetype or the other columns.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition("codingqueue1", new ColumnDefinition[] { columns[0] }, DbSpace.Static) { IsUnique = true, }
			};
			// Both the table and its index are placed in DbSpace.Static.
			return new TableDefinition("codingqueue", columns, indices, DbSpace.Static, typeof(codingqueue), "dranerel");
		}

		#endregion
	}
}
