namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
	/// <summary>
	/// Numeric values are fixed at 0 and 1, so changing them changes any stored or cast values.
	/// </summary>
	public enum Bitness
	{
		/// <summary>
		/// Testing 32-bit client
		/// </summary>
		Bit32 = 0,

		/// <summary>
		/// Testing 64-bit client
		/// </summary>
		Bit64 = 1,
	}


	public enum ClientType
	{
		/// <summary>
		/// No client type desired/necessary
		/// </summary>
		None = 0,

		/// <summary>
		/// OnBase Studio client
		/// </summary>
		Studio = 1,

		/// <summary>
		/// OnBase Management Console
		/// </summary>
		ManagementConsole = 2,

		/// <summary>
		/// OnBase Unity Client
		/// </summary>
		UnityClient = 3
	}


}
