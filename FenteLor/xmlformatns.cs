using System;
using Meldanix.Data;
using FenteLor.Common;

#pragma warning disable CS0108

/////////////////////////////////////////////
// WARNING!!! This code is auto-generated. //
/////////////////////////////////////////////

namespace FenteLor
{
    [Serializable()]
    public sealed class xmlformatns : DataObject
    {
        ///<summary>
        /// Dynamically infer table definition defined by db object model attributes.
        ///</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        ///<summary>
        /// Get or set the <see cref="xmlformatns"/>.<see cref="xmlformatnum"/>.
        ///</summary>
        public Int64 xmlformatnum
        {
            get
            {
                return _xmlformatnum;
            }
            set
            {
                // The string passed must match ColumnNames.XMLFORMATNUM, since the base class
                // receives the change under this name.
                base.setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmlformatns"/>.<see cref="xmlprefix"/>.
        ///</summary>
        public string xmlprefix
        {
            get
            {
                return _xmlprefix;
            }
            set
            {
                base.setFieldIfDifferent(ref _xmlprefix, value, "xmlprefix");
            }

        }
        ///<summary>
        /// Get or set the <see cref="xmlformatns"/>.<see cref="xmluri"/>.
        ///</summary>
        public string xmluri
        {
            get
            {
                return _xmluri;
            }
            set
            {
                base.setFieldIfDifferent(ref _xmluri, value, "xmluri");
            }

        }

        private Int64 _xmlformatnum;
        private static string _tableName;
        /// <summary>
        /// The prefix and URI start at the shared default string, not null, so an unset field maps
        /// to the same value as other tables' unset strings.
        /// </summary>
        private string _xmlprefix = Default.BELVIZA_DEFAULT_STRING;
        private string _xmluri = Default.BELVIZA_DEFAULT_STRING;
        /// <summary>
        /// Built once, when the type is first used. The Columns fields read _tableDef, so
        /// initTableDef must not touch Columns, or those fields would be created from a null
        /// definition.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        ///<summary>
        /// Table name that maps to the encapsulated table.
        ///</summary>
        public static string TableName
        {
            get
            {
                // Derived from the class name, not from the name string in initTableDef. Renaming
                // the class changes TableName but not the mapped table.
                if (_tableName == null)
                {
                    _tableName = typeof(xmlformatns).Name;
                }
                return _tableName;
            }
        }

        ///<summary>
        /// Defines the object column mappings.
        ///</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each field is bound by reference, so reading a row writes straight into the
                // backing fields and skips the property setters.
                objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
                objectMapper.MapColumn(ref _xmlprefix, Columns.XMLPREFIX);
                objectMapper.MapColumn(ref _xmluri, Columns.XMLURI);
            });
        }

        /// <summary>
        /// Pre-initialize referential integrity keys
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating that this object has defined
        /// non-standard key generation.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the object has defined a non-standard
        /// key generation, otherwise <see langword="false"/>.
        /// </value>
        public override bool UseNonStandardKeyGeneration
        {
            // When false, the standard key handling applies, and for this table that handling does
            // nothing, because SetMaxnumKey is empty.
            get { return false; }
        }

        /// <summary>
        /// Defines the table structure.
        /// </summary>
		internal static TableDefinition initTableDef()
		{ 
			// The primary key is the pair (xmlformatnum, xmlprefix), so one format can hold
			// several prefixes, but a prefix appears at most once per format. The prefix column is
			// fixed at 10 characters and the URI at 255.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("xmlformatnum", DataType.Integer) { Property = "_xmlformatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("xmlprefix", DataType.Char, 10) { Property = "_xmlprefix", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("xmluri", DataType.Char, 255) { Property = "_xmluri", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// The index covers only xmlformatnum, the first key part. Lookups of all prefixes for
			// one format can use it, while lookups by prefix alone cannot.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("xmlformatns1", new [] {columns[0],}, DbSpace.OnlineWorkDbspace)
			};
			return new TableDefinition("xmlformatns", columns, indexes, DbSpace.OnlineWorkDbspace, typeof(xmlformatns), "dranerel");
		}

        ///<summary>
        /// Column name string constants for hand auto-generated enumeration field.
        ///</summary>
        public static class ColumnNames
        {
            public const string XMLFORMATNUM = "xmlformatnum";
            public const string XMLPREFIX = "xmlprefix";
            public const string XMLURI = "xmluri";
        }

        ///<summary>
        /// <see cref="Meldanix.Data.DatabaseColumn"/> type safe object field array for auto-generated code.
        ///</summary>
        public static class Columns
        {
            public static readonly IntegerColumn XMLFORMATNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);
            public static readonly CharColumn XMLPREFIX = Meldanix.Data.DatabaseColumn.Create<CharColumn>("xmlprefix", _tableDef);
            public static readonly CharColumn XMLURI = Meldanix.Data.DatabaseColumn.Create<CharColumn>("xmluri", _tableDef);
            /// <summary>
            /// The members must be listed in the same order as the columns in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                xmlformatns.Columns.XMLFORMATNUM,
                xmlformatns.Columns.XMLPREFIX,
                xmlformatns.Columns.XMLURI
            });
         
        }
    }
}
