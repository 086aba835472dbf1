/*
 * Maps rows of a five-column integer table onto a serializable DataObject: a generated primary
 * key, the objectid, objecttype and objectclassid triple, and a flags value. initTableDef builds
 * one static definition that the Columns handles, GetTableDefinition and the map action in
 * InitializeColumns all share. Each property setter passes changes to setFieldIfDifferent with its
 * column name. SetMaxnumKey fills the key from the MeldanixObjectNum legacy counter only while it
 * is 0. Two indexes in DbSpace.MOBILE cover the key alone, marked unique, and the triple.
 */
using System;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    /// Only instance fields are serialized; the static definition and table name are rebuilt by
    /// static initialization. Sealing the class keeps typeof(mbhylandobject) naming exactly this
    /// type.
    /// </summary>
    [Serializable]
    public sealed class mbhylandobject : DataObject {
        /// <summary>
        /// Reading any handle first runs the outer static initializers, so _tableDef is already
        /// built when these are created against it.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn HYLANDOBJECTNUM = DatabaseColumn.Create<IntegerColumn>( "hylandobjectnum", _tableDef );
            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>( "objectid", _tableDef );
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>( "objecttype", _tableDef );
            public static readonly IntegerColumn OBJECTCLASSID = DatabaseColumn.Create<IntegerColumn>( "objectclassid", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// All holds the five handles in field order, matching colsDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( HYLANDOBJECTNUM, OBJECTID, OBJECTTYPE, OBJECTCLASSID, FLAGS );
        }

        public static class ColumnNames {
            public const string HYLANDOBJECTNUM = "hylandobjectnum";
            public const string OBJECTID = "objectid";
            public const string OBJECTTYPE = "objecttype";
            public const string OBJECTCLASSID = "objectclassid";
            public const string FLAGS = "flags";
        }

        #region Private Members
        /// <summary>
        /// Built once by initTableDef during static initialization. initTableDef reads TableName,
        /// and _tableName has no initializer that would later overwrite the cached name.
        /// </summary>
        [NonSerialized]
	    private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The key starts at 0, the value SetMaxnumKey treats as unassigned; set it before that
        /// call to keep a chosen key.
        /// </summary>
        private long _hylandobjectnum;
        private long _objectid;
        private long _objecttype;
        private long _objectclassid;
        private long _flags;
        #endregion // Member variables

        #region Public Properties
		/// <summary>
		/// Gets/Sets the Column hylandobjectnum 
		/// It <c>IS</c> the primary key column in the mbhylandobject table.
		/// It is <c>REQUIRED</c> by the database.
		/// </summary>
		public long hylandobjectnum {
			get { return _hylandobjectnum; }
			set { 
			 setFieldIfDifferent(ref _hylandobjectnum, value, "hylandobjectnum");
			}
		}
		/// <summary>
		/// Gets/Sets the Column objectid 
		/// It is the column that forms first part of the index
		/// </summary>
		public long objectid {
			get { return _objectid; }
			set { 
			 setFieldIfDifferent(ref _objectid, value, "objectid");
			}
		}
		/// <summary>
		/// Gets/Sets the Column objecttype 
		/// It is the column that forms 2nd part of the index
		/// </summary>
		public long objecttype {
			get { return _objecttype; }
			set { 
			 setFieldIfDifferent(ref _objecttype, value, "objecttype");
			}
		}
		/// <summary>
		/// Gets/Sets the Column objectclassid 
		/// </summary>
		public long objectclassid {
			get { return _objectclassid; }
			set { 
			 // objectclassid is the third and last column of the mbhylandobject2 index, after
			 // objectid and objecttype.
			 setFieldIfDifferent(ref _objectclassid, value, "objectclassid");
			}
		}
		/// <summary>
		/// Gets/Sets the Column flags 
		/// </summary>
		public long flags {
			get { return _flags; }
			set { 
			 // Like every setter here, it passes the column name as text, which must equal the
			 // name in Columns and initTableDef.
			 setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

        // Static/Abstract interface

        private static string _tableName;
        /// <summary>
        /// The name of the table this class represents.
        /// </summary>
        public static string TableName {
            get {
                if ( null == _tableName ) {
                    // The table name is the class name, taken from typeof on first read and cached
                    // for later reads.
                    _tableName = typeof( mbhylandobject ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #endregion
        #region DataObject Interface

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                // Fields go to the mapper by ref, so loaded values land directly in storage and
                // bypass setFieldIfDifferent.
                objectMapper.MapColumn(ref _hylandobjectnum, mbhylandobject.Columns.HYLANDOBJECTNUM);
                objectMapper.MapColumn(ref _objectid, mbhylandobject.Columns.OBJECTID);
                objectMapper.MapColumn(ref _objecttype, mbhylandobject.Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _objectclassid, mbhylandobject.Columns.OBJECTCLASSID);
                objectMapper.MapColumn(ref _flags, mbhylandobject.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) {
            // Example: a new object has key 0, so the generated key is stored. If a caller already
            // set the key to 15, the test fails and 15 stays. Repeating the call after a nonzero
            // key was stored changes nothing.
            if (_hylandobjectnum == 0) {
                // Uses the MeldanixObjectNum legacy counter for the given data source. It is a
                // separate counter from the one used by mbdevice.
                // Set through the property, so the new key goes through setFieldIfDifferent like
                // any other change.
                hylandobjectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MeldanixObjectNum);
            }
        }

        /// <summary>
        /// Always returns false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region table definition
        /// <summary>
        /// Initializes the static TableDefinition.
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef() {
            // The only column marked IsPrimary and the only one with a nonzero MaxNumKey, 907 here
            // against 908 on the mbdevice key. Property names the backing field as text, so a
            // field rename needs this string changed too.
            ColumnDefinition hylandobjectnumCol = new ColumnDefinition("hylandobjectnum", DataType.Integer)
                                                   {
                                                        Property = "_hylandobjectnum",
                                                        IsPrimary = true,
                                                        IsIdentity = false,
                                                        MaxNumKey = 907
                                                    };
            ColumnDefinition objectidCol = new ColumnDefinition("objectid", DataType.Integer)
                                                   {
                                                        Property = "_objectid",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition objecttypeCol = new ColumnDefinition("objecttype", DataType.Integer)
                                                   {
                                                        Property = "_objecttype",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition objectclassidCol = new ColumnDefinition("objectclassid", DataType.Integer)
                                                   {
                                                        Property = "_objectclassid",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer)
                                                   {
                                                        Property = "_flags",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            
            // Unique index on the key alone, so two rows cannot share a key under this definition;
            // it sits in DbSpace.MOBILE with the table.
            IndexDefinition mbhylandobject1IndCol = new IndexDefinition("mbhylandobject1", new[] { hylandobjectnumCol }, DbSpace.MOBILE) {IsUnique = true};
            // Three columns in the order objectid, objecttype, objectclassid, with IsUnique not
            // set.
            IndexDefinition mbhylandobject2IndCol = new IndexDefinition("mbhylandobject2", new[] { objectidCol, objecttypeCol, objectclassidCol }, DbSpace.MOBILE);
            
            IndexDefinition[] indexes = { mbhylandobject1IndCol, mbhylandobject2IndCol };
            // Order matches the fields, Columns.All and the map action; keep all of them in step
            // when a column changes.
            var colsDef = new [] { hylandobjectnumCol, objectidCol, objecttypeCol, objectclassidCol, flagsCol };

            return new TableDefinition(
                TableName, colsDef, indexes, DbSpace.MOBILE, typeof(mbhylandobject), "dranerel");
        }
        #endregion

    } // class mbhylandobject

} // namespace FenteLor
