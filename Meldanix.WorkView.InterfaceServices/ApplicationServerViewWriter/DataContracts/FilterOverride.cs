using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Container class that holds overridden filter settings
	/// </summary>
	public class FilterOverride : DataContractBase
	{
		/// <summary>
		/// The attribute identifier.
		/// </summary>
		public long attributeId;

		/// <summary>
		/// The sort.
		/// </summary>
		public short sort;

		/// <summary>
		/// The group.
		/// </summary>
		public short group;

		/// <summary>
		/// The width.
		/// </summary>
		public short width;

		/// <summary>
		/// The visible
		/// </summary>
		public Boolean visible = true;
	}
}
