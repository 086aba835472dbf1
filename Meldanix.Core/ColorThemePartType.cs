namespace Meldanix.Core
{
	/// <summary>
	/// The colour parts of a Unity Form theme; each is stored as one ufthemepart row.
	/// </summary>
	public enum ColorThemePartType
	{
		/// <summary>
		/// The accent background colour (the theme's primary colour).
		/// </summary>
		BackColor_Accent,

		/// <summary>
		/// The text colour drawn on the accent background (the theme's secondary colour).
		/// </summary>
		ForeColor_Accent
	}
}
