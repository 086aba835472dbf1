namespace Meldanix.Common.Acquisition
{
	/// <summary>
	/// Flag indicating value authentication options
	/// </summary>
    public enum BarCodeKeyType : long
    {
		/// <summary>
		/// Value indicates AS_NONE
		/// </summary>
        None = 0,
		
		/// <summary>
		/// Value indicates AS_UNIQUE
		/// </summary>
        Unique = 1,
        UniqueIdentifier = 2,
    }
}
