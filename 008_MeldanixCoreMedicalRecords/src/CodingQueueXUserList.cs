using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>Coding Account User collection class
	/// </summary>
	public class CodingQueueXUserList : DataObjectList<CodingQueueXUser>
	{
		#region Ctor

		/// <summary>Initializes a new instance of the CodingQueueXUserList class.</summary>
		public CodingQueueXUserList()
		{
		}

		#endregion
	}
}
