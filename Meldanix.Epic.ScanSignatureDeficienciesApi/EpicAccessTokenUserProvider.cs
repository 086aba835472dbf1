using System;
using System.IdentityModel.Tokens.Jwt;
using Meldanix.Common;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Provides an Epic identifier contained within the provided Epic access token.
	/// </summary>
	public class EpicAccessTokenUserProvider
		: IUserProvider
	{
		private readonly IEpicIdentifier _identifier;

		/// <summary>
		/// Creates a new instance of the <see cref="EpicAccessTokenUserProvider"/> class.
		/// </summary>
		/// <param name="epicAccessToken">The Epic access token.</param>
		/// <exception cref="ArgumentNullException"><paramref name="epicAccessToken"/> is null</exception>
		/// <exception cref="ArgumentException"><paramref name="epicAccessToken"/> is empty or only whitespace</exception>
		public EpicAccessTokenUserProvider( string epicAccessToken )
		{
			Guard.StringIsNotNullOrWhitespace( epicAccessToken, nameof( epicAccessToken ) );

			// Reads the token without validating its signature or lifetime; a malformed string
			// throws here.
			JwtSecurityToken token = new JwtSecurityToken( epicAccessToken );

			// The token's subject claim becomes the user ID, always with type "Internal".
			_identifier = new EpicIdentifier( token.Subject, "Internal" );
		}

		/// <summary>
		/// Retrieves the specified user to be used with the
		/// ScanSignatureDeficienciesApi.
		/// </summary>
		/// <returns>An Epic identifier containing the user identifier and type</returns>
		public virtual IEpicIdentifier GetUser() => _identifier;
	}
}
