using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>CodingFlowXQueue collection class</summary>
	public class CodingFlowXQueueList : DataObjectList<CodingFlowXQueue>
	{
		#region Ctor

		/// <summary>Initializes a new instance of the CodingFlowXQueueList class.</summary>
		public CodingFlowXQueueList()
		{
		}

		#endregion
	}
}
