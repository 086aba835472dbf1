using System.Collections.Generic;

namespace Meldanix.Unity
{
	/// <summary>
	/// List of values of principals that security keywords can be applied to
	/// </summary>
	public enum SecurityKeywordPrincipal
	{
		/// <summary>
		/// Principal kinds a security keyword applies to; User is 0 and UserGroup is 1.
		/// </summary>
		User,
		UserGroup,
		Group,
	}
}
