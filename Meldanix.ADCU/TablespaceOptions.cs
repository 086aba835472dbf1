namespace Meldanix.ADCU
{
	/// <summary>
	/// Tablespace layout choices for the schema.
	/// </summary>
	public enum TablespaceOptions
	{
		Single, Default, Custom,
		// No tablespaces: the schema's tablespaces are not made.
		None
	}	
}
