namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// Handles security for the AgendaMinutes 8.5 module.
	/// </summary>
	class SecurityUtility
	{
		/// <summary>
		/// Returns if any of the passed in privileges are set for the passed in privileges.
		/// </summary>
		/// <param name="userPrivileges"></param>
		/// <param name="privilegesToCheck"></param>
		/// <returns></returns>
		public static bool AreAnyPrivilegeSet(long userPrivileges, long privilegesToCheck)
		{
			// True when the two masks share at least one bit; an empty mask on either side always
			// gives false. Example: 0b0110 & 0b0100 is nonzero, so true.
			return (userPrivileges & privilegesToCheck) != (long)0;
		}
	}
}
