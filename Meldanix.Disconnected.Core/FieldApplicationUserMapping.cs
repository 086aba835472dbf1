using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common;


namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// FindMapping expects at most one row per application, data source and external user name.
	/// More than one would make it throw.
	/// </summary>
	[Table]
	[DisplayName("Field Application User Mapping")]
	[TypeConverter(typeof(FieldApplicationUserMappingConverter))]
	public sealed class FieldApplicationUserMapping : GenericDisconnectedObject<FieldApplicationUserMapping>
	{
		/// <summary>
		/// Both limits are checked by the setters before the value is uppercased and stored.
		/// </summary>
		internal const int EXTERNALUSERNAMEMAXLEN = 100;
		internal const int ONBASEUSERNAMEMAXLEN = 75;

		/// <summary>
		/// ctor
		/// </summary>
		public FieldApplicationUserMapping()
		{
		}

		/// <summary>
		/// Gets or sets the id of the field application that this object belongs to.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application User Mapping Information" )]
		public long FieldAppID
		{
			get { return ( GetValue<long>( "FieldAppID" ) ); }
			set { SetValue( "FieldAppID", value ); }
		}
		/// <summary>
		/// Gets or sets the ExternalUserName that was used to login in the field application.
		/// </summary>
		[Column( DbType = "nvarchar(168) NOT NULL", IsPrimaryKey = true )]
		[Category( "Field Application User Mapping Information" )]
		public string ExternalUserName
		{
			// Names are written and read in invariant uppercase, so "abc" and "ABC" become the
			// same key value.
			get { return GetStringUppercaseInvariant("ExternalUserName"); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, EXTERNALUSERNAMEMAXLEN);
				SetStringUpperInvariant("ExternalUserName", value);
			}
		}

		/// <summary>
		/// Gets or sets the data source of the OnBase user.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application User Mapping Information" )]
		public string DataSource
		{
			get { return GetStringUppercaseInvariant("DataSource"); }
			set { SetStringUpperInvariant("DataSource", value); }
		}

		/// <summary>
		/// Gets or sets the OnBase user name that the external user is mapping to.
		/// </summary>
		[Column( DbType = "nvarchar(120) NOT NULL", IsPrimaryKey = true )]
		[Category( "Field Application User Mapping Information" )]
		public string OnBaseUserName
		{
			get { return GetStringUppercaseInvariant("OnBaseUserName"); }
			set
			{
				Guard.IsStringLengthUnderMaximum(value, ONBASEUSERNAMEMAXLEN);
				SetStringUpperInvariant("OnBaseUserName", value);
			}
		}
		/// <summary>
		/// Gets or sets the actual OnBase user id value.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application User Mapping Information" )]
		public long OnBaseUserID
		{
			get { return ( GetValue<long>( "OnBaseUserID" ) ); }
			set { SetValue( "OnBaseUserID", value ); }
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
		/// Returns null when nothing matches and throws if several rows match. Stored data source
		/// and user name are invariant uppercase, and the arguments are compared as given.
		/// </summary>
		internal static FieldApplicationUserMapping FindMapping(long fieldApplicationID, string datasource, string username)
		{
			// The context is disposed on return, so the returned object is no longer tracked by a
			// live context.
			using (var context = OnBaseGlobalDataContext.CreateContext())
			{
				return context.FieldApplicationUserMappings
					.Where(faum => faum.FieldAppID == fieldApplicationID)
				    .Where(faum => faum.DataSource == datasource)
				    .Where(faum => faum.ExternalUserName == username)
					.SingleOrDefault();
			}
		}
	}
}
