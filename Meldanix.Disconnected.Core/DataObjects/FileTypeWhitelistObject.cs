using System.ComponentModel;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.DataObjects
{
	/// <summary>
	/// One row per pair of document type and allowed file type. The composite key over both IDs
	/// keeps a pair from being stored twice, and the index on DocumentTypeID serves lookups of
	/// every allowed file type for one document type.
	/// </summary>
	[Table(Name = "FileTypeWhitelist")]
	[Index("DocumentTypeID")]
	[DisplayName("FileType Whitelist")]
	public class FileTypeWhitelistObject : GenericDisconnectedObject<FileTypeWhitelistObject>, ICacheable
	{
		/// <summary>
		/// The unique identifier for the document type that has restrictions on file types.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Category("Document Information")]
		public long DocumentTypeID
		{
			get { return GetValue<long>("DocumentTypeID"); }
			set { SetValue("DocumentTypeID", value); }
		}

		/// <summary>
		/// The unique identifier for the file type that is whitelisted for the document type.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", Name = "WhitelistedFileTypeId", IsPrimaryKey = true)]
		[Category("Document Information")]
		public long WhitelistedFileTypeId
		{
			get { return GetValue<long>("WhitelistedFileTypeId"); }
			set { SetValue("WhitelistedFileTypeId", value); }
		}

		/// <summary>
		/// Used by the database to determine if the record has changed
		/// </summary>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = @"rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override System.Data.Linq.Binary Timestamp
		{
			get { return GetTimestamp(); }
			set { SetTimestamp(value); }
		}
	}
}
