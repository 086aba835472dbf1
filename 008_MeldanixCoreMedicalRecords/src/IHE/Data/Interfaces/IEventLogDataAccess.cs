namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Writes one event log row.
	/// </summary>
	public interface IEventLogDataAccess
	{
		void InsertEventLog(IHEEventLog eventLog);
	}
}
