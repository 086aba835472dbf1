using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
   /// <summary>
   ///<para> <CommentText><para>(AA)MeetingXMember - Member in Meeting</para>
   ///</CommentText></para> 
   ///</summary>
   [Serializable]
   public sealed class ammeetingxmember : DataObject
   {
      #region Columns

      /// <summary>
      /// As in the other mappings, these handles depend on _tableDef being initialized by the
      /// static field declared below.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// <para><CommentText><para>Meeting Number - The meeting the member object is related to</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>AM Member Number - The committee member taking part in the meeting</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>AMRole Number - The role the member takes for the meeting</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn AMROLENUM = DatabaseColumn.Create<IntegerColumn>("amrolenum", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Flags - Flags to indicate meeting information</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
         /// <summary>
         /// <para><CommentText><para>Status - Numeric value indicating the status of the meeting as the object is retrieved in ListMeetingAttendees and GetMtgAttendees</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
         /// <summary>
         /// <para><CommentText><para>AM Member Sequence Number - A member may play multiple roles within a meeting. We identify multiple roles on an attendance list by marking SeqNum</para>
         ///</CommentText></para> 
         /// </summary>
         public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

         /// <summary>
         /// Keep All in step with the columns above and with the map action in InitializeColumns.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            AMMEETINGNUM,
            AMMEMBERNUM,
            AMROLENUM,
            FLAGS,
            STATUS,
            SEQNUM
         });
      }

      public static class ColumnNames
      {
         public const string AMMEETINGNUM = "ammeetingnum";
         public const string AMMEMBERNUM = "ammembernum";
         public const string AMROLENUM = "amrolenum";
         public const string FLAGS = "flags";
         public const string STATUS = "status";
         public const string SEQNUM = "seqnum";
      }
      #endregion

      private long _ammeetingnum;
      /// <summary>
      ///<para> <CommentText><para>Meeting Number - The meeting the member object is related to</para>
      ///</CommentText></para> 
      ///</summary>
      public long ammeetingnum
      {
         get { return _ammeetingnum; }
         set { this.setFieldIfDifferent<long>(ref this._ammeetingnum, value, "ammeetingnum"); }
      }
      private long _ammembernum;
      /// <summary>
      ///<para> <CommentText><para>AM Member Number - The committee member taking part in the meeting</para>
      ///</CommentText></para> 
      ///</summary>
      public long ammembernum
      {
         get { return _ammembernum; }
         set { this.setFieldIfDifferent<long>(ref this._ammembernum, value, "ammembernum"); }
      }
      private long _amrolenum;
      /// <summary>
      ///<para> <CommentText><para>AMRole Number - The role the member takes for the meeting</para>
      ///</CommentText></para> 
      ///</summary>
      public long amrolenum
      {
         get { return _amrolenum; }
         set { this.setFieldIfDifferent<long>(ref this._amrolenum, value, "amrolenum"); }
      }
      private long _flags;
      /// <summary>
      ///<para> <CommentText><para>Flags - Flags to indicate meeting information</para>
      ///</CommentText></para> 
      ///</summary>
      public long flags
      {
         get { return _flags; }
         set { this.setFieldIfDifferent<long>(ref this._flags, value, "flags"); }
      }
      /// <summary>
      /// The stored status is a plain number. Its meaning is not defined in this mapping.
      /// </summary>
      private long _status;
      /// <summary>
      ///<para> <CommentText><para>Status - Numeric value indicating the status of the meeting as the object is retrieved in ListMeetingAttendees and GetMtgAttendees</para>
      ///</CommentText></para> 
      ///</summary>
      public long status
      {
         get { return _status; }
         set { this.setFieldIfDifferent<long>(ref this._status, value, "status"); }
      }
      /// <summary>
      /// seqnum is not part of the key. Distinct rows for the same member in one meeting come from
      /// different amrolenum values.
      /// </summary>
      private long _seqnum;
      /// <summary>
      ///<para> <CommentText><para>AM Member Sequence Number - A member may play multiple roles within a meeting. We identify multiple roles on an attendance list by marking SeqNum</para>
      ///</CommentText></para> 
      ///</summary>
      public long seqnum
      {
         get { return _seqnum; }
         set { this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum"); }
      }

      private static string _tableName;

      [NonSerialized] private static TableDefinition _tableDef = initTableDef();

      protected internal override TableDefinition GetTableDefinition()
      {
         return _tableDef;
      }

      public static string TableName
      {
         get
         {
            if (_tableName == null)
            {
               _tableName = typeof ( ammeetingxmember ).Name;
            }
            return _tableName;
         }
      }

      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(objectMapper =>
         {
            objectMapper.MapColumn(ref this._ammeetingnum, Columns.AMMEETINGNUM);
            objectMapper.MapColumn(ref this._ammembernum, Columns.AMMEMBERNUM);
            objectMapper.MapColumn(ref this._amrolenum, Columns.AMROLENUM);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            objectMapper.MapColumn(ref this._status, Columns.STATUS);
            objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
         });
      }

      /// <summary>
      /// The body is empty, so no key is ever generated here. Callers must set ammeetingnum,
      /// ammembernum and amrolenum before insert, and zero is stored as is.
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

      /// <summary>
      /// The primary key is the composite of meeting, member and role. One member may therefore
      /// appear once per role in a meeting, but never twice in the same role.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
         var colDefs = new[] {
            new ColumnDefinition("ammeetingnum", DataType.Integer) {Property = "_ammeetingnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("ammembernum", DataType.Integer) {Property = "_ammembernum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("amrolenum", DataType.Integer) {Property = "_amrolenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("status", DataType.Integer) {Property = "_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            new ColumnDefinition("seqnum", DataType.Integer) {Property = "_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
         };
         // This index covers only ammeetingnum and is not unique, so it serves lookups of all
         // members of a meeting. Uniqueness rests on the composite primary key alone. This table
         // lives in the persistent space, while ammeetingtype lives in the dynamic space.
         var idxDefs = new IndexDefinition[]
         {
            new IndexDefinition("ammeetingxmember1", new[] { colDefs[0] }, DbSpace.Persistent),
         };
         return new TableDefinition("ammeetingxmember", colDefs, idxDefs, DbSpace.Persistent, typeof(ammeetingxmember), "dranerel");
      }

      public ammeetingxmember()
      {
      }
   }
}
