namespace Meldanix.Common.Acquisition
{
	/// <summary>
	/// Specifies source type of the scan API
	/// </summary>
    public enum AcquisitionSourceType
    {
		/// <summary>
		/// Value associated with UNKNOWN.
		/// </summary>
        Unknown = 0,
		
		/// <summary>
		/// Value associated with TWAIN
		/// </summary>
        Twain = 1,
		
		/// <summary>
		/// Value associated with KOFAX
		/// </summary>
        Kofax = 2,
		
		/// <summary>
		/// Value associated with ISIS
		/// </summary>
        ISIS = 3,
		
		/// <summary>
		/// Value associated with BARCODE
		/// </summary>
        Barcode = 4,
		
		/// <summary>
		/// Value associated with WIASCANNER
		/// </summary>
        WiaScanner = 5,
		
		/// <summary>
		/// Value associated with WIACAMERA
		/// </summary>
        WiaCamera = 6,
		
		/// <summary>
		/// Value associated with PAPERSTREAM
		/// </summary>
        PaperStreamTwain = 7,

        /// <summary>
        /// Value associated with MediaFoundation
        /// </summary>
        MediaFoundation = 8,
    }
}
