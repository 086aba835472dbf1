#nullable enable
using System.Runtime.Serialization;

namespace Meldanix.Authentication.Contracts
{
	/// <summary>
	/// The result from creating the user
	/// </summary>
	[DataContract]
	public sealed class UserCreationResult
	{
		/// <summary>
		/// Any errors from creating the user
		/// </summary>
		[DataMember]
		public string Error { get; set; }
		/// <summary>
		/// The resulting user ID of the user being created
		/// </summary>
		[DataMember]
		public long UserId { get; set; }
	}
}
