using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
   /// <summary>
   ///<para> <CommentText><para>(AA)MeetingType - Types of Meetings</para>
   ///</CommentText></para> 
   ///</summary>
   [Serializable]
   public sealed class ammeetingtype : DataObject
   {
      #region Columns

      /// <summary>
      /// Each column handle is built from _tableDef, which is declared further down the outer
      /// class. Moving _tableDef or initTableDef so that the table definition is not ready when
      /// this class first loads would pass an uninitialized definition to every Create call.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// <para><CommentText><para>Meeting Type Number - Identification of the meeting type in the system</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Meeting Type Name - The name of the meeting type</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly CharColumn AMMEETINGTYPENAME = DatabaseColumn.Create<CharColumn>("ammeetingtypename", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Organization Number - The organization number of the committee related to this meeting type</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMORGANNUM = DatabaseColumn.Create<IntegerColumn>("amorgannum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Agenda Number - The agenda number to use as a default agenda for this meeting type</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AGENDAOUTLINENUM = DatabaseColumn.Create<IntegerColumn>("agendaoutlinenum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Flags - Flags to indicate information regarding the meeting type</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
         /// <summary>
         /// <para><CommentText><para>AM Display Name - Name used to display the meeting type to users</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly CharColumn AMDISPLAYNAME = DatabaseColumn.Create<CharColumn>("amdisplayname", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Publish Flags - Used to Control Publish of Material Transmittal Sheets</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn PUBLISHFLAGS = DatabaseColumn.Create<IntegerColumn>("publishflags", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Template Number - The template used to create the meeting. FlagsAmmeetingtypeTemplateRequired must be set.</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("templatenum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Revision Number - Revision Number to Determine if the Publishing of Materials is up to Date</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>("revisionnum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Default Meeting Name - The default name for meetings of this type.</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly CharColumn DEFAULTMEETINGNAME = DatabaseColumn.Create<CharColumn>("defaultmeetingname", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Default Meeting Location - The default location for meetings of this type.</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly CharColumn DEFAULTMEETINGLOC = DatabaseColumn.Create<CharColumn>("defaultmeetingloc", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Default Meeting Organizer - The default meeting organizer for meetings of this type.</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly CharColumn DEFAULTMEETINGORGAN = DatabaseColumn.Create<CharColumn>("defaultmeetingorgan", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Default Meeting Time - The default time for meetings of this type.</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly DateTimeColumn DEFAULTMEETINGTIME = DatabaseColumn.Create<DateTimeColumn>("defaultmeetingtime", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Default Next Meeting Type Number - The default meeting type number for new meetings created through CreateNextMeeting</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn DEFAULTNEXTMTGTYPENUM = DatabaseColumn.Create<IntegerColumn>("defaultnextmtgtypenum", _tableDef);

         /// <summary>
         /// All must list every column declared above. A column left out here is missing from
         /// anything that works from All, even though it is still mapped in InitializeColumns.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            AMMEETINGTYPENUM,
            AMMEETINGTYPENAME,
            AMORGANNUM,
            AGENDAOUTLINENUM,
            FLAGS,
            AMDISPLAYNAME,
            PUBLISHFLAGS,
            TEMPLATENUM,
            REVISIONNUM,
            DEFAULTMEETINGNAME,
            DEFAULTMEETINGLOC,
            DEFAULTMEETINGORGAN,
            DEFAULTMEETINGTIME,
            DEFAULTNEXTMTGTYPENUM
         });
      }

      /// <summary>
      /// These strings must match the names given to ColumnDefinition in initTableDef character for
      /// character. A rename in one place and not the other makes lookups by name miss the column.
      /// </summary>
      public static class ColumnNames
      {
         public const string AMMEETINGTYPENUM = "ammeetingtypenum";
         public const string AMMEETINGTYPENAME = "ammeetingtypename";
         public const string AMORGANNUM = "amorgannum";
         public const string AGENDAOUTLINENUM = "agendaoutlinenum";
         public const string FLAGS = "flags";
         public const string AMDISPLAYNAME = "amdisplayname";
         public const string PUBLISHFLAGS = "publishflags";
         public const string TEMPLATENUM = "templatenum";
         public const string REVISIONNUM = "revisionnum";
         public const string DEFAULTMEETINGNAME = "defaultmeetingname";
         public const string DEFAULTMEETINGLOC = "defaultmeetingloc";
         public const string DEFAULTMEETINGORGAN = "defaultmeetingorgan";
         public const string DEFAULTMEETINGTIME = "defaultmeetingtime";
         public const string DEFAULTNEXTMTGTYPENUM = "defaultnextmtgtypenum";
      }
      #endregion

      private long _ammeetingtypenum;
      /// <summary>
      ///<para> <CommentText><para>Meeting Type Number - Identification of the meeting type in the system</para>
      ///</CommentText></para> 
      ///</summary>
      public long ammeetingtypenum
      {
         get { return _ammeetingtypenum; }
         set { this.setFieldIfDifferent<long>(ref this._ammeetingtypenum, value, "ammeetingtypenum"); }
      }
      /// <summary>
      /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so an unset
      /// name is stored as that default value.
      /// </summary>
      private string _ammeetingtypename = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      ///<para> <CommentText><para>Meeting Type Name - The name of the meeting type</para>
      ///</CommentText></para> 
      ///</summary>
      public string ammeetingtypename
      {
         get { return _ammeetingtypename; }
         set { this.setFieldIfDifferent<string>(ref this._ammeetingtypename, value, "ammeetingtypename"); }
      }
      private long _amorgannum;
      /// <summary>
      ///<para> <CommentText><para>Organization Number - The organization number of the committee related to this meeting type</para>
      ///</CommentText></para> 
      ///</summary>
      public long amorgannum
      {
         get { return _amorgannum; }
         set { this.setFieldIfDifferent<long>(ref this._amorgannum, value, "amorgannum"); }
      }
      private long _agendaoutlinenum;
      /// <summary>
      ///<para> <CommentText><para>Agenda Number - The agenda number to use as a default agenda for this meeting type</para>
      ///</CommentText></para> 
      ///</summary>
      public long agendaoutlinenum
      {
         get { return _agendaoutlinenum; }
         set { this.setFieldIfDifferent<long>(ref this._agendaoutlinenum, value, "agendaoutlinenum"); }
      }
      private long _flags;
      /// <summary>
      ///<para> <CommentText><para>Flags - Flags to indicate information regarding the meeting type</para>
      ///</CommentText></para> 
      ///</summary>
      public long flags
      {
         get { return _flags; }
         set { this.setFieldIfDifferent<long>(ref this._flags, value, "flags"); }
      }
      private string _amdisplayname = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      ///<para> <CommentText><para>AM Display Name - Name used to display the meeting type to users</para>
      ///</CommentText></para> 
      ///</summary>
      public string amdisplayname
      {
         get { return _amdisplayname; }
         set { this.setFieldIfDifferent<string>(ref this._amdisplayname, value, "amdisplayname"); }
      }
      private long _publishflags;
      /// <summary>
      ///<para> <CommentText><para>Publish Flags - Used to Control Publish of Material Transmittal Sheets</para>
      ///</CommentText></para> 
      ///</summary>
      public long publishflags
      {
         get { return _publishflags; }
         set { this.setFieldIfDifferent<long>(ref this._publishflags, value, "publishflags"); }
      }
      private long _templatenum;
      /// <summary>
      ///<para> <CommentText><para>Template Number - The template used to create the meeting. FlagsAmmeetingtypeTemplateRequired must be set.</para>
      ///</CommentText></para> 
      ///</summary>
      public long templatenum
      {
         get { return _templatenum; }
         set { this.setFieldIfDifferent<long>(ref this._templatenum, value, "templatenum"); }
      }
      private long _revisionnum;
      /// <summary>
      ///<para> <CommentText><para>Revision Number - Revision Number to Determine if the Publishing of Materials is up to Date</para>
      ///</CommentText></para> 
      ///</summary>
      public long revisionnum
      {
         get { return _revisionnum; }
         set { this.setFieldIfDifferent<long>(ref this._revisionnum, value, "revisionnum"); }
      }
      private string _defaultmeetingname = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      ///<para> <CommentText><para>Default Meeting Name - The default name for meetings of this type.</para>
      ///</CommentText></para> 
      ///</summary>
      public string defaultmeetingname
      {
         get { return _defaultmeetingname; }
         set { this.setFieldIfDifferent<string>(ref this._defaultmeetingname, value, "defaultmeetingname"); }
      }
      private string _defaultmeetingloc = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      ///<para> <CommentText><para>Default Meeting Location - The default location for meetings of this type.</para>
      ///</CommentText></para> 
      ///</summary>
      public string defaultmeetingloc
      {
         get { return _defaultmeetingloc; }
         set { this.setFieldIfDifferent<string>(ref this._defaultmeetingloc, value, "defaultmeetingloc"); }
      }
      private string _defaultmeetingorgan = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      ///<para> <CommentText><para>Default Meeting Organizer - The default meeting organizer for meetings of this type.</para>
      ///</CommentText></para> 
      ///</summary>
      public string defaultmeetingorgan
      {
         get { return _defaultmeetingorgan; }
         set { this.setFieldIfDifferent<string>(ref this._defaultmeetingorgan, value, "defaultmeetingorgan"); }
      }
      /// <summary>
      /// An unset default time holds Common.Default.ONBASE_DEFAULT_DATETIME, not DateTime.MinValue.
      /// Code that checks whether a default time was configured has to compare against that
      /// constant.
      /// </summary>
      private DateTime _defaultmeetingtime = Common.Default.ONBASE_DEFAULT_DATETIME;
      /// <summary>
      ///<para> <CommentText><para>Default Meeting Time - The default time for meetings of this type.</para>
      ///</CommentText></para> 
      ///</summary>
      public DateTime defaultmeetingtime
      {
         get { return _defaultmeetingtime; }
         set { this.setFieldIfDifferent<DateTime>(ref this._defaultmeetingtime, value, "defaultmeetingtime"); }
      }
      private long _defaultnextmtgtypenum;
      /// <summary>
      ///<para> <CommentText><para>Default Next Meeting Type Number - The default meeting type number for new meetings created through CreateNextMeeting</para>
      ///</CommentText></para> 
      ///</summary>
      public long defaultnextmtgtypenum
      {
         get { return _defaultnextmtgtypenum; }
         set { this.setFieldIfDifferent<long>(ref this._defaultnextmtgtypenum, value, "defaultnextmtgtypenum"); }
      }

      /// <summary>
      /// _tableName is filled lazily from the CLR type name, so it reads "ammeetingtype". That
      /// happens to match the physical table name in initTableDef, and renaming the class alone
      /// would break the match.
      /// </summary>
      private static string _tableName;

      /// <summary>
      /// Marked NonSerialized even though it is static. The definition is rebuilt once per process
      /// by initTableDef when the type initializes, and is shared by every instance.
      /// </summary>
      [NonSerialized] private static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      public static string TableName
      {
         get
         {
            // The check is not locked. Two threads may both assign, but both write the same
            // string, so the race does no harm.
            if (_tableName == null)
            {
               _tableName = typeof ( ammeetingtype ).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(objectMapper =>
         {
            objectMapper.MapColumn(ref this._ammeetingtypenum, Columns.AMMEETINGTYPENUM);
            objectMapper.MapColumn(ref this._ammeetingtypename, Columns.AMMEETINGTYPENAME);
            objectMapper.MapColumn(ref this._amorgannum, Columns.AMORGANNUM);
            objectMapper.MapColumn(ref this._agendaoutlinenum, Columns.AGENDAOUTLINENUM);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            objectMapper.MapColumn(ref this._amdisplayname, Columns.AMDISPLAYNAME);
            objectMapper.MapColumn(ref this._publishflags, Columns.PUBLISHFLAGS);
            objectMapper.MapColumn(ref this._templatenum, Columns.TEMPLATENUM);
            objectMapper.MapColumn(ref this._revisionnum, Columns.REVISIONNUM);
            objectMapper.MapColumn(ref this._defaultmeetingname, Columns.DEFAULTMEETINGNAME);
            objectMapper.MapColumn(ref this._defaultmeetingloc, Columns.DEFAULTMEETINGLOC);
            objectMapper.MapColumn(ref this._defaultmeetingorgan, Columns.DEFAULTMEETINGORGAN);
            objectMapper.MapColumn(ref this._defaultmeetingtime, Columns.DEFAULTMEETINGTIME);
            objectMapper.MapColumn(ref this._defaultnextmtgtypenum, Columns.DEFAULTNEXTMTGTYPENUM);
         });
      }

      /// <summary>
      /// A nonzero ammeetingtypenum is kept as it is, so callers can insert a row with a chosen
      /// key. Only a zero key draws the next legacy key for the given data source, and each such
      /// call consumes a key number.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
         if (ammeetingtypenum == 0)
         {
            ammeetingtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMeetingTypeNum);
         }
      }

      public override bool UseNonStandardKeyGeneration
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// ammeetingtypenum is the single primary key, and it is numbered through legacy key 368.
      /// This matches the LegacyKeys.AMMeetingTypeNum used in SetMaxnumKey. The string lengths
      /// here, 100 for names and 255 for location and organizer, bound what the columns can store.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
         var colDefs = new[] {
            new ColumnDefinition("ammeetingtypenum", DataType.Integer) {Property = "_ammeetingtypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=368},
            new ColumnDefinition("ammeetingtypename", DataType.AnsiString, 100) {Property = "_ammeetingtypename", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("amorgannum", DataType.Integer) {Property = "_amorgannum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("agendaoutlinenum", DataType.Integer) {Property = "_agendaoutlinenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("amdisplayname", DataType.AnsiString, 100) {Property = "_amdisplayname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("publishflags", DataType.Integer) {Property = "_publishflags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("templatenum", DataType.Integer) {Property = "_templatenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("revisionnum", DataType.Integer) {Property = "_revisionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("defaultmeetingname", DataType.AnsiString, 100) {Property = "_defaultmeetingname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("defaultmeetingloc", DataType.AnsiString, 255) {Property = "_defaultmeetingloc", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("defaultmeetingorgan", DataType.AnsiString, 255) {Property = "_defaultmeetingorgan", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("defaultmeetingtime", DataType.DateTime) {Property = "_defaultmeetingtime", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("defaultnextmtgtypenum", DataType.Integer) {Property = "_defaultnextmtgtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
         };
         // The unique index on the key column alone enforces one row per meeting type number in
         // the dynamic space.
         var idxDefs = new IndexDefinition[]
         {
            new IndexDefinition("ammeetingtype1", new[] { colDefs[0] }, DbSpace.Dynamic) {IsUnique = true},
         };
         return new TableDefinition("ammeetingtype", colDefs, idxDefs, DbSpace.Dynamic, typeof(ammeetingtype), "dranerel");
      }

      public ammeetingtype()
      {
      }
   }
}
