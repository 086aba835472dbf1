using System;
using Meldanix.Diagnostics;
using FenteLor.Common;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
		/// <summary>
		/// Represents the dynfoldtemplate table
		/// </summary>
		[Serializable()]
		public sealed class dynfoldtemplate : DataObject
		{
				private long _templatenum;
				/// <summary>
				/// New rows start with the shared default string rather than null, so an unset name
				/// is still written as that default.
				/// </summary>
				private string _templatename = Default.ONBASE_DEFAULT_STRING;
				private long _flags;
				private static string _tableName;

				/// <summary>
				/// Static fields are never serialized anyway, so this attribute does not change
				/// what a serialized row carries.
				/// </summary>
				[NonSerialized()]
				private static TableDefinition _tableDef = initTableDef();
				/// <summary>
				/// Override of DataObject.GetTableDefinition(). Not part of the public API.
				/// </summary>
				protected internal override TableDefinition GetTableDefinition()
				{
						return _tableDef;
				}

				/// <summary>
				///  A strongly typed accessor for the field dynfoldtemplate.templatenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long templatenum
				{
					get { return _templatenum; }
					set { setFieldIfDifferent(ref _templatenum, value, "templatenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtemplate.templatename
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public string templatename
				{
					get { return _templatename; }
					set { setFieldIfDifferent(ref _templatename, value, "templatename"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtemplate.flags
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long flags
				{
					get { return _flags; }
					set { setFieldIfDifferent(ref _flags, value, "flags"); }
				}

				/// <summary>
				/// Constructor for a new dynfoldtemplate instance.
				///

				/// </summary>
				public dynfoldtemplate()
				{
				}

				public static string TableName
				{
					get
					{
						// Lazy caching without a lock; a race can only assign the same type name
						// twice, which is harmless.
						if( _tableName == null )
						{
								_tableName = typeof( dynfoldtemplate ).Name;
						}

						return _tableName;
					}
				}

				/// <summary>
				/// Utility class to provide strongly typed references to the table's columns.
				///
				/// </summary>
				public static class Columns
				{
                    public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATENUM, _tableDef);
                    public static readonly CharColumn TEMPLATENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.TEMPLATENAME, _tableDef);
                    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

                    public static readonly AllColumns All = DatabaseColumn.Create(
                         TEMPLATENUM,
                         TEMPLATENAME,
                         FLAGS
                    );
}
                
				protected override void InitializeColumns(DatabaseColumnBuilder builder)
				{
						// Every persisted field must be mapped here by ref, or it is neither
						// loaded nor saved.
						builder.SetMapAction((IDataObjectMapper objectMapper) =>
						{
								objectMapper.MapColumn(ref this._templatenum, Columns.TEMPLATENUM);
								objectMapper.MapColumn(ref this._templatename, Columns.TEMPLATENAME);
								objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
						});
				}

				public override void SetMaxnumKey(string dataSourceName)
				{
                        // Zero means no key has been assigned yet; a caller that already set
                        // templatenum keeps its value and no legacy key is used up.
                        if(this.templatenum == 0)
                        {
                            // Each call takes a fresh key from the TemplateNum legacy counter for
                            // this data source, so calling this twice on a zero row would burn a
                            // number.
                            // Goes through the property setter, so the new key is recorded as a
                            // field change like any other assignment.
                            this.templatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TemplateNum);
                        }
				}

				public override bool UseNonStandardKeyGeneration { get { return  false; } }
				public static class ColumnNames
                {
                        public const string TEMPLATENUM = "templatenum";
                        public const string TEMPLATENAME = "templatename";
                        public const string FLAGS = "flags";
                }
				internal static TableDefinition initTableDef()
				{
						var _columns = new ColumnDefinition[] {
											          
																new ColumnDefinition( "templatenum", DataType.Integer )
										{
												// A nonzero MaxNumKey marks this column as the one
												// filled by SetMaxnumKey; keep the two in step.
												Property = "_templatenum",
												IsPrimary = true,
												IsIdentity = false,
												MaxNumKey = 80
										}
		,			          
																new ColumnDefinition( "templatename", DataType.Char, 255  )
										{
												Property = "_templatename",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "flags", DataType.Integer )
										{
												Property = "_flags",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}

			};
    
    

		// No secondary index; lookups by templatenum use the primary key only.
		var _indexes = new IndexDefinition[] { };

		return new TableDefinition("dynfoldtemplate", _columns, _indexes, DbSpace.Data, typeof(dynfoldtemplate), "dranerel");
}
}
}//namespace FenteLor
