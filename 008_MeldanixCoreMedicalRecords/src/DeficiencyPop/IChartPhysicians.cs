namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Physician roles recorded on one chart, each given as a physician ID.
	/// </summary>
	public interface IChartPhysicians
	{
		long ChartID { get; }
		long AdmittingPhysicianID { get; }
		long AttendingPhysicianID { get; }
		long PrimaryCarePhysicianID { get; }
		long ReferringPhysicianID { get; }
		/// <summary>
		/// Consulting is the only role that can hold several physicians.
		/// </summary>
		long[] ConsultingPhysicianIDs { get; }
	}
}
