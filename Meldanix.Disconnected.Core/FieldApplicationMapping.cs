using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;
using FieldApplicationMappingType = Meldanix.Core.Briefcase.FieldApplicationMapping.FieldApplicationMappingType;


namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Keyed by the application, the external element name and the internal ID together.
	/// MappingType is outside the key, so each name and ID pair holds one mapping type per
	/// application.
	/// </summary>
	[Table]
	[DisplayName("Field Application Mapping")]
	[TypeConverter(typeof(FieldApplicationMappingConverter))]
	public sealed class FieldApplicationMapping : GenericDisconnectedObject<FieldApplicationMapping>, ICacheable
	{
		/// <summary>
		/// Gets or sets the ID of the Field Application this object belongs to.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application Mapping Information" )]
		public long FieldAppID
		{
			get { return ( GetValue<long>( "FieldAppID" ) ); }
			set { SetValue( "FieldAppID", value ); }
		}
		/// <summary>
		/// Gets or sets the mapping type.
		/// See the <see cref="Meldanix.Common.Briefcase.FieldApplicationMappingType"/> object for more information.
		/// </summary>
		[Column( DbType = "int NULL", CanBeNull = true )]
		[Category( "Field Application Mapping Information" )]
		public FieldApplicationMappingType MappingType
		{
			// The column is nullable and outside the key, so a row can exist with no mapping type
			// stored.
			get { return ( GetValue<FieldApplicationMappingType>("MappingType")); }
			set { SetValue( "MappingType", value ); }
		}
		/// <summary>
		/// Gets or sets the name of the unity form element.
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application Mapping Information" )]
		public string ExternalName
		{
			// Stored as given. Unlike the user mapping names, no case normalization is applied
			// here.
			get { return ( GetValue<string>( "ExternalName" ) ); }
			set { SetValue( "ExternalName", value ); }
		}
		/// <summary>
		/// Gets or sets the OnBase internal ID
		/// </summary>
		[Column( IsPrimaryKey = true )]
		[Category( "Field Application Mapping Information" )]
		public long InternalID
		{
			get { return ( GetValue<long>( "InternalID" ) ); }
			set { SetValue( "InternalID", value ); }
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
	}
}
