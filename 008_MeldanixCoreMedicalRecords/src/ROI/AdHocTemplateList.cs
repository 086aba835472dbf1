using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A collection of <see cref="AdHocTemplate" />s.
	/// </summary>
	public class AdHocTemplateList : DataObjectList<AdHocTemplate>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AdHocTemplateList" /> with default values.
		/// </summary>
		public AdHocTemplateList()
		{
		}
		#endregion
	}
}
