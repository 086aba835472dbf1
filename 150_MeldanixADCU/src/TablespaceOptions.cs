namespace Meldanix.ADCU
{
	/// <summary>
	/// Tablespace layout choices for the schema.
	/// </summary>
	public enum TablespaceOptions
	{
		Single, Default, Custom,
		// No table space option set: the same as Default.
		None = Default
	}	
}
