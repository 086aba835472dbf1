namespace FenteLor.Common
{
	/// <summary>
	/// An action taken by the user on the EULA
	/// </summary>
	enum EULAAction
	{
		/// <summary>
		/// The user declined the EULA
		/// </summary>
		Declined = 0,
		/// <summary>
		/// The user accepted the EULA
		/// </summary>
		Accepted,
		/// <summary>
		/// The EULA wasn't read because it has already been accepted
		/// </summary>
		Initialized
	}
}
