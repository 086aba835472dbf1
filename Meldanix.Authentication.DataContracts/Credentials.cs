using System.Runtime.Serialization;

namespace Meldanix.Authentication.DataContracts
{
	/// <summary>
	/// Encapsulates a user name and password for authenticating with connected systems and the AuthN service to act on behalf
	/// of the user (i.e., during impersonation) and/or to perform user attribute lookup operations (i.e., for synchronization).
	/// </summary>
	/// <remarks>
	/// <p>
	/// Contains a user name and password for authenticating with connected systems and the AuthN service to act on behalf
	/// of the user (i.e., during impersonation) and/or to perform user attribute lookup operations (i.e., for synchronization).
	/// </p>
	/// <p>
	/// Additionally contains the domain for explicitly selecting the authentication provider to use during authentication and
	/// the authentication method for the credentials. The method is useful for tests that take SAML assertions or other
	/// blobs with explicit credentials and when the method cannot be determined otherwise.
	/// </p>
	/// </remarks>
	[DataContract]
	public class Credentials
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public Credentials()
		{
		}

		/// <summary>
		/// Authentication Method.
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = true, Name = "Method", Order = 0)]
		public AuthenticationMethod Method { get; set; }

		/// <summary>
		/// Authentication Domain.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Domain", Order = 1)]
		public string Domain { get; set; }

		/// <summary>
		/// The user name with which to pass to connected systems and the AuthN service.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = true, Name = "UserName", Order = 2)]
		public string UserName { get; set; }

		/// <summary>
		/// The password paired with <see cref="UserName"/>.
		/// </summary>
		[DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Password", Order = 3)]
		public string Password { get; set; }
	}
}
