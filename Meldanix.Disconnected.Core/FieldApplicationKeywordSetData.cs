using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Common;


namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Each row is keyed by the field application, the primary keyword type and value, and the
	/// secondary keyword type and value together. The same primary value can therefore appear once
	/// for each distinct secondary pair.
	/// </summary>
	[Table]
	[DisplayName("Field Application Keyword Set Data")]
	[TypeConverter( typeof( FieldApplicationKeywordSetDataConverter ) )]
	public sealed class FieldApplicationKeywordSetData : GenericDisconnectedObject<FieldApplicationKeywordSetData>
	{
		/// <summary>
		/// Upper bound that both key value setters enforce; a longer string is rejected by the
		/// guard before it is stored.
		/// </summary>
		internal const int KEYVALUEMAXLEN = 250;
		/// <summary>
		/// Gets or sets the id of the field application that this object belongs to.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application Keyword Set Information" )]
		public long FieldAppID
		{
			get { return ( GetValue<long>( "FieldAppID" ) ); }
			set { SetValue( "FieldAppID", value ); }
		}
		/// <summary>
		/// Gets or sets the primary key keyword type id value.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true )]
		[Category( "Field Application Keyword Set Information" )]
		public long PrimaryKeyTypeID
		{
			get { return ( GetValue<long>( "PrimaryKeyTypeID" ) ); }
			set { SetValue( "PrimaryKeyTypeID", value ); }
		}
		/// <summary>
		/// Gets or sets the value for the primary key keyword type.
		/// </summary>
		[Column( DbType = "nvarchar(384) NOT NULL", IsPrimaryKey = true )]
		[Category( "Field Application Keyword Set Information" )]
		public string PrimaryKeyValue
		{
			get { return ( GetValue<string>( "PrimaryKeyValue" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, KEYVALUEMAXLEN);
				SetValue( "PrimaryKeyValue", value );
			}
		}
		/// <summary>
		/// Gets or sets the secondary key type id value.
		/// </summary>
		[Column( DbType = "bigint NOT NULL default '0'", IsPrimaryKey = true )]
		[Category( "Field Application Keyword Set Information" )]
		public long SecondaryKeyTypeID
		{
			get { return ( GetValue<long>( "SecondaryKeyTypeID" ) ); }
			set { SetValue( "SecondaryKeyTypeID", value ); }
		}
		/// <summary>
		/// Gets or sets the value for the secondary key type.
		/// </summary>
		[Column( DbType = "nvarchar(384) NOT NULL default ''", IsPrimaryKey = true )]
		[Category( "Field Application Keyword Set Information" )]
		public string SecondaryKeyValue
		{
			get { return ( GetValue<string>( "SecondaryKeyValue" ) ); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, KEYVALUEMAXLEN);
				SetValue( "SecondaryKeyValue", value );
			}
		}
		/// <summary>
		/// Gets or sets the Sync Token for this keyset
		/// </summary>
		[Column( DbType = "bigint not null default '0'" )]
		[Category( "Field Application Keyword Set Information" )]
		public long KeysetSyncToken
		{
			get { return ( GetValue<long>( "KeysetSyncToken" ) ); }
			set { SetValue( "KeysetSyncToken", value ); }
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
		/// True only when both a nonzero secondary type and a non-blank secondary value are set.
		/// The column defaults of 0 and an empty string mean "no secondary key". For example, type
		/// 5 with value "  " gives false.
		/// </summary>
		public bool UsesSecondaryKeyTypeID
		{
			get
			{
				return SecondaryKeyTypeID != 0 && !string.IsNullOrWhiteSpace( SecondaryKeyValue );
			}
		}
	}
}
