using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Maps to the FieldDocumentType table.  This is how Field Applications know which document types
	/// are available to them along with which KeywordTypes should be returned when the document type is 
	/// requested.
	/// </summary>
	[Table]
	[DisplayName("Field Application Document Type")]
	[TypeConverter(typeof(FieldDocumentTypeConverter))]
	public sealed class FieldDocumentType : GenericDisconnectedObject<FieldDocumentType>, ICacheable
	{
		public FieldDocumentType()
		{
		}

		/// <summary>
		/// Gets or sets the Field Application ID to which this document type is assigned.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long FieldAppID
		{
			// Every column uses UpdateCheck.Never, so update conflicts are detected only through
			// Timestamp.
			get { return ( GetValue<long>( "FieldAppID" ) ); }
			set { SetValue( "FieldAppID", value ); }
		}

		/// <summary>
		/// Gets or sets the OnBase Document Type ID being mapped to the Field Application.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long ItemTypeNum
		{
			get { return ( GetValue<long>( "ItemTypeNum" ) ); }
			set { SetValue( "ItemTypeNum", value ); }
		}

		/// <summary>
		/// Not part of the key, so each application and document type pair carries exactly one
		/// keyword type. It is also exposed read-only as KeywordTypeID.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long KeyTypeNum
		{
			get { return ( GetValue<long>( "KeyTypeNum" ) ); }
			set { SetValue( "KeyTypeNum", value ); }
		}

		[Column( DbType = "bit NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public bool GetCrossRefs
		{
			get { return ( GetValue<bool>( "GetCrossRefs" ) ); }
			set { SetValue( "GetCrossRefs", value ); }
		}

		/// <summary>
		/// Declared bigint NOT NULL, so it holds a 64-bit number, not a date type.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Document Type Information" )]
		public long AsOfDate
		{
			get { return ( GetValue<long>( "AsOfDate" ) ); }
			set { SetValue( "AsOfDate", value ); }
		}

		/// <summary>
		/// Gets row version, used internally for concurrency control.
		/// </summary>
		/// <remarks>
		/// There's no public setter because we still want LINQ to detect data changes, and 
		/// actually modifying the Timestamp value would keep LINQ from doing so.
		/// </remarks>
		[Column(
			Name = "Timestamp",
			AutoSync = AutoSync.Always,
			DbType = "rowversion NOT NULL",
			CanBeNull = false,
			IsDbGenerated = true,
			IsVersion = true,
			UpdateCheck = UpdateCheck.Always)]
		[Browsable( false )]
		protected override Binary Timestamp
		{
			get { return ( GetTimestamp() ); }
			set { SetTimestamp( value ); }
		}

		/// <summary>
		/// Read-only aliases hidden from property grids. They return the mapped column values
		/// unchanged.
		/// </summary>
		[Browsable( false )]
		public long KeywordTypeID
		{
			get { return KeyTypeNum; }

		}

		[Browsable( false )]
		public long DocumentTypeID
		{
			get { return ItemTypeNum; }

		}
	}
}
