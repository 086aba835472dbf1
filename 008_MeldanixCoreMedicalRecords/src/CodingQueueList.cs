using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// CodingQueue collection class</summary>
	public class CodingQueueList : DataObjectList<CodingQueue>
	{
		#region Ctor

        /// <summary>Creates an instance of the CodingQueueList class</summary>
		public CodingQueueList()
		{
		}
		#endregion
	}
}
