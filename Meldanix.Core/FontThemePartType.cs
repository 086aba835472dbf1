namespace Meldanix.Core
{
	/// <summary>
	/// The font parts of a Unity Form theme; each is stored as a family row and a size row.
	/// </summary>
	public enum FontThemePartType
	{
		/// <summary>
		/// The font the form's text uses where no other part applies.
		/// </summary>
		Default
	}
}
