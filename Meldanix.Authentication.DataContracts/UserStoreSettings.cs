using Meldanix.Authentication.Interfaces;

namespace Meldanix.Authentication.DataContracts
{
	/// <summary>
	/// The data contract containing the settings needed to initialize a user store.
	/// </summary>
	public class UserStoreSettings : IUserStoreSettings
	{
		/// <inheritdoc/>
		public bool AllowFailoverToInteractive { get; set; }

		/// <inheritdoc/>
		public AuthenticationMethod AuthenticationMethod { get; set; }

		/// <inheritdoc/>
		public bool CoreInteractiveLogin { get; set; }

		/// <inheritdoc/>
		public string Datasource { get; set; }
	}
}
