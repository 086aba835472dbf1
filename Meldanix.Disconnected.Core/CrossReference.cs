namespace Meldanix.Disconnected.Core
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using Meldanix.Disconnected.Core.Data;
	
	/// <summary>
	///   Cross Reference.
	/// </summary>
	[Table]
	[Index("SourceDocumentID")]
	[DisplayName("Cross Reference")]
	[TypeConverter(typeof(CrossReferenceConverter))]
	public sealed class CrossReference : GenericDisconnectedObject<CrossReference>
	{
		#region Constructors

		/// <summary>
		///  Initialize a new instance of <see cref="CrossReference"/>.
		/// </summary>	
		public CrossReference() :
			base()
		{
		}
		#endregion

		#region Persistent Properties

		/// <summary>
		///   Gets/sets the SourceDocumentID for the CrossReference object.
		/// </summary>
		[Column(DbType = "bigint NOT NULL",
			IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
        [Resolve(typeof(Data.Obsolete.DocumentDataObject))]
        [Category("Cross Reference Information")]
		public long SourceDocumentID 
		{
			// Source and target IDs together form the primary key, so each document pair is stored
			// once. The reverse pair is a separate row.
			get {  return this.GetValue<long>("SourceDocumentID"); }
			set {  SetValue("SourceDocumentID", value); }
		}

		/// <summary>
		///   Gets/sets the RemoteSourceDocumentID for the CrossReference object.
		/// </summary>
		[Column(DbType = "bigint not null default '0'")]
		[Category("Cross Reference Information")]
		public long RemoteSourceDocumentID 
		{
			// Not part of the key. It holds 0 until a value is assigned, matching the column
			// default.
			get {  return this.GetValue<long>("RemoteSourceDocumentID"); }
			set {  SetValue("RemoteSourceDocumentID", value); }
		}

		/// <summary>
		///   Gets/sets the TargetDocumentID for the CrossReference object.
		/// </summary>
		[Column(DbType = "bigint NOT NULL",
			IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
        [Resolve(typeof(Data.Obsolete.DocumentDataObject))]
        [Category("Cross Reference Information")]
		public long TargetDocumentID 
		{
			// Resolved to a document the same way as SourceDocumentID. The table index covers only
			// the source side, so lookups by target use no index.
			get {  return this.GetValue<long>("TargetDocumentID"); }
			set {  SetValue("TargetDocumentID", value); }
		}

		/// <summary>
		///   Gets/sets the RemoteTargetDocumentID for the CrossReference object.
		/// </summary>
		[Column(DbType = "bigint not null default '0'")]
		[Category("Cross Reference Information")]
		public long RemoteTargetDocumentID 
		{
			// Not part of the key, so it can be set without affecting the row's identity. It
			// defaults to 0, like RemoteSourceDocumentID.
			get {  return this.GetValue<long>("RemoteTargetDocumentID"); }
			set {  SetValue("RemoteTargetDocumentID", value); }
		}
		
		/// <inheritdoc/>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false,
			IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override Binary Timestamp
		{
			// Rowversion column: LINQ to SQL compares it on update and delete to detect concurrent
			// changes, and AutoSync refreshes it after every write.
			get { return this.GetTimestamp(); }
			set { this.SetTimestamp(value); }
		}

		#endregion
	}//class
}//namespace
