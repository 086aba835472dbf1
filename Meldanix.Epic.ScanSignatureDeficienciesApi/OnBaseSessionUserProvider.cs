using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Provides an identifier based off the provided OnBase session's user name.
	/// </summary>
	/// <remarks>Session user name will be used for ID and a custom/provided external
	/// value will be used for type.</remarks>
	public class OnBaseSessionUserProvider
		: IUserProvider
	{
		private readonly IEpicIdentifier _identifier;

		/// <summary>
		/// Creates a new instance of the <see cref="OnBaseSessionUserProvider"/> class.
		/// </summary>
		/// <param name="session">The OnBase session.</param>
		/// <param name="idType">The Epic patient identifier type. If null or whitespace,
		/// this value will default to "External".</param>
		public OnBaseSessionUserProvider( Core.Session session, string idType )
		{
			// A blank type falls back to "External" and the fallback is traced.
			if( StringUtils.IsNullOrWhitespace( idType ) )
			{
				idType = "External";

				TraceLogWriter.Write( "Epic Scan Signature Deficiencies API User ID Type not specified. Using default value: {0}", idType );
			}

			// The session user's name becomes the ID; session and its User must be non-null.
			_identifier = new EpicIdentifier( session.User.Name, idType );
		}

		/// <summary>
		/// Retrieves the specified user to be used with the
		/// ScanSignatureDeficienciesApi.
		/// </summary>
		/// <returns>An Epic identifier containing the user identifier and type</returns>
		public virtual IEpicIdentifier GetUser() => _identifier;
	}
}
