using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// CodingFlow collection class</summary>
	public class CodingFlowList : DataObjectList<CodingFlow>
	{
		#region Ctor

		/// <summary>Creates an instance of the CodingFlowList class</summary>
		public CodingFlowList()
		{
		}
		#endregion
	}
}
