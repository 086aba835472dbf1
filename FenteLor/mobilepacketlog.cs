/*
 * Maps one row of the mobilepacketlog table onto an object. initTableDef builds the table
 * definition once, when the type is first used. Columns turns each name in ColumnNames into a
 * typed column bound to that definition, and InitializeColumns pairs each private field with its
 * column by reference so the mapper can read and write it. Every property write goes through the
 * base helper setFieldIfDifferent together with the property's name. SetMaxnumKey fills in
 * packetlognum from the legacy key generator only while no key has been set.
 */
using System;
using System.Security.Cryptography;
using System.Data.Common;
using System.IO;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;


namespace FenteLor
{
	[Serializable]
    public sealed class mobilepacketlog : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The static initializer builds this before any Columns member can read it. initTableDef
        /// must never touch Columns, because Columns reads this field and would see null while the
        /// outer type is still initializing.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// This is the primary key. It stays 0 until it is assigned or generated, and SetMaxnumKey
        /// treats 0 as meaning there is no key yet.
        /// </summary>
        private long _packetlognum;
        private long _packetnum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// Both dates start at the shared default from FenteLor.Common.Default rather than at the
        /// DateTime default, just as messagetext starts at the shared default string.
        /// </summary>
        private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _effectivedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _actionnum;
        private long _subactionnum;
        /// <summary>
        /// initTableDef declares this as a Char column of width 200.
        /// </summary>
        private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _flags;
        /// <summary>
        /// Holds the value of TableName, filled on its first read.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Every instance returns the same static definition, so no object ever builds its own.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// These are typed column handles, each created from its ColumnNames constant against
        /// _tableDef. Declaration order matters: static initializers run top to bottom, so All must
        /// stay last or it would capture columns that are still null.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn PACKETLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PACKETLOGNUM, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn PACKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PACKETNUM, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn EFFECTIVEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.EFFECTIVEDATE, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public readonly static Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Lists all fourteen columns in the same order as the ColumnDefinition array in
            /// initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { PACKETLOGNUM,PACKETNUM,USERNUM,REGISTERNUM,LOGDATE,EFFECTIVEDATE,ACTIONNUM,SUBACTIONNUM,MESSAGETEXT,SEVERITYFLAG,TRACELVL,EXTRAINFO1,EXTRAINFO2,FLAGS });
        }
        /// <summary>
        /// Each constant matches a name given in initTableDef, and Columns looks its column up by
        /// these strings, so the two places must change together.
        /// </summary>
        public static class ColumnNames
        {
            public const string PACKETLOGNUM = "packetlognum";
            public const string PACKETNUM = "packetnum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string EFFECTIVEDATE = "effectivedate";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string MESSAGETEXT = "messagetext";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Each property below reads its backing field directly and hands writes to
        /// setFieldIfDifferent with the name from nameof. Renaming a property therefore changes the
        /// name the base class receives.
        /// </summary>
        public long packetlognum
        {
            get { return _packetlognum; }
            set
            {
                setFieldIfDifferent(ref _packetlognum, value, nameof(packetlognum));
            }
        }
        public long packetnum
        {
            get { return _packetnum; }
            set
            {
                setFieldIfDifferent(ref _packetnum, value, nameof(packetnum));
            }
        }
        public long usernum
        {
            get { return _usernum; }
            set
            {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }
        public long registernum
        {
            get { return _registernum; }
            set
            {
                setFieldIfDifferent(ref _registernum, value, nameof(registernum));
            }
        }
        public DateTime logdate
        {
            get { return _logdate; }
            set
            {
                setFieldIfDifferent(ref _logdate, value, nameof(logdate));
            }
        }
        public DateTime effectivedate
        {
            get { return _effectivedate; }
            set
            {
                setFieldIfDifferent(ref _effectivedate, value, nameof(effectivedate));
            }
        }
        public long actionnum
        {
            get { return _actionnum; }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, nameof(actionnum));
            }
        }
        public long subactionnum
        {
            get { return _subactionnum; }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum));
            }
        }
        /// <summary>
        /// Any string can be assigned here; the width of 200 is declared only in initTableDef and
        /// is not checked by this setter.
        /// </summary>
        public string messagetext
        {
            get { return _messagetext; }
            set
            {
                setFieldIfDifferent(ref _messagetext, value, nameof(messagetext));
            }
        }
        public long severityflag
        {
            get { return _severityflag; }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, nameof(severityflag));
            }
        }
        public long tracelvl
        {
            get { return _tracelvl; }
            set
            {
                setFieldIfDifferent(ref _tracelvl, value, nameof(tracelvl));
            }
        }
        public long extrainfo1
        {
            get { return _extrainfo1; }
            set
            {
                setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1));
            }
        }
        public long extrainfo2
        {
            get { return _extrainfo2; }
            set
            {
                setFieldIfDifferent(ref _extrainfo2, value, nameof(extrainfo2));
            }
        }
        public long flags
        {
            get { return _flags; }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// Returns the class name, mobilepacketlog, computed once from typeof and then cached. It
        /// equals the table name passed to TableDefinition only because the class and the table
        /// share that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(mobilepacketlog).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action that pairs each backing field, by reference, with its column. A
        /// new column needs an entry here as well as in initTableDef, ColumnNames, Columns and
        /// Columns.All, or its field is left out of the mapping.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _packetlognum, Columns.PACKETLOGNUM);
                objectMapper.MapColumn(ref _packetnum, Columns.PACKETNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _effectivedate, Columns.EFFECTIVEDATE);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Assigns a key only while packetlognum is still 0. A fresh object gets a value from
        /// KeyGenerator.GenerateLegacyKey for the given data source and the PacketLogNum entry,
        /// while an object already holding, say, 57 keeps 57, so a second call changes nothing. The
        /// assignment goes through the property, so it reaches setFieldIfDifferent like any other
        /// write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (packetlognum == 0)
                this.packetlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PacketLogNum);
        }
        
        /// <summary>
        /// This is fixed at false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        /// <summary>
        /// Describes the table's fourteen columns, where each Property string names a private
        /// backing field. packetlognum is the only primary column and the only one with a nonzero
        /// MaxNumKey, and messagetext is the only column given a width.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = {
                new ColumnDefinition("packetlognum", DataType.Integer) { Property = "_packetlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 868 },
                new ColumnDefinition("packetnum", DataType.Integer) { Property = "_packetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("logdate", DataType.DateTime) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("effectivedate", DataType.DateTime) { Property = "_effectivedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("actionnum", DataType.Integer) { Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("subactionnum", DataType.Integer) { Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("messagetext", DataType.Char, 200) { Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("severityflag", DataType.Integer) { Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("tracelvl", DataType.Integer) { Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("extrainfo1", DataType.Integer) { Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("extrainfo2", DataType.Integer) { Property = "_extrainfo2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // A single unique index covers packetlognum alone and sits in DbSpace.System like the
            // table, so no two rows may share a packetlognum.
            IndexDefinition[] indexes =
            {
               new IndexDefinition("mobilepacketlog1", new ColumnDefinition[] { columns[0] }, DbSpace.System) { IsUnique = true }
               };
            // The table name, type and space given here must stay consistent with TableName, the
            // class itself and the index above.
            return new TableDefinition("mobilepacketlog", columns, indexes, DbSpace.System, typeof(mobilepacketlog), "dranerel");
        }
        /// <summary>
        /// Leaves every field at its initializer value: zeros for the numbers and the shared
        /// defaults for the dates and the message text.
        /// </summary>
        public mobilepacketlog()
        {}
    } // class mobilepacketlog
}
