using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.BarCodes.Detection
{
	/// <summary>
	/// Bar code detector settings to be given to <see cref="IBarCodeDetector"/>s.
	/// </summary>
	[DataContract]
	public class BarCodeDetectorSettings
	{
		/// <summary>
		/// Gets or sets the <see cref="BarCodeOrientation"/>s to be detected.
		/// </summary>
		[DataMember]
		public BarCodeOrientation Orientation { get; set; } = BarCodeOrientation.All;

		/// <summary>
		/// Gets or sets the <see cref="BarCodeType"/>s to be detected.
		/// </summary>
		[DataMember]
		public HashSet<BarCodeType> BarCodeTypes { get; private set; } = new HashSet<BarCodeType>();

		/// <summary>
		/// Gets or sets an optional value indicating the maximum allowable length of a BarCode's value string.  Only applies to <see cref="BarCodeType.Code3Of9"/>.
		/// </summary>
		[DataMember]
		public short BarLength { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the height of the barcode in inches.  Only applies to <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.
		/// </summary>
		[DataMember]
		public float BarHeight { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the width of a bar code bar in inches.  Only applies to <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.
		/// </summary>
		[DataMember]
		public float BarWidth { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the presence of a checksum requirement.  Only applies to <see cref="BarCodeType.Code3Of9"/>.
		/// </summary>
		[DataMember]
		public bool BarChecksum { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the quality of search desired.  Only applies to <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.
		/// Valid range 1 to 8.
		/// </summary>
		[DataMember]
		public short BarQuality { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the maximum horizontal length of the bar code.  Only applies to <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.
		/// Valid range 8 to 127.
		/// </summary>
		[DataMember]
		public short BarHorzMax { get; set; }

		/// <summary>
		/// Gets or sets an optional value indicating the search bar density.  Only applies to <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.
		/// Valid range 50 to 1000.
		/// </summary>
		[DataMember]
		public short BarDensity { get; set; }

		/// <summary>
		/// <para>Gets or sets an optional value indicating the maximum skew angle away from the normal <see cref="BarCodeType.Code3Of9Extended"/> and <see cref="BarCodeType.Code3Of9"/>.</para>
		/// <para>This property really only applies if the <see cref="Orientation"/> is set to <see cref="BarCodeOrientation.Degrees0"/>.</para>
		/// Valid range 0 to 30.
		/// </summary>
		[DataMember]
		public short BarSkew { get; set; }

		/// <summary>
		/// Gets or sets an optional scan distance (in points) for the barcodes.
		/// <para>This property only applies if the <see cref="Orientation"/> is set to <see cref="BarCodeOrientation.All"/>.</para>
		/// </summary>
		[DataMember]
		public int? ScanDistance { get; set; }

		/// <summary>
		/// Gets or sets the maximum bar codes per page.
		/// </summary>
		[DataMember]
		public int MaximumBarCodesPerPage { get; set; } = int.MaxValue;

		/// <summary>
		/// Optional setting (which probably shouldn't be exposed to DocFilters) that when set, will save debug log files to this directory.
		/// </summary>
		[DataMember]
		public string DebugLogFilePath { get; set; }
	}
}
