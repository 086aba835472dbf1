/*
 * Maps one row of the amaisponsor table, holding an agenda item number and a member number, onto a
 * serializable DataObject. It follows the same pattern as amaispeaker: setters pass through
 * setFieldIfDifferent, InitializeColumns binds the fields to Columns, and initTableDef builds one
 * shared schema. Unlike amaispeaker, no column is primary and SetMaxnumKey does nothing.
 */
using System;
using System.ComponentModel;
using System.IO;
using Meldanix.Data;
using Meldanix.Core.Configuration;
using Meldanix.Core.Security;
using System.Collections.Concurrent;

namespace FenteLor
{
    /// <summary>
    /// Represents a row in the amaisponsor table.
    /// </summary>
    [Serializable]
    public sealed class amaisponsor : DataObject
    {
        #region Member Variables

        /// <summary>
        /// Both fields start at 0. Nothing in this class assigns them automatically, so they hold
        /// whatever the caller sets.
        /// </summary>
        private long _agendaitemnum;
        private long _ammembernum;

        #endregion

        #region Public Properties
        #region Generated Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        public long agendaitemnum
        {            get
            {
                return _agendaitemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _agendaitemnum, value, "agendaitemnum");
            }
        }
        public long ammembernum
        {            get
            {
                return _ammembernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _ammembernum, value, "ammembernum");
            }
        }
        #endregion
        #endregion
        #region Static Properties
        
        private static string _tableName;
        
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(amaisponsor).Name;
                }

                return _tableName;
            }
        }
        
        #endregion // Static Properties
        #region Static and Instance Methods
        #region Generated Methods
        
        /// <summary>
        /// Binds both fields by reference to their typed columns. This map, Columns and
        /// initTableDef list the same two columns in the same order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _agendaitemnum, amaisponsor.Columns.AGENDAITEMNUM);
                objectMapper.MapColumn(ref _ammembernum, amaisponsor.Columns.AMMEMBERNUM);
            });
        }
        
        // Provides strongly-typed access to amaisponsor's columns.
	    public static class Columns
	    {
		    /// <summary>
		    /// Reading these fields reads amaisponsor._tableDef, which forces the outer class's
		    /// static initialization first, so the schema exists before the columns are created.
		    /// </summary>
		    public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
		    public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AGENDAITEMNUM, AMMEMBERNUM });
	    }
	    
	    public static class ColumnNames
	    {
		    public const String AGENDAITEMNUM = "agendaitemnum";
		    public const String AMMEMBERNUM = "ammembernum";
	    }
	    [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

	    
        /// <summary>
        /// Has an empty body. With no primary column in initTableDef there is no key to generate,
        /// and both values stay as the caller assigned them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
    
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Neither column is primary or identity, and both have MaxNumKey 0, so this table has
            // no generated key.
            ColumnDefinition[] columns = new ColumnDefinition[] {    new ColumnDefinition("agendaitemnum",DataType.Integer)
                {
                        Property = "_agendaitemnum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			 ,
    new ColumnDefinition("ammembernum",DataType.Integer)
                {
                        Property = "_ammembernum"
            , IsPrimary = false
            , IsIdentity = false
            , MaxNumKey = 0                }
			  };

            // The only index, amaisponsor1, covers columns[0] (agendaitemnum) and is not flagged
            // unique. ammembernum has no index of its own.
            IndexDefinition[] indexes = new IndexDefinition[] {    new IndexDefinition("amaisponsor1", new ColumnDefinition[]{ columns[0]}, DbSpace.Data)
            };

            return new TableDefinition("amaisponsor", columns, indexes, DbSpace.Data, typeof(amaisponsor), "dranerel");
        }
        #endregion // Generated Methods

        #region Custom Methods

        public amaisponsor()
        {
        }
        #endregion // Custom Methods
        #endregion // Static and Instance Methods
    }
}
