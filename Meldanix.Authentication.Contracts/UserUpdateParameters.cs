#nullable enable
using System.Runtime.Serialization;

namespace Meldanix.Authentication.Contracts
{
	/// <inheritdoc/>
	[DataContract]
	public class UserUpdateParameters : UserCreationParameters
	{
		/// <summary>
		/// The ID of the user to be updated.
		/// </summary>
		[DataMember]
		public string? Id { get; set; }
	}
}
