namespace Meldanix.ADCU
{
	/// <summary>
	/// Tablespace layout choices for the schema.
	/// </summary>
	public enum TablespaceOptions
	{
		Single, Default, Custom
	}	
}
