namespace Meldanix.Disconnected.Core
{
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using Meldanix.Disconnected.Core.Data;
	
	/// <summary>
	///   Client Privilege.
	/// </summary>
	[Table]
	[DisplayName("Client Privilege")]
	[TypeConverter(typeof(ClientPrivilegeConverter))]
	public sealed class ClientPrivilege : GenericDisconnectedObject<ClientPrivilege>, IPermission, ICacheable
	{
		#region Constructors

		/// <summary>
		///  Initialize a new instance of <see cref="ClientPrivilege"/>.
		/// </summary>	
		public ClientPrivilege() :
			base()
		{
			// New privileges start off, so a row grants nothing until Value is set to true.
			this.Value = false;
		}
		#endregion

		#region Persistent Properties

		/// <summary>
		///   Gets/sets the Name for the ClientPrivilege object.
		/// </summary>
		[Column(DbType = "nvarchar(255) NOT NULL",
			IsPrimaryKey = true)]
		[Category("ClientPrivilege")]
		public override string Name 
		{
			// Name alone is the primary key, so there is at most one row per privilege name.
			get {  return this.GetValue<string>("Name"); }
			set {  SetValue("Name", value); }
		}

		/// <summary>
		///   Gets/sets the Value for the ClientPrivilege object.
		/// </summary>
		[Column(DbType = "bit")]
		[Category("ClientPrivilege")]
		public bool Value 
		{
			get {  return this.GetValue<bool>("Value"); }
			set {  SetValue("Value", value); }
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
