#nullable enable
using System.Runtime.Serialization;

namespace Meldanix.Authentication.Contracts
{
	/// <summary>
	/// Parameters for user creation
	/// </summary>
	[DataContract]
	public class UserCreationParameters
	{
		/// <summary>
		/// The user's user name
		/// </summary>
		[DataMember]
		public string? Name { get; set; }
		/// <summary>
		/// The user's real name
		/// </summary>
		[DataMember]
		public string? RealName { get; set; }
		/// <summary>
		/// The user's email address
		/// </summary>
		[DataMember]
		public string? Email { get; set; }

		/// <summary>
		/// The datasource for the user
		/// </summary>
		[DataMember]
		public string? DatasourceName { get; set; }
	}
}
